/*
 * Loads the club skin item table, one record per item index with its obtain condition, image and
 * model file names, and three numeric requirements. OnReload reads the file through the script
 * context and parses each DATAROW line into a static staging dictionary. ApplyTable then swaps
 * that dictionary in as the live table. GetInfo and GetAllInfos read only the live table, so a
 * failed parse keeps the previous data.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_ClubSkinItemInfo
    {
        public int item_index;
        public string condition_for_obtain;
        public string image_file_name;
        public string model_file_name;
        public int need_star_count;
        public int equip_gear_score;
        public int skill_use_count;

        public Global_ClubSkinItemInfo()
        {
            item_index = 0;
            condition_for_obtain = string.Empty;
            image_file_name = string.Empty;
            model_file_name = string.Empty;
            need_star_count = 0;
            equip_gear_score = 0;
            skill_use_count = 0;
        }
    }

    public class Global_ClubSkinItemTable : ThreadSafeSingleton<Global_ClubSkinItemTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_ClubSkinItem.txt" };

        /// <summary>
        /// Live table read by the static lookups. m_infoDicMock is filled during OnReload and
        /// promoted by ApplyTable.
        /// </summary>
        private static Dictionary<int, Global_ClubSkinItemInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemInfo>();
        private static Dictionary<int, Global_ClubSkinItemInfo> m_infoDicMock = new Dictionary<int, Global_ClubSkinItemInfo>();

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
                m_infoDicMock = new Dictionary<int, Global_ClubSkinItemInfo>();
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

                    Global_ClubSkinItemInfo info = new Global_ClubSkinItemInfo();
                    // Column order after the tag is index, obtain condition, image file, model
                    // file, star count, gear score and skill use count. The three text columns are
                    // stored as-is without checks.
                    info.item_index = int.Parse(words[pos++]);
                    info.condition_for_obtain = words[pos++];
                    info.image_file_name = words[pos++];
                    info.model_file_name = words[pos++];
                    info.need_star_count = int.Parse(words[pos++]);
                    info.equip_gear_score = int.Parse(words[pos++]);
                    info.skill_use_count = int.Parse(words[pos++]);

                    // The duplicate check comes after every column is parsed. A repeated index
                    // with a malformed column therefore still fails the reload, while a
                    // well-formed duplicate is skipped and the first row is kept.
                    if (m_infoDicMock.ContainsKey(info.item_index) == true)
                        continue;

                    m_infoDicMock.Add(info.item_index, info);
                }
            }
            catch (Exception e)
            {
                // Returns false before ApplyTable runs, so the live table keeps its previous
                // contents.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            initialized = true;


            ApplyTable();

            // Always true at this point, because initialized was just set before the swap.
            return initialized;
        }

        /// <summary>
        /// Returns null for an item index with no row in the live table.
        /// </summary>
        public static Global_ClubSkinItemInfo GetInfo(int index)
        {
            Global_ClubSkinItemInfo info = null;

            if (m_infoDic.TryGetValue(index, out info))
            {
                return info;
            }

            return null;
        }

        public static Dictionary<int, Global_ClubSkinItemInfo> GetAllInfos()
        {
            return m_infoDic;
        }
    }
}
