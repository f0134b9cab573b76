/*
 * Loads the master clothes item list from Global_ClothesItem.txt into static lookups keyed by
 * item_index, turning an optional trailing group of columns into a typed properties object. After
 * SetContext has supplied the context, OnReload passes the first loaded text to
 * _InitializeClothes. That method fills a fresh staging dictionary and calls _CreateProperties for
 * each row that has properties. Only if all rows succeed does OnReload set initialized and call
 * ApplyTable to publish the result. A parse error, an unknown property name or a property with no
 * matching case aborts the reload with LastError naming the row, and the earlier published table
 * stays in use.
 */
#pragma warning disable 1591

// 의상아이템 정보
namespace Shared
{
	using System;
	using System.Text;
	using System.Collections.Generic;

	// 아이템 정보의 원본
	public class Global_ClothesItemInfo
	{
		public int item_index;
		public string item_name;
		public string img_file_name;
		public string model_file_name;
		public string description;
        public byte clothes_type_cd;
        public byte gender;
		public int grade_cd;
		public int enchant_pattern_index;
		public int init_power;
		public int init_mental;
		public int init_impact;
		public int init_control;
		public int attribute;
		public int list_up_weight;
		public int user_type;
		public int is_base_clothes;
		public int bottoms_invisible;// 속옷 입을 때 하의 감추기. 0이면 미적용

		/// <summary>
		/// propertiesDesc holds the raw text column. properties is built from the later columns and
		/// stays null when those start with NONE.
		/// </summary>
		public string propertiesDesc;
        public ClothesPropertiesInfo properties;

		public Global_ClothesItemInfo()
		{
			item_index					= 0;
			item_name					= string.Empty;
			img_file_name				= string.Empty;
			model_file_name				= string.Empty;
			description					= string.Empty;
			clothes_type_cd				= 0;
			gender						= 0;
			enchant_pattern_index		= 0;
			init_power					= 0;
			init_mental					= 0;
			init_impact					= 0;
			init_control				= 0;
			attribute					= 0;
			list_up_weight				= 0;
			user_type					= 0;
			is_base_clothes				= 0;
			bottoms_invisible			= 0;
		}
	}

    public class Global_ClothesItemTable : ThreadSafeSingleton<Global_ClothesItemTable>, IScriptTable 
    {
		protected bool				initialized	= false;
		protected IScriptContext	scriptContext	= null;

