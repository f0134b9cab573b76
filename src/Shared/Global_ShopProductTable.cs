/*
 * Holds store product definitions parsed from one tab-separated file, keyed by the store product
 * id string. OnReload loads the file through the script context. InitializeShopProduct parses each
 * DATAROW line into a new staging dictionary. ApplyTable swaps that dictionary in as the live
 * table, but only after the whole file has parsed. GetProductInfo and GetProductAllInfo read only
 * the live dictionary, never staging.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// Plain row holder. InitializeShopProduct sets each field from one column, in a fixed column
    /// order.
    /// </summary>
    public class Global_ShopProductInfo
    {
        public int shop_index;                          // 상품 인덱스

        public string m_productId;                      // 제품ID (스토어에서 관리됨)
        public string m_sub_productId;

        public eCategoryShopPackage category;           // 카테고리 정보
        public int package_group;                       // 패키지 그룹 정보
        public string product_name;                     // 상품명

        public int label_index;                         // 라벨
        public int effect_index;                        // 이펙트
        public string imgName;                          // 이미지
        public int imgX;
        public int imgY;
        public bool isShow;
        public int dispOrder;

        // 재화 종류
        public eShopInfoType    shopInfoType;
        public int              genderType;
    }
}

public class Global_ShopProductTable : Shared.ThreadSafeSingleton<Global_ShopProductTable>, Shared.IScriptTable
{
    protected bool initialized = false;

    /// <summary>
    /// Live table keyed by m_productId. It is static and shared by all instances, and protected so
    /// subclasses can reach it.
    /// </summary>
    protected static System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo> m_shopProductDic = new System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo>();
    protected static System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo> m_shopProductDicMock = new System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo>();


    #region IScriptTable Interface

    public string LastError { get; set; }
    public string ClassName { get { return this.GetType().ToString(); } }

    protected Shared.IScriptContext scriptContext = null;

    private readonly string[] sourceName = new string[] { "Global_ShopProduct.txt" };
    public string[] SourceName { get { return sourceName; } }       
    public bool IsInitialized()
    {
        return this.initialized;
    }

    public Shared.IScriptContext GetContext()
    {
        return this.scriptContext;
    }

    public void SetContext(Shared.IScriptContext context)
    {
        this.scriptContext = context;
    }
    
    public void ApplyTable()
    {
        lock (m_shopProductDic)
        {
            // Replaces the reference under a lock on the current live dictionary. A caller that
            // already copied the old reference keeps reading a complete earlier table.
            m_shopProductDic = m_shopProductDicMock;
        }
    }

    public bool OnReload()
    {
        this.initialized = false;
        // The live table stays in use. GetProductInfo keeps finding the previous products
        // until a reload succeeds.
        m_shopProductDicMock = new System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo>();

        string[] rawData = null;
        // 로드
        if (false == this.GetContext().LoadFile(this.sourceName, out rawData))
        {
            this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
            this.GetContext().WriteLog(this.LastError);
            return false;
        }

        // 아이템 정보 (Str Rule 파싱)
        string errorMsg = string.Empty;
        // The parser writes into the static staging dictionary. On failure that partly filled
        // dictionary is never applied, and the next reload replaces it.
        if (false == InitializeShopProduct(rawData[0], ref errorMsg))
        {
            this.LastError = errorMsg;
            return false;
        }

        this.initialized = true;
        this.ApplyTable();

        return true;
    }

    private static bool InitializeShopProduct(string tableRawData, ref string errorMsg)
    {
        // 라인별 분리
        string[] lineDivision = { "\r\n", "\n" };
        string[] lineData = tableRawData.Split(lineDivision, System.StringSplitOptions.RemoveEmptyEntries);

        int lineIndex = 1;
        try
        {
            // Starting at 1 skips the first non-empty line as a header.
            for (lineIndex = 1; lineIndex < lineData.Length; lineIndex++)
            {
                string[] data = lineData[lineIndex].Split('\t');
                if (false == data[0].Equals("DATAROW")) continue;

                int index = 1;
                Shared.Global_ShopProductInfo info = new Shared.Global_ShopProductInfo();
                info.shop_index = int.Parse(data[index++]);
                info.m_productId = data[index++];
                info.m_sub_productId = data[index++];
                // Enum.Parse accepts a member name or a numeric string and throws on anything
                // else, which fails the reload at this line.
                info.category = (Shared.eCategoryShopPackage)System.Enum.Parse(typeof(Shared.eCategoryShopPackage), data[index++]);
                info.package_group = int.Parse(data[index++]);
                info.product_name = data[index++];
                info.label_index = int.Parse(data[index++]);
                info.effect_index = int.Parse(data[index++]);
                info.imgName = data[index++];
                info.imgX = int.Parse(data[index++]);
                info.imgY = int.Parse(data[index++]);
                // Only the exact text 0 hides a product. Any other value, such as 1 or 2, shows
                // it.
                info.isShow = data[index++].CompareTo("0") == 0 ? false : true;
                info.dispOrder = int.Parse(data[index++]);
                info.shopInfoType = (Shared.eShopInfoType)System.Enum.Parse(typeof(Shared.eShopInfoType), data[index++]);
                info.genderType = int.Parse(data[index++]);
                // The key is the store product id, not the numeric shop_index. Two rows with the
                // same id make Add throw, and the reload fails.
                m_shopProductDicMock.Add(info.m_productId, info);
            }
        }
        catch (System.Exception e)
        {
            // Reports the failing line as 1-based among non-empty lines.
            errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (lineIndex + 1));
            return false;
        }
        return true;
    }
    #endregion IScriptTable Interface


    /// <summary>
    /// 제품 ID로 제품 정보가져오기
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public static Shared.Global_ShopProductInfo GetProductInfo(string productId)
    {
        // Null for an unknown id. A null productId makes TryGetValue throw.
        System.Collections.Generic.Dictionary<string, Shared.Global_ShopProductInfo> dic = m_shopProductDic;
        Shared.Global_ShopProductInfo info;
        if(dic.TryGetValue(productId, out info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// Builds a new list from the live values on each call. The order follows dictionary
    /// enumeration and is not sorted by dispOrder.
    /// </summary>
    public static System.Collections.Generic.List<Shared.Global_ShopProductInfo> GetProductAllInfo()
    {
        return m_shopProductDic.Values.ToList();
    }
}
