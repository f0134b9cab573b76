/*
 * Loads the shop product sheet into lookup tables and serves them through static getters. OnReload
 * builds fresh staging dictionaries (the Mock fields) from the tab-separated DATAROW lines of the
 * first loaded file. It indexes each product by main category, sub category and product_seq, and
 * indexes on-sale products by item index. ApplyTable points the live fields at these dictionaries,
 * but only after the whole file has parsed. A failed reload leaves the previous live tables in
 * place and initialized false. The getters read the live static fields without locking, so a
 * reader sees either the old dictionary or a complete new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	public class ShopProductTable : ThreadSafeSingleton<ShopProductTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }

		public string ClassName { get { return this.GetType().ToString(); } }
		
		readonly string[] sourceName = { "ShopProduct.txt" };
		public string[] SourceName { get { return this.sourceName; } }

		/// <summary>
		/// The live fields are static, so every instance and the singleton share one table. They
		/// start empty, so the category indexers in the getters throw KeyNotFoundException until a
		/// reload has succeeded.
		/// </summary>
		private static Dictionary<eShopProductCategory, Dictionary<int, BaseShopProduct>> m_categoryProductDic = new Dictionary<eShopProductCategory, Dictionary<int, BaseShopProduct>>();
		private static Dictionary<eShopProductCategorySub, Dictionary<int, BaseShopProduct>> m_categorySubProductDic = new Dictionary<eShopProductCategorySub, Dictionary<int, BaseShopProduct>>();
		private static Dictionary<int, BaseShopProduct> m_shopProductDic = new Dictionary<int, BaseShopProduct>();
		/// <summary>
		/// Maps product_item_index to the product_seq values of products whose sales_flag is 1, in
		/// file order.
		/// </summary>
		private static Dictionary<int, List<int>> m_shopSalesItemIndics = new Dictionary<int, List<int>>();
		
		/// <summary>
		/// OnReload fills these staging copies. After ApplyTable the live fields refer to these
		/// same objects until the next OnReload allocates new ones, so a reload never writes into a
		/// dictionary that readers hold.
		/// </summary>
		private static Dictionary<eShopProductCategory, Dictionary<int, BaseShopProduct>> m_categoryProductDicMock = new Dictionary<eShopProductCategory, Dictionary<int, BaseShopProduct>>();
		private static Dictionary<eShopProductCategorySub, Dictionary<int, BaseShopProduct>> m_categorySubProductDicMock = new Dictionary<eShopProductCategorySub, Dictionary<int, BaseShopProduct>>();
		private static Dictionary<int, BaseShopProduct> m_shopProductDicMock = new Dictionary<int, BaseShopProduct>();
		private static Dictionary<int, List<int>> m_shopSalesItemIndicsMock = new Dictionary<int, List<int>>();
		
		public bool IsInitialized() { return this.initialized; }

		public IScriptContext GetContext() { return this.scriptContext; }

		public void SetContext(IScriptContext context) { this.scriptContext = context; }
		
		/// <summary>
		/// Each lock is taken on the dictionary currently in the field, which is then replaced. The
		/// four fields switch one at a time, so a reader between two swaps can see a new category
		/// table next to an old product table.
		/// </summary>
		public void ApplyTable()
		{
			lock (m_categoryProductDic)
			{
				m_categoryProductDic = m_categoryProductDicMock;
			}
			lock (m_categorySubProductDic)
			{
				m_categorySubProductDic = m_categorySubProductDicMock;
			}
			lock (m_shopProductDic)
			{
				m_shopProductDic = m_shopProductDicMock;
			}
			lock (m_shopSalesItemIndics)
			{
				m_shopSalesItemIndics = m_shopSalesItemIndicsMock;
			}
		}

		/// <summary>
		/// SetContext must have been called first, since the context supplies both the file and the
		/// log.
		/// </summary>
		public bool OnReload()
		{
			this.initialized = false;
			// Allocating new staging objects, rather than clearing them, keeps intact the live
			// dictionaries that still alias the previous staging objects.
			m_categoryProductDicMock = new Dictionary<eShopProductCategory, Dictionary<int, BaseShopProduct>>();
			m_categorySubProductDicMock = new Dictionary<eShopProductCategorySub, Dictionary<int, BaseShopProduct>>();
			m_shopProductDicMock = new Dictionary<int, BaseShopProduct>();
			m_shopSalesItemIndicsMock = new Dictionary<int, List<int>>();

			// Only these main categories get a table. A row with any other main category except
			// UNDEFINED throws KeyNotFoundException at the duplicate check and fails the whole
			// reload.
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_EQUIP, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_COSTUME, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_COSTUME_HANDFOOT, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_ACC, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_SKILL, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_CHAR, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_CADDIE, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.GAME_PASSIVE, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.GAME_RANDOMBOX, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.GAME_PRESENTBOX, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_CLUBPACKAGE, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_GACHA_PRODUCT, new Dictionary<int, BaseShopProduct>());
			m_categoryProductDicMock.Add(eShopProductCategory.SHOP_PREMIUM_SET, new Dictionary<int, BaseShopProduct>());
			
			// In the same way, a row whose sub category is not one of these keys fails the reload
			// at the sub category Add.
			m_categorySubProductDicMock.Add(eShopProductCategorySub.UNDEFINED, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.ONEPIECE, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.TOPBODY, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.DOWNBODY, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.FOOT, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.HAND, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.HEAD, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.GLASSES, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.EQUIP, new Dictionary<int, BaseShopProduct>());
			m_categorySubProductDicMock.Add(eShopProductCategorySub.PREMIUM, new Dictionary<int, BaseShopProduct>());
			
			string[] rawData;
			if (!this.GetContext().LoadFile(sourceName, out rawData))
			{
				this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
				this.GetContext().WriteLog(this.LastError);
				return false;
			}

			string[] delimiter = { "\r\n", "\n" };
			// Only the first returned file is parsed. Blank lines are dropped, so i counts
			// non-empty lines and the number reported in LastError can be lower than the line's
			// place in the file.
			string[] lineData = rawData[0].Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for (i = 0; i < lineData.Length; ++i)
				{
					string[] parsedData = lineData[i].Split('	');//탭으로 파싱
					// Rows whose column 0 is not DATAROW, such as header rows, are skipped, so
					// data columns start at index 1.
					if (!parsedData[0].Equals("DATAROW")) { continue;}
					int j = 1;
					BaseShopProduct info = new BaseShopProduct();
					// Columns are read strictly in this order. A missing column throws
					// IndexOutOfRangeException and a malformed number throws FormatException or
					// OverflowException; the catch below handles both.
					info.product_seq = System.Int32.Parse(parsedData[j++]);
					info.category_main = (eShopProductCategory)(System.Int32.Parse(parsedData[j++]));
					info.category_sub = (eShopProductCategorySub)(System.Byte.Parse(parsedData[j++]));
					info.display_order = Int16.Parse(parsedData[j++]);
					info.product_name = parsedData[j++];
					info.product_item_index = Int32.Parse(parsedData[j++]);
					info.req_level = Int16.Parse(parsedData[j++]);
					info.sales_count = Int32.Parse(parsedData[j++]);
					// Only the value 1 marks a product as new: 0 or 2 give false, and anything
					// above 255 fails Byte.Parse.
					info.new_flag = Byte.Parse(parsedData[j++]) == 1 ? true : false;
					info.sales_flag = Int16.Parse(parsedData[j++]);
					info.deduct_gold = Int32.Parse(parsedData[j++]);
					info.deduct_trophy = Int32.Parse(parsedData[j++]);
					info.deduct_item = Int32.Parse(parsedData[j++]);
					info.deduct_limit_trophy = Int32.Parse(parsedData[j++]);
					
					if(info.category_main == eShopProductCategory.UNDEFINED) { continue; }
					// When the same product_seq repeats inside one main category, the first row
					// wins and the later row is dropped before it touches any index.
					if(m_categoryProductDicMock[info.category_main].ContainsKey(info.product_seq)) { continue; }
					
					// Example: two on-sale rows with product_seq 10 and 11 that share item index 7
					// give m_shopSalesItemIndicsMock[7] = [10, 11].
					if(info.sales_flag == 1)
					{
						List<int> itemIndics = null;
						if(m_shopSalesItemIndicsMock.TryGetValue(info.product_item_index, out itemIndics))
						{
							itemIndics.Add(info.product_seq);
						}
						else
						{
							itemIndics = new List<int>();
							itemIndics.Add(info.product_seq);
							m_shopSalesItemIndicsMock.Add(info.product_item_index, itemIndics);
						}
					}
					
					// A product_seq reused in another main category stays in both category tables,
					// but the flat lookup keeps only the first row.
					if(!m_shopProductDicMock.ContainsKey(info.product_seq))
					{
						m_shopProductDicMock.Add(info.product_seq, info);
					}
					
					m_categoryProductDicMock[info.category_main].Add(info.product_seq, info);
					// If that reused product_seq also falls in the same sub category, this Add
					// throws ArgumentException and the reload fails.
					m_categorySubProductDicMock[info.category_sub].Add(info.product_seq, info);
				}
			}
			catch(Exception ex)
			{
				// Unlike a load failure, this error is not written to the log. The live tables
				// stay as they were because ApplyTable is not reached.
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i+1);
				return false;
			}

			// initialized is set before the swap, so it can read true just before the new tables
			// become live.
			this.initialized = true;
			ApplyTable();
			return true;
		}
		
		/// <summary>
		/// Returns the live dictionary itself, so a caller's changes are seen by every reader.
		/// UNDEFINED and anything at or above MAX_COUNT give null; any other value without a table
		/// registered in OnReload throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<int, BaseShopProduct> GetAllInfos (eShopProductCategory category)
		{
			if(eShopProductCategory.UNDEFINED == category || eShopProductCategory.MAX_COUNT <= category) { return null; }
			return m_categoryProductDic[category];
		}
		
		public static Dictionary<int, BaseShopProduct> GetAllInfosBySub (eShopProductCategorySub category)
		{
			if(eShopProductCategorySub.UNDEFINED == category || eShopProductCategorySub.MAX_COUNT <= category) { return null; }
			return m_categorySubProductDic[category];
		}

		public static BaseShopProduct GetInfo (eShopProductCategory category, int product_seq)
		{
			if(eShopProductCategory.UNDEFINED == category || eShopProductCategory.MAX_COUNT <= category) { return null; }
			BaseShopProduct ret = null;
			// Returns null when the product is absent from this category, even if it exists under
			// another one.
			if(m_categoryProductDic[category].TryGetValue(product_seq, out ret)) { return ret; }
            return null;
        }

        public static BaseShopProduct GetInfo_ItemIdx(eShopProductCategory category, int Item_Idx)
        {
            if (eShopProductCategory.UNDEFINED == category || eShopProductCategory.MAX_COUNT <= category) { return null; }

            // Scans linearly and returns the first product with this item index in the
            // dictionary's enumeration order, which Dictionary does not guarantee. Returns null if
            // nothing matches.
            foreach(var kvp in m_categoryProductDic[category])
            {
                BaseShopProduct tempProduct = kvp.Value;
                if (tempProduct.product_item_index == Item_Idx) return tempProduct;
            }

            return null;
        }

		public static BaseShopProduct GetInfo (int product_seq)
		{
			BaseShopProduct ret = null;
			if(m_shopProductDic.TryGetValue(product_seq, out ret)) 
			{ 
				return ret; 
			}
			return null;
		}

        /// <summary>
        /// The same scan over every product, so when several products share an item index, which
        /// one comes back is not defined.
        /// </summary>
        public static BaseShopProduct GetInfo_ItemIdx(int item_idx)
        {
            foreach(var kvp in m_shopProductDic)
            {
                BaseShopProduct tempProduct = kvp.Value;
                if (tempProduct.product_item_index == item_idx) return tempProduct;
            }

            return null;
        }

		public static List<int> GetSalesInfo (int product_item_index)
		{
			List<int> ret = null;
			if(m_shopSalesItemIndics.TryGetValue(product_item_index, out ret)) 
			{ 
				return ret; 
			}
			return null;
		}

		/// <summary>
		/// True only when at least one product_seq with sales_flag 1 is registered for the item
		/// index.
		/// </summary>
		public static bool CheckSalesItem (int product_item_index)
		{
			List<int> productList = GetSalesInfo (product_item_index);
			if(productList != null && productList.Count > 0)
				return true;

			return false;
		}
		
		public static BaseShopProduct GetRandomInfo (eShopProductCategorySub category)
		{
			if(eShopProductCategorySub.UNDEFINED == category || eShopProductCategorySub.MAX_COUNT <= category) { return null; }
			// Example: an empty sub category has Count 0, so Next(0) returns 0 and
			// ElementAtOrDefault(0) yields a default pair whose Value is null, and null is
			// returned. Otherwise each product has an equal chance. ElementAtOrDefault walks the
			// dictionary, so the cost grows with its size.
			int rand = new ThreadSafeRandom().Next(m_categorySubProductDic[category].Count);
			return m_categorySubProductDic[category].ElementAtOrDefault(rand).Value;
		}
	}
}
