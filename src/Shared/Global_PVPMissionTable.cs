/*
 * Loads PVP mission rows from one tab-separated table, keyed by seq_mission_id, each with a
 * condition group built from its formula text. OnReload fills freshly allocated staging
 * dictionaries. ApplyTable points the live fields at them only when every row parses, so a failed
 * reload leaves the lookups read by Get and GetConditionGroup unchanged. SetContext must be called
 * before OnReload.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	#region Global_PVPMission
	public class Global_PVPMission
	{
		public byte pickup_group_id;
		public byte seq_mission_id;
		public string content;
		public string formula;
		public byte grade;
		public int goal_count;
		public int item_index;
		public int item_qty;
		public byte usage;
	}
	#endregion

	#region Global_PVPMissionTable
	public class Global_PVPMissionTable : ThreadSafeSingleton<Global_PVPMissionTable>, IScriptTable
	{
		#region Singleton LifeCycle
        public Global_PVPMissionTable() { }

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;

        private readonly string[] sourceName = { "Global_PVPMission.txt", };
		#endregion

		static private Dictionary<int, Global_PVPMission> m_MissionDic = new Dictionary<int, Global_PVPMission>();
		static private Dictionary<int, Global_PVPMission> m_MissionDicMock = new Dictionary<int, Global_PVPMission>(); 
		static private Dictionary<int, PVPMissionConditionGroup> m_FormularDic = new Dictionary<int, PVPMissionConditionGroup>();
		static private Dictionary<int, PVPMissionConditionGroup> m_FormularDicMock = new Dictionary<int, PVPMissionConditionGroup>(); 
		
		#region IScriptTable implementations
		public string LastError { get; set; }

		public string ClassName		{
			get { return GetType().ToString(); }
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
		/// After these assignments the staging and live fields refer to the same dictionaries, so
		/// OnReload must allocate new ones rather than clear them; clearing would empty the live
		/// data.
		/// </summary>
		public void ApplyTable()
		{
			lock( m_MissionDic )
			{
				m_MissionDic = m_MissionDicMock;
			}

			lock( m_FormularDic )
			{
				m_FormularDic = m_FormularDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

            m_MissionDicMock = new Dictionary<int, Global_PVPMission>();
            m_FormularDicMock = new Dictionary<int, PVPMissionConditionGroup>();	

			string[] tableRawData;
			if( false == GetContext().LoadFile(sourceName, out tableRawData) )
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string[] split = { "\r\n", "\n" };
			string[] lines = tableRawData[0].Split(split, System.StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for( ; i < lines.Length; ++i)
				{ 
					var items = lines[i].Split('\t');
					if( false == items[0].Equals("DATAROW") )
						continue;

					int j = 1;
					Global_PVPMission info = new Global_PVPMission();

					//  { Global_PVPMissionTable.cs
					info.pickup_group_id = byte.Parse(items[j++]);
					// Nine fields follow DATAROW in this order. The byte fields throw
					// OverflowException above 255, which fails the whole reload.
					info.seq_mission_id = byte.Parse(items[j++]);
					info.content = items[j++];
					info.formula = items[j++];
					info.grade = byte.Parse(items[j++]);
					info.goal_count = int.Parse(items[j++]);
					info.item_index = int.Parse(items[j++]);
					info.item_qty = int.Parse(items[j++]);
					info.usage = byte.Parse(items[j++]);
					//  }

					if (false == m_MissionDicMock.ContainsKey(info.seq_mission_id))
					{
						// A repeated seq_mission_id keeps the first row; later rows are dropped
						// and their formula is never parsed.
						m_MissionDicMock.Add(info.seq_mission_id, info);

						// When the factory returns null, the mission is still stored but has no
						// condition group. An exception thrown here lands in the catch below and
						// fails the reload.
						PVPMissionConditionGroup group = PVPMissionConditionFactory.Generate(info.formula);
						if (group != null)
						m_FormularDicMock.Add(info.seq_mission_id, group);
					}
				}
			}
			catch(System.Exception ex)
			{
				// The line number is 1-based and counts non-empty lines only.
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}
			
			initialized = true;

			ApplyTable();
			
			return initialized;
		}		
		#endregion

		/// <summary>
		/// Keys are bytes widened to int, so an ID outside 0 through 255 always returns null.
		/// </summary>
		public static Global_PVPMission Get(int seqMissionID)
		{
			Global_PVPMission info = null;
			if (m_MissionDic.TryGetValue(seqMissionID, out info))
				return info;
			return null;
		}

		/// <summary>
		/// Returns null both for an unknown mission and for one whose formula produced no group.
		/// </summary>
		public static PVPMissionConditionGroup GetConditionGroup(int seqMissionID)
		{
			PVPMissionConditionGroup group = null;
			if (m_FormularDic.TryGetValue(seqMissionID, out group))
				return group;
			return null;
		}
	}
	#endregion
}
