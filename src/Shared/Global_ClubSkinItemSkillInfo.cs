/*
 * Loads the club skin skill table, which maps each item index to the list of skill indexes it
 * grants. Each DATAROW line contributes one skill index. Lines for the same item index are
 * appended in file order to that item's list in a static staging dictionary. ApplyTable then makes
 * the staging dictionary live for the static lookups.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_ClubSkinItemSkillInfo
    {
        public int item_index;
        /// <summary>
        /// Kept in file row order. Repeated skill indexes are not removed, so the same skill can
        /// appear more than once.
        /// </summary>
        public List<int> skill_index_list;

        public Global_ClubSkinItemSkillInfo()
        {
            item_index = 0;
            skill_index_list = new List<int>();
        }
    }

    public class Global_ClubSkinItemSkillTable : ThreadSafeSingleton<Global_ClubSkinItemSkillTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_ClubSkinItemSkill.txt" };

        private static Dictionary<int, Global_ClubSkinItemSkillInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemSkillInfo>();
        private static Dictionary<int, Global_ClubSkinItemSkillInfo> m_infoDicMock = new Dictionary<int, Global_ClubSkinItemSkillInfo>();

        #region override interface
        public string LastError { get; set; }

        public string ClassName
        {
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
        #endregion

        public void ApplyTable()
        {
            lock (m_infoDic)
            {
                m_infoDic = m_infoDicMock;
                m_infoDicMock = new Dictionary<int, Global_ClubSkinItemSkillInfo>();
            }
        }

        public bool OnReload()
        {
            initialized = false;
            m_infoDicMock.Clear();

            string[] tableRawDatas;
            if (GetContext().LoadFile(sourceName, out tableRawDatas) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }



            int i = 0;

            try
            {
                string[] splitter = new string[] { "\r\n", "\n" };
                string[] token = tableRawDatas[0].Split(splitter, StringSplitOptions.RemoveEmptyEntries);

                for (i = 0; i < token.Length; ++i)
                {
                    string[] words = token[i].Split('\t');

                    if (words[0].Equals("DATAROW") == false)
                        continue;

                    int pos = 1;

                    int index = 0;

                    Global_ClubSkinItemSkillInfo info = new Global_ClubSkinItemSkillInfo();
                    info.item_index = int.Parse(words[pos++]);
                    // Second column after the tag holds the skill index for this row.
                    index = int.Parse(words[pos++]);

                    // The first row for an item creates its entry; that row and every later row
                    // for the item add its skill index.
                    if (m_infoDicMock.ContainsKey(info.item_index) == false)
                    {
                        m_infoDicMock.Add(info.item_index, info);
                    }

                    m_infoDicMock[info.item_index].skill_index_list.Add(index);
                }
            }
            catch (Exception e)
            {
                // i + 1 counts non-empty lines. The live table is unchanged, and the staging
                // dictionary keeps partial rows until the next OnReload clears it.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            initialized = true;


            ApplyTable();

            return initialized;
        }

        /// <summary>
        /// Returns null when the item has no skill rows in the live table.
        /// </summary>
        public static Global_ClubSkinItemSkillInfo GetInfo(int index)
        {
            Global_ClubSkinItemSkillInfo info = null;

            if (m_infoDic.TryGetValue(index, out info))
            {
                return info;
            }

            return null;
        }

        public static Dictionary<int, Global_ClubSkinItemSkillInfo> GetAllInfos()
        {
            return m_infoDic;
        }
    }
}
