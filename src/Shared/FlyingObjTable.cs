/*
 * Loads per-map placements of flying objects from a tab-separated file into a static two-level
 * lookup, map id to object index to FlyingObj, and answers lookups by map and object. OnReload
 * parses every DATAROW line into a fresh staging lookup, and when all lines parse, ApplyTable
 * publishes it. A parse error leaves the previously published placements and sets LastError. The
 * static getters read the published lookup, and the map-level getter hands back an empty
 * dictionary rather than null for an unknown map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    /// <summary>
    /// Fields are filled by OnReload in column order, which differs from declaration order: after
    /// index, x, y, z come type, sub type and the two flags, then Sx through Rz and rewardSeq.
    /// </summary>
    public class FlyingObj
    {
        /// <summary>
        /// A byte, so an object index column above 255 fails the reload.
        /// </summary>
        public byte index;
        public float x;
        public float y;
        public float z;
        public float Sx;
        public float Sy;
        public float Sz;
        public float Rx;
        public float Ry;
        public float Rz;

        public eFlying_ObjectType object_type;
        public byte sub_type;
        public bool isVisible;
        public bool isOnce;
        public int rewardSeq; 
    };
    public class FlyingObjTable : ThreadSafeSingleton<FlyingObjTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "FlyingObjTable.txt" };

        public string LastError { get; set; }
        public string ClassName
        {
            get { return GetType().ToString(); }
        }
        public string[] SourceName
        {
            get
            {
                return sourceName;
            }
        }
        public bool IsInitialized() {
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
            lock (m_objDic)
            {
                m_objDic = m_objDicMock;
            }
        }
        public bool OnReload()
        {
            initialized = false;            
            m_objDicMock = new Dictionary<int, Dictionary<int, FlyingObj>>();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }
            var newlineSeparator = new string[2] { "\r\n", "\n" };
            string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);
            int line_index = 0;
            try
            {
                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    int map_id = int.Parse(token[index++]);
                    Dictionary<int, FlyingObj> data = null;
                    // is_contains records whether this map already had an entry before this row.
                    bool is_contains = m_objDicMock.TryGetValue(map_id, out data);
                    if(data == null)
                        data = new Dictionary<int, FlyingObj>();

                    FlyingObj itemInfo = new FlyingObj();
                    itemInfo.index = byte.Parse(token[index++]);
                    itemInfo.x = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.y = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.z = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.object_type = (eFlying_ObjectType)(int.Parse(token[index++]));
                    itemInfo.sub_type = byte.Parse(token[index++]);
                    // Only the value 1 counts as true for isVisible and isOnce; any other integer
                    // gives false.
                    itemInfo.isVisible = int.Parse(token[index++])==1;
                    itemInfo.isOnce = int.Parse(token[index++]) == 1;
                    itemInfo.Sx = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.Sy = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.Sz = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.Rx = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.Ry = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.Rz = float.Parse(token[index++], CultureInfo.InvariantCulture);
                    itemInfo.rewardSeq = int.Parse(token[index++]);

                    // Indexer assignment means a repeated object index within one map overwrites
                    // the earlier row, whereas the other tables here keep the first duplicate.
                    data[itemInfo.index] =itemInfo;
                    // A map gets its entry only from a visible row; a row for a map with no entry
                    // yet is dropped when not visible, while once the map has an entry later rows
                    // are stored whatever their visibility. E.g. rows (map 5, hidden), (map 5,
                    // visible), (map 5, hidden) leave map 5 with the second and third objects.
                    if (!is_contains && itemInfo.isVisible)
                        m_objDicMock.Add(map_id, data);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        static Dictionary<int, Dictionary<int, FlyingObj>> m_objDic = new Dictionary<int, Dictionary<int, FlyingObj>>();
        static Dictionary<int, Dictionary<int, FlyingObj>> m_objDicMock = new Dictionary<int, Dictionary<int, FlyingObj>>();

        public static Dictionary<int, Dictionary<int, FlyingObj>> GetAllInfos()
        {
            return m_objDic;
        }

        /// <summary>
        /// Returns a new empty dictionary for an unknown map, so callers need no null check; adding
        /// to that dictionary does not change the table.
        /// </summary>
        public static Dictionary<int, FlyingObj> GetObjectDic(int mapId)
        {
            Dictionary<int, FlyingObj> infos = null;

            m_objDic.TryGetValue(mapId, out infos);
            if (infos == null)
                infos = new Dictionary<int, FlyingObj>();

            return infos;
        }

        /// <summary>
        /// Null when the map or the object index is unknown.
        /// </summary>
        public static FlyingObj GetFlyingObject(int mapId, int objId)
        {
            Dictionary<int, FlyingObj> infos = GetObjectDic(mapId);
            FlyingObj info = null;

            infos.TryGetValue(objId, out info);

            return info;
        }

        /// <summary>
        /// Maps the three coin types to their values on constants; any other type returns -1.
        /// </summary>
        public static int GetObjectValue(eFlyingObject_CoinType objType)
        {
            switch (objType)
            {
                case eFlyingObject_CoinType.GOLD:
                    return constants.COIN_GOLD;
                case eFlyingObject_CoinType.SILVER:
                    return constants.COIN_SILVER;
                case eFlyingObject_CoinType.BRONZE:
                    return constants.COIN_BRONZE;
                default:
                    return -1;
            }
        }

    }
}