		public string LastError
		{
			get;
			set;
		}
		public string ClassName
		{
			get
			{
				return this.GetType().ToString();
			}
		}
		private readonly string[] 	sourceName	={
			"Global_ClothesItem.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		/// <summary>
		/// Static and shared by all instances. After ApplyTable both fields point at the same
		/// dictionary until OnReload makes a new staging one.
		/// </summary>
		static Dictionary<int, Global_ClothesItemInfo> m_ItemInfoDic = new Dictionary<int, Global_ClothesItemInfo>();
		static Dictionary<int, Global_ClothesItemInfo> m_ItemInfoDicMock = new Dictionary<int, Global_ClothesItemInfo>();

		public bool IsInitialized()
		{
			return initialized;
		}
		public IScriptContext GetContext()
		{
			return scriptContext;
		}

		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		public void ApplyTable()
		{
			lock(m_ItemInfoDic)
			{
				m_ItemInfoDic = m_ItemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// Must be a new dictionary, not a Clear, because the published field may share the
			// current one.
			m_ItemInfoDicMock = new Dictionary<int, Global_ClothesItemInfo>();

            string[] textData = null;
			if (GetContext().LoadFile(sourceName, out textData) == false) {
				LastError = string.Format ("{0} - GetContext().LoadFile() Failed", ClassName); 
				GetContext().WriteLog (LastError); 
				return false;
			}

			string[] delim		= { "\r\n", "\n" };

			// On failure LastError has already been set by _InitializeClothes, so OnReload only
			// returns false.
			if (!_InitializeClothes(textData[0], delim)) {
				return false; 	
			}

			initialized	= true;

			ApplyTable ();
			
			return true;
		}

		/// <summary>
		/// Parses every DATAROW line into the staging dictionary and returns false at the first
		/// exception, leaving the rows parsed so far in staging.
		/// </summary>
		private bool _InitializeClothes(string rowData, string[] delim)
		{		
			int		col			= 0;

			try
			{
				// Empty lines are removed, so col, and the row number in LastError, counts
				// non-empty lines only.
				string[] rows		=	rowData.Split(delim, StringSplitOptions.RemoveEmptyEntries);

				for(col=0; col < rows.Length; col++)
				{
					var	info	= rows[col].Split('\t');
					if (info[0].Equals("DATAROW") == false)
						continue;

					var	index = 1;

					var	dataRow = new Global_ClothesItemInfo ();

					// Columns 1 to 19 after the DATAROW marker are fixed, in this order:
					// item_index; item_name and two file names; type, gender, grade and enchant
					// pattern; the four init stats; attribute, list_up_weight, user_type,
					// is_base_clothes and bottoms_invisible; then propertiesDesc and description.
					dataRow.item_index					= int.Parse (info [index++]);
					dataRow.item_name					= info [index++];
					dataRow.img_file_name				= info [index++];
					dataRow.model_file_name				= info [index++];					
					// clothes_type_cd and gender are bytes, so a negative value or one above 255
					// throws and fails the row.
					dataRow.clothes_type_cd				= byte.Parse (info [index++]);
					dataRow.gender						= byte.Parse (info [index++]);
					dataRow.grade_cd					= int.Parse (info [index++]);
					dataRow.enchant_pattern_index		= int.Parse (info [index++]);
					dataRow.init_power					= int.Parse (info [index++]);
					dataRow.init_mental					= int.Parse (info [index++]);
					dataRow.init_impact					= int.Parse (info [index++]);
					dataRow.init_control				= int.Parse (info [index++]);
					dataRow.attribute					= int.Parse (info [index++]);
					dataRow.list_up_weight				= int.Parse (info [index++]);
					dataRow.user_type					= int.Parse (info [index++]);
					dataRow.is_base_clothes				= int.Parse (info [index++]);
					dataRow.bottoms_invisible			= int.Parse (info [index++]);
					dataRow.propertiesDesc				= info [index++];
					dataRow.description					= info [index++];

					// Column 20 is either NONE or the first of seven property columns. A row that
					// ends before column 20 throws IndexOutOfRangeException and fails the reload.
					if (!info [index].Equals ("NONE"))
					{
						ClothesPropertiesInfo clothesPropertiesInfo = _CreateProperties (index, info);
						// A null result means _CreateProperties has no case for the parsed value.
						// It is turned into an exception so the row number gets reported.
						if (clothesPropertiesInfo == null) {
							throw new Exception("특성 정보가 잘못 되었습니다.");	
						}

						dataRow.properties = clothesPropertiesInfo;
					}

					// The first row per item_index wins and later duplicates are dropped. A
					// duplicate's property columns have already been parsed above, though, so a
					// bad one still fails the reload.
					if (m_ItemInfoDicMock.ContainsKey(dataRow.item_index))
						continue;
						
					m_ItemInfoDicMock.Add (dataRow.item_index, dataRow);
				}
			}
			catch(Exception e)
			{
				LastError	= string.Format("{0} ({1}번째 줄)", e.Message, col+1);
				return false;
			}

			return true;
		}


		/// <summary>
		/// index is passed by value, so the increments here read columns 20 to 26 without moving
		/// the caller's position.
		/// </summary>
		private ClothesPropertiesInfo _CreateProperties(int index, string[] info)
		{
			// Reads seven columns in the order eCond, eRewardPriType, iCond, eRewardType,
			// refValue, loca, addNum. A row shorter than that throws.
			string eCond = info [index++];
			string eRewardPriType = info [index++];
			string iCond = info [index++];
			string eRewardType = info [index++];
			string refValue = info [index++];
			string loca = info [index++];
			string addNum = info [index++];			

			StringBuilder sb = new StringBuilder ();
			sb.Append (eCond);
			sb.Append ("_");
			sb.Append (eRewardPriType);

			// The enum name is eCond, an underscore, then eRewardPriType; for example, columns
			// CLOTH_UP and LEVEL would give CLOTH_UP_LEVEL. This Enum.Parse overload is
			// case-sensitive and throws on an unknown name, which fails the row.
			eClothesProperties clothesProperites = (eClothesProperties)Enum.Parse(typeof(eClothesProperties), sb.ToString());

			// The CLOTH_UP, CLOTH_DOWN and FOOT cases also pass eCond to their constructors. Every
			// later case receives only iCond.
			switch (clothesProperites) {
				case eClothesProperties.CLOTH_UP_ATTRIBUTE:
				case eClothesProperties.CLOTH_DOWN_ATTRIBUTE:
				case eClothesProperties.FOOT_ATTRIBUTE:
					{
						return new ClothesAttribute_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, eCond, iCond);
					}						

				case eClothesProperties.CLOTH_UP_LEVEL:
				case eClothesProperties.CLOTH_DOWN_LEVEL:
				case eClothesProperties.FOOT_LEVEL:
					{
						return new ClothesLevel_ClothesPropertiesInfo(clothesProperites, eRewardType, refValue, loca, addNum, eCond, iCond);

					}						

				case eClothesProperties.CLOTH_UP_GRADE:
				case eClothesProperties.CLOTH_DOWN_GRADE:
				case eClothesProperties.FOOT_GRADE:
					{
						return new ClothesGrade_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, eCond, iCond);
					}						
					
				case eClothesProperties.ACCESSORY_ATTRIBUTE:
				case eClothesProperties.CLOTHES_ALL_ATTRIBUTE:
					{
						return new PluralClothesAttribute_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.ACCESSORY_LEVEL:
				case eClothesProperties.CLOTHES_ALL_LEVEL:
					{
						return new PluralClothesLevel_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.ACCESSORY_GRADE:
				case eClothesProperties.CLOTHES_ALL_GRADE:
					{
						return new PluralClothesGrade_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.FIELD_THEME:
					{				
						return new FieldTheme_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.GEAR_SCORE:
					{				
						return new GearScore_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.CLUB_SKIN_COUNT:
					{				
						return new ClubSkinCount_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
					}						

				case eClothesProperties.PLAYER_LEVEL:
				{				
					return new PlayerLevel_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
				}						

				case eClothesProperties.PVP_GRADE:
				{				
					return new PVP_Grade_ClothesPropertiesInfo (clothesProperites, eRewardType, refValue, loca, addNum, iCond);
				}						

				// Any enum value without a case here returns null, which the caller turns into an
				// error for the row.
				default:						
						return null;
			}
		}

		/// <summary>
		/// Returns null for an unknown item_index or before the first successful reload.
		/// </summary>
		public static Global_ClothesItemInfo GetItemInfo (int index)
		{
			Global_ClothesItemInfo res = null;
			if (m_ItemInfoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		/// <summary>
		/// Returns the published dictionary itself. A later reload replaces the reference rather
		/// than changing this object.
		/// </summary>
		public static Dictionary<int, Global_ClothesItemInfo> GetAllItemInfo ()
		{
			return m_ItemInfoDic;
		}


    }

}

#pragma warning restore 1591
