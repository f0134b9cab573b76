/*
 * Loads three tab-separated tables of appearance options (items, skin colors and body styles) into
 * static dictionaries keyed by ItemKey, and serves lookups from them. OnReload fetches the raw
 * text through the script context and resets the build dictionaries and the per-range counters. It
 * then runs InitializeItem, InitializeSkin and InitializeBody in that order, and calls ApplyTable
 * to publish the build dictionaries as the live ones only when all three succeed. All three
 * parsers share one item_index-to-key map, so an item_index must be unique across the three files.
 * The static Get methods read only the live dictionaries and fall back to null or neutral values
 * when an index or key is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
	/// <summary>
	/// The instance members carry the reload side of IScriptTable, while the tables and queries are
	/// static, so every caller shares one set of data whichever instance did the loading.
	/// </summary>
	public class Global_BeautyItemTable : ThreadSafeSingleton<Global_BeautyItemTable>, IScriptTable
	{
        /// <summary>
        /// Set to false at the start of OnReload and back to true only after all three tables
        /// parse, so it stays false after any failed reload.
        /// </summary>
        protected bool                  initialized = false;
        /// <summary>
        /// SetContext must be called before OnReload, because OnReload calls GetContext().LoadFile
        /// outside its try block and a null context would throw straight out of OnReload.
        /// </summary>
        protected IScriptContext        scriptContext = null; 
        /// <summary>
        /// Order matters here: OnReload passes rawData[0], [1] and [2] to the item, skin and body
        /// parsers, so these names must stay in that order.
        /// </summary>
        private readonly string[]       sourceName = { "Global_BeautyItem.txt",
                                                       "Global_BeautySkin.txt",
                                                       "Global_BeautyBody.txt" };

        /// <summary>
        /// The *Mock twins are the build targets for a reload. ApplyTable points the live field at
        /// the same object, so the next OnReload builds into new dictionaries.
        /// </summary>
        static Dictionary<ItemKey, Global_BeautyItemInfo> m_infoDic = new Dictionary<ItemKey, Global_BeautyItemInfo>();
        static Dictionary<ItemKey, Global_BeautyItemInfo> m_infoDicMock = new Dictionary<ItemKey, Global_BeautyItemInfo>();

        static Dictionary<ItemKey, SkinColor> m_CustomSkin = new Dictionary<ItemKey, SkinColor>();
        static Dictionary<ItemKey, SkinColor> m_CustomSkinMock = new Dictionary<ItemKey, SkinColor>();

        static Dictionary<ItemKey, BodyStyle> m_CustomBody = new Dictionary<ItemKey, BodyStyle>();
        static Dictionary<ItemKey, BodyStyle> m_CustomBodyMock = new Dictionary<ItemKey, BodyStyle>();

        /// <summary>
        /// Reverse lookup from item_index to key, filled by all three parsers; the int-index
        /// overloads of GetItemInfo, GetSkinColor, GetSkinFactor and GetBodyScale reach their
        /// dictionaries through it via GetKeyByIndex.
        /// </summary>
        static Dictionary<int, ItemKey> m_ItemIndexToKey = new Dictionary<int, ItemKey>();
        static Dictionary<int, ItemKey> m_ItemIndexToKeyMock = new Dictionary<int, ItemKey>();


        /// <summary>
        /// Counters for the m_g_ set, incremented by the parsers according to item_index range;
        /// unlike the dictionaries they have no build copy, so OnReload zeroes and refills them in
        /// place.
        /// </summary>
        static int m_g_BodyStyleCount = 0;
        static int m_g_SkinColorCount = 0;
        static int m_g_FaceCount = 0;
        static int m_g_HairCount = 0;

        /// <summary>
        /// Counters for the m_b_ set, filled the same way from the upper part of each index range
        /// checked in the Initialize methods.
        /// </summary>
        static int m_b_BodyStyleCount = 0;
        static int m_b_SkinColorCount = 0;
        static int m_b_FaceCount = 0;
        static int m_b_HairCount = 0;


        /// <summary>
        /// Holds the message of the last failed OnReload; a successful reload does not clear it.
        /// </summary>
        public string LastError { get; set; }
		public string ClassName
		{
			// Runtime type name, used as the prefix of the load-failure message in OnReload.
			get { return this.GetType().ToString(); }
		}

        public string[] SourceName
        {
            get { return sourceName; }
        }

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

        /// <summary>
        /// Publishes the build dictionaries by reassigning each live field, so callers that kept a
        /// reference from GetAllItemInfo or GetAllSkinInfo go on seeing the old dictionary.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_infoDic)
            {
                m_infoDic = m_infoDicMock;
            }
            lock (m_CustomSkin)
            {
                m_CustomSkin = m_CustomSkinMock;
            }
            lock (m_CustomBody)
            {
                m_CustomBody = m_CustomBodyMock;
            }
            lock (m_ItemIndexToKey)
            {
                m_ItemIndexToKey = m_ItemIndexToKeyMock;
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, not a copy, so any change a caller makes is seen by
        /// every lookup until the next ApplyTable replaces the field.
        /// </summary>
        public static Dictionary<ItemKey, Global_BeautyItemInfo> GetAllItemInfo()
        {
            return m_infoDic;
        }

        public static Dictionary<ItemKey, SkinColor> GetAllSkinInfo()
        {
            return m_CustomSkin;
        }

		/// <summary>
		/// Rebuilds all tables from the source files. On any failure it returns false with
		/// LastError set and leaves the live dictionaries untouched, since ApplyTable runs only at
		/// the end.
		/// </summary>
		public bool OnReload()
		{
			initialized = false;
            // New objects are used rather than Clear() because, after ApplyTable, the live fields
            // point at the previous build dictionaries, and clearing them would empty the
            // published tables.
            m_infoDicMock = new Dictionary<ItemKey, Global_BeautyItemInfo>();
            m_CustomSkinMock = new Dictionary<ItemKey, SkinColor>();
            m_CustomBodyMock = new Dictionary<ItemKey, BodyStyle>();
            m_ItemIndexToKeyMock = new Dictionary<int, ItemKey>();

            // Reset before parsing, so the counts reflect only rows read in this reload, including
            // while a reload is running that later fails.
            m_g_BodyStyleCount = 0;
            m_g_SkinColorCount = 0;
            m_g_FaceCount = 0;
            m_g_HairCount = 0;

            m_b_BodyStyleCount = 0;
            m_b_SkinColorCount = 0;
            m_b_FaceCount = 0;
            m_b_HairCount = 0;


            string[] rawData;
            if (GetContext().LoadFile(sourceName, out rawData) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }
            // The parsers catch their own exceptions; this catch covers the rest, such as rawData
            // holding fewer than three entries.
            try
            {
                string errorMsg = string.Empty;
                // Stops at the first file that fails, so a bad item table means the skin and body
                // tables are not parsed at all.
                if (false == InitializeItem(rawData[0], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }
                if (false == InitializeSkin(rawData[1], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }
                if (false == InitializeBody(rawData[2], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        /// <summary>
        /// Parses the item table. Each line whose first cell is exactly DATAROW gives char_code,
        /// equip_code, preset_code, item_index, model file name and a custom flag in columns 1 to
        /// 6. Returns false with errorMsg set on the first bad row.
        /// </summary>
        public static bool InitializeItem(string tableRawData, ref string errorMsg)
        {
            int row = 0;
            try
            {
                string[] stringSeparators = new string[] { "\r\n", "\n" };
                string[] lines = tableRawData.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

                for (row = 0; row < lines.Length; row++)
                {
                    string[] words = lines[row].Split('\t');
                    // A line with no tab still yields one cell, so words[0] always exists; missing
                    // later columns throw IndexOutOfRangeException, which the catch turns into an
                    // error with the row number.
                    if (words[0].Equals("DATAROW") == false)
                        continue;
                    int col = 1;

                    Global_BeautyItemInfo item_info = new Global_BeautyItemInfo();
                    ItemKey item_key = new ItemKey();
                    // equip_code and preset_code parse as byte, so values outside 0 to 255 throw
                    // OverflowException and fail the whole load.
                    item_key.char_code    = int.Parse(words[col++]);
                    item_key.equip_code   = byte.Parse(words[col++]);
                    item_key.preset_code  = byte.Parse(words[col++]);
                    item_info.item_index  = int.Parse(words[col++]);
                    item_info.model_file_name = words[col++];
                    // Any nonzero integer, such as 2 or -1, counts as true; non-numeric text
                    // throws.
                    item_info.isCustome = (int.Parse(words[col++]) == 0) ? false : true;
                   
                    // For a duplicate key the first row wins, and the later row's item_index is
                    // not added to the index map.
                    if (m_infoDicMock.ContainsKey(item_key)) // 이미 있는 정보
                        continue;
                    m_infoDicMock.Add(item_key, item_info);
                    // Add throws if this item_index is already mapped to another key, which fails
                    // the whole load with this row's number.
                    m_ItemIndexToKeyMock.Add(item_info.item_index, item_key);
                    // Lower bounds are inclusive: 5000-5999 and 6000-6999 count hair, 7000-7499
                    // and 7500-7999 count face. For example, 7600 adds one to m_b_FaceCount, while
                    // 8000 matches no range and is stored but not counted.
                    if (item_info.item_index >= 5000 && item_info.item_index < 6000)
                    {
                        m_g_HairCount++;
                    }
                    else if (item_info.item_index >= 6000 && item_info.item_index < 7000)
                    {
                        m_b_HairCount++;
                    }
                    else if (item_info.item_index >= 7000 && item_info.item_index < 7500)
                    {
                        m_g_FaceCount++;
                    }
                    else if (item_info.item_index >= 7500 && item_info.item_index < 8000)
                    {
                        m_b_FaceCount++;
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, row + 1);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Parses the skin table: columns 1 to 4 give the key and item_index, and columns 5 to 9
        /// give R, G, B, the factor and the custom flag.
        /// </summary>
        public static bool InitializeSkin(string tableRawData, ref string errorMsg)
        {
            int row = 0;
            try
            {
                string[] stringSeparators = new string[] { "\r\n", "\n" };
                string[] lines = tableRawData.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                
                for (row = 0; row < lines.Length; row++)
                {
                    string[] words = lines[row].Split('\t');
                    if (words[0].Equals("DATAROW") == false)
                        continue;
                    int col = 1;

                    ItemKey item_key = new ItemKey();
                    item_key.char_code    = int.Parse(words[col++]);
                    item_key.equip_code   = byte.Parse(words[col++]);
                    item_key.preset_code  = byte.Parse(words[col++]);
                    int item_index        = int.Parse(words[col++]);
                    // For a duplicate key the color columns are not parsed at all, so errors in
                    // them are not reported; the first row for a key wins.
                    if(m_CustomSkinMock.ContainsKey(item_key) == false)
                    {
                        SkinColor skin_info = new SkinColor();
                        skin_info.item_index = item_index;
                        // InvariantCulture makes the period the decimal separator whatever the
                        // machine's locale, so "0.5" parses to one half everywhere.
                        skin_info.ColorR     = float.Parse(words[col++], CultureInfo.InvariantCulture);
                        skin_info.ColorG     = float.Parse(words[col++], CultureInfo.InvariantCulture);
                        skin_info.ColorB     = float.Parse(words[col++], CultureInfo.InvariantCulture);
                        skin_info.Factor     = float.Parse(words[col++], CultureInfo.InvariantCulture);
                        // Compared as text rather than parsed: only exactly "0" gives false, so
                        // "00" or "no" count as true and never throw.
                        skin_info.isCustome = (words[col++] == "0") ? false : true;
                        m_CustomSkinMock.Add(item_key, skin_info);
                        // This map is shared with the item and body tables, so an item_index
                        // already used there throws and fails the load.
                        m_ItemIndexToKeyMock.Add(item_index, item_key);

                        // 8000-8499 counts toward m_g_SkinColorCount and 8500-8999 toward
                        // m_b_SkinColorCount; other indexes are stored but not counted.
                        if (item_index >= 8000 && item_index < 8500)
                        {
                            m_g_SkinColorCount++;
                        }
                        else if (item_index >= 8500 && item_index < 9000)
                        {
                            m_b_SkinColorCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, row + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the body table, where several rows can share one key. Each row carries a part
        /// code in column 5 and three floats for that part in columns 6 to 8, so one BodyStyle is
        /// assembled across rows.
        /// </summary>
        public static bool InitializeBody(string tableRawData, ref string errorMsg)
        {
            int row = 0;
            try
            {
                string[] stringSeparators = new string[] { "\r\n", "\n" };
                string[] lines = tableRawData.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

                for (row = 0; row < lines.Length; row++)
                {
                    string[] words = lines[row].Split('\t');
                    if (words[0].Equals("DATAROW") == false)
                        continue;
                    int col = 1;

                    ItemKey item_key = new ItemKey();
                    item_key.char_code = int.Parse(words[col++]);
                    item_key.equip_code = byte.Parse(words[col++]);
                    item_key.preset_code = byte.Parse(words[col++]);
                    int item_index = int.Parse(words[col++]);
                    int seq = int.Parse(words[col++]);
                    BodyStyle body_value;
                    // The first row for a key creates and registers the BodyStyle with its
                    // item_index. Later rows with the same key reuse it; their item_index column
                    // must still parse as an int, but its value is ignored.
                    if (m_CustomBodyMock.TryGetValue(item_key, out body_value) == false)
                    {
                        body_value = new BodyStyle();
                        body_value.item_index = item_index;
                        m_CustomBodyMock.Add(item_key, body_value);
                        m_ItemIndexToKeyMock.Add(item_index, item_key);

                        // 9000-9499 and 9500-9999 split the body style counts, which rise once per
                        // key, not once per row.
                        if (item_index >= 9000 && item_index < 9500)
                        {
                            m_g_BodyStyleCount++;
                        }
                        else if (item_index >= 9500 && item_index < 10000)
                        {
                            m_b_BodyStyleCount++;
                        }
                    }


                    // A part code with no matching case reads no more columns and sets nothing,
                    // though the first such row for a key still creates and counts an entry.
                    switch ((BodyStylePartsList)seq)
                    {
                        case BodyStylePartsList.Body:
                            {
                                body_value.scale_body[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_body[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_body[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Head:
                            {
                                body_value.scale_head[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_head[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_head[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Breast:
                            {
                                body_value.scale_breast[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_breast[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_breast[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Arm:
                            {
                                body_value.scale_arm[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_arm[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_arm[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Leg:
                            {
                                body_value.scale_leg[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_leg[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_leg[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Shoulder:
                            {
                                body_value.scale_shoulder[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_shoulder[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.scale_shoulder[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        // Camera rows use the same three-float layout and store position and
                        // rotation limits in the same BodyStyle as the scales.
                        case BodyStylePartsList.Cam_move_min:
                            {
                                body_value.camera_position_min[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_position_min[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_position_min[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Cam_move_max:
                            {
                                body_value.camera_position_max[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_position_max[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_position_max[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Cam_rotation_min:
                            {
                                body_value.camera_rotation_min[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_rotation_min[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_rotation_min[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                        case BodyStylePartsList.Cam_rotation_max:
                            {
                                body_value.camera_rotation_max[0] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_rotation_max[1] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                body_value.camera_rotation_max[2] = float.Parse(words[col++], CultureInfo.InvariantCulture);
                                break;
                            }
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, row + 1);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Two-step lookup: item_index to key through the index map, then key to item info. An
        /// index whose key fails Validate returns null without reading m_infoDic.
        /// </summary>
        public static Global_BeautyItemInfo GetItemInfo(int item_index)
        {
            ItemKey key = GetKeyByIndex(item_index);
            return key.Validate() ? GetItemInfo(key) : null;
        }

        /// <summary>
        /// Returns the stored SkinColor object itself, or null when no skin row used this key.
        /// </summary>
        public static SkinColor GetSkinInfo(ItemKey key)
        {
            SkinColor info = null;

            if(m_CustomSkin.TryGetValue(key, out info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no body row used this key.
        /// </summary>
        public static BodyStyle GetBodyInfo(ItemKey key)
        {
            BodyStyle info = null;

            if(m_CustomBody.TryGetValue(key, out info))
            {
                return info;
            }
            return null;
        }

		public static Global_BeautyItemInfo GetItemInfo(ItemKey key)
		{
			Global_BeautyItemInfo info = null;

			if (m_infoDic.TryGetValue(key, out info))
			{
				return info;
			}

			return null;
		}

        /// <summary>
        /// An unknown index gives Color4(0,0,0,0), while a known key with no skin row gets white
        /// from the key overload below.
        /// </summary>
        public static Color4 GetSkinColor(int item_index)
        {
            ItemKey key = GetKeyByIndex(item_index);
            return key.Validate() ? GetSkinColor(key) : new Color4(0,0,0,0);
        }
        /// <summary>
        /// Only r, g and b are set here; the fourth component is not. A key with no skin row yields
        /// 1, 1, 1.
        /// </summary>
        public static Color4 GetSkinColor(ItemKey key)
        {
            SkinColor info = new SkinColor();
            Color4 color = new Color4();
            if (m_CustomSkin.TryGetValue(key, out info) == false)
            {
                color.r = 1.0f;
                color.g = 1.0f;
                color.b = 1.0f;
                return color;
            }

            color.r = info.ColorR;
            color.g = info.ColorG;
            color.b = info.ColorB;
            return color;
        }

        /// <summary>
        /// Returns a default-constructed ItemKey when the index is unknown; callers test it with
        /// Validate() to choose between the keyed lookup and their fallback.
        /// </summary>
        public static ItemKey GetKeyByIndex(int item_index)
        {
            ItemKey key;
            if (m_ItemIndexToKey.TryGetValue(item_index, out key))
            {
                return key;
            }
            return new ItemKey();
        }

        /// <summary>
        /// An unknown index and a key without a skin row both give 1.
        /// </summary>
        public static float GetSkinFactor(int item_index)
        {
            ItemKey key = GetKeyByIndex(item_index);
            return key.Validate() ? GetSkinFactor(key) : 1f;
        }
        public static float GetSkinFactor(ItemKey key)
        {
            SkinColor info = new SkinColor();
            float factor = 1f;
            if (m_CustomSkin.TryGetValue(key, out info) == false)
            {
                return factor;
            }

            factor = info.Factor;
            return factor;
        }

        /// <summary>
        /// parts is cast to BodyStylePartsList, so it must use that enum's numbering; values
        /// outside the named cases fall through to the default of 1, 1, 1.
        /// </summary>
        public static Vec3 GetBodyScale(int item_index, int parts)
        {
            ItemKey key = GetKeyByIndex(item_index);
            return key.Validate() ? GetBodyScale(key, parts) : new Vec3(1f, 1f, 1f);
        }
        /// <summary>
        /// Camera cases return positions and rotations in the same Vec3 as the scales; a key with
        /// no body row returns 1, 1, 1.
        /// </summary>
        public static Vec3 GetBodyScale(ItemKey key, int parts)
        {
            Vec3 scale = new Vec3();
            BodyStyle info = new BodyStyle();
            if (m_CustomBody.TryGetValue(key, out info) == false)
            {
                scale.x = 1;
                scale.y = 1;
                scale.z = 1;
                return scale;
            }

            switch ((BodyStylePartsList)parts)
            {
                case BodyStylePartsList.Body:
                    {
                        scale.x = info.scale_body[0];
                        scale.y = info.scale_body[1];
                        scale.z = info.scale_body[2];
                        break;
                    }
                case BodyStylePartsList.Head:
                    {
                        scale.x = info.scale_head[0];
                        scale.y = info.scale_head[1];
                        scale.z = info.scale_head[2];
                        break;
                    }
                case BodyStylePartsList.Breast:
                    {
                        scale.x = info.scale_breast[0];
                        scale.y = info.scale_breast[1];
                        scale.z = info.scale_breast[2];
                        break;
                    }
                case BodyStylePartsList.Arm:
                    {
                        scale.x = info.scale_arm[0];
                        scale.y = info.scale_arm[1];
                        scale.z = info.scale_arm[2];
                        break;
                    }
                case BodyStylePartsList.Leg:
                    {
                        scale.x = info.scale_leg[0];
                        scale.y = info.scale_leg[1];
                        scale.z = info.scale_leg[2];
                        break;
                    }
                case BodyStylePartsList.Shoulder:
                    {
                        scale.x = info.scale_shoulder[0];
                        scale.y = info.scale_shoulder[1];
                        scale.z = info.scale_shoulder[2];
                        break;
                    }
                case BodyStylePartsList.Cam_move_min:
                    {
                        scale.x = info.camera_position_min[0];
                        scale.y = info.camera_position_min[1];
                        scale.z = info.camera_position_min[2];
                        break;
                    }
                case BodyStylePartsList.Cam_move_max:
                    {
                        scale.x = info.camera_position_max[0];
                        scale.y = info.camera_position_max[1];
                        scale.z = info.camera_position_max[2];
                        break;
                    }
                case BodyStylePartsList.Cam_rotation_min:
                    {
                        scale.x = info.camera_rotation_min[0];
                        scale.y = info.camera_rotation_min[1];
                        scale.z = info.camera_rotation_min[2];
                        break;
                    }
                case BodyStylePartsList.Cam_rotation_max:
                    {
                        scale.x = info.camera_rotation_max[0];
                        scale.y = info.camera_rotation_max[1];
                        scale.z = info.camera_rotation_max[2];
                        break;
                    }
                default:
                    {
                        scale.x = 1;
                        scale.y = 1;
                        scale.z = 1;
                        break;
                    }
            }
            return scale;
        }

        /// <summary>
        /// DEFAULT_GIRL reads the m_g_ counter and every other CharacterCode reads the m_b_
        /// counter; GetFaceCount, GetSkinCount and GetBodyCount use the same split.
        /// </summary>
        public static int GetHairCount(CharacterCode character_index)
        {
            if(character_index == CharacterCode.DEFAULT_GIRL)
            {
                return m_g_HairCount;
            }
            return m_b_HairCount;
        }
        public static int GetFaceCount(CharacterCode character_index)
        {
            if (character_index == CharacterCode.DEFAULT_GIRL)
            {
                return m_g_FaceCount;
            }
            return m_b_FaceCount;
        }
        
        public static int GetSkinCount(CharacterCode character_index)
        {
            if (character_index == CharacterCode.DEFAULT_GIRL)
            {
                return m_g_SkinColorCount;
            }
            return m_b_SkinColorCount;
        }

        public static int GetBodyCount(CharacterCode character_index)
        {
            if (character_index == CharacterCode.DEFAULT_GIRL)
            {
                return m_g_BodyStyleCount;
            }
            return m_b_BodyStyleCount;
        }
    }
}
