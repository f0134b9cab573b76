/*
 * Loads in-game event rules from one tab-separated table into a two-level lookup: game mode first,
 * then a text key built from three integer factors joined with slashes. Each entry pairs a trigger
 * condition and value with a reward event type and content string. OnReload needs SetContext
 * first. It builds a fresh staging dictionary and fails on any bad or duplicate row. Only on full
 * success does ApplyTable swap the dictionary in for GetInGameEventInfo to read.
 */
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_InGameEvent.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	public class InGameEventInfo
	{
		public eInGameEventCondition eventCondition;
		public int conditionValue;
		public OccurInGameEventInfo rewardEvent = new OccurInGameEventInfo();
	}

	public class OccurInGameEventInfo
	{
		public eInGameEvent eventType;
		public string eventContent = string.Empty;

		public OccurInGameEventInfo()
		{
		}

		public OccurInGameEventInfo(eInGameEvent type, string content)
		{
			eventType = type;
			eventContent = content;
		}

		/// <summary>
		/// The method body is empty here; because it is virtual, a subclass can override it.
		/// </summary>
		public virtual void CalculateConent() { }
	}

	public class Global_InGameEventTable : ThreadSafeSingleton<Global_InGameEventTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		private static Dictionary<eGameModeGlobal, Dictionary<string, InGameEventInfo>> m_eventInfoDic = new Dictionary<eGameModeGlobal, Dictionary<string, InGameEventInfo>>();
		private static Dictionary<eGameModeGlobal, Dictionary<string, InGameEventInfo>> m_eventInfoDicMock = new Dictionary<eGameModeGlobal, Dictionary<string, InGameEventInfo>>();

		//////////////////////////////////////////////////////////////////////////

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "Global_InGameEvent.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock(m_eventInfoDic)
			{
				m_eventInfoDic = m_eventInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_eventInfoDicMock = new Dictionary<eGameModeGlobal, Dictionary<string, InGameEventInfo>>();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string separateString = "\r\n";
			string[] rawRecords = strTable[0].Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;
			try
			{
				// Starts at 0 and relies only on the DATAROW tag in field 0 to skip non-data rows.
				for (i = 0; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if (rawFields[0] != "DATAROW")
						continue;

					int col = 1;
					// Integer casts to the enum types are not range-checked, so any number is
					// accepted.
					eGameModeGlobal gameMode = (eGameModeGlobal)System.Convert.ToInt32(rawFields[col++]);
					int firstFactor = System.Convert.ToInt32(rawFields[col++]);
					int SecondFactor = System.Convert.ToInt32(rawFields[col++]);
					int thirdFactor = System.Convert.ToInt32(rawFields[col++]);

					InGameEventInfo data = new InGameEventInfo();
					data.eventCondition = (eInGameEventCondition)System.Convert.ToInt32(rawFields[col++]);
					data.conditionValue = System.Convert.ToInt32(rawFields[col++]);
					data.rewardEvent.eventType = (eInGameEvent)System.Convert.ToInt32(rawFields[col++]);
					// Removes every double quote, not only the surrounding ones: "Hi" with quotes
					// becomes Hi, and a"b becomes ab.
					data.rewardEvent.eventContent = rawFields[col++].Replace("\"", string.Empty);
					
					Dictionary<string, InGameEventInfo> subDic;
					if (m_eventInfoDicMock.ContainsKey(gameMode) == false)
					{
						subDic = new Dictionary<string, InGameEventInfo>();
						m_eventInfoDicMock.Add(gameMode, subDic);
					}
					else
					{
						subDic = m_eventInfoDicMock[gameMode];
					}

					// Factors 3, 0 and 12 give the key "3/0/12"; callers of GetInGameEventInfo
					// must format their key the same way.
					string key = string.Format("{0}/{1}/{2}", firstFactor, SecondFactor, thirdFactor);
					if (subDic.ContainsKey(key) == true)
					{
						// A repeated mode and key pair aborts the whole load, and the message
						// names the key.
						throw new Exception("중복된 키값의 데이터가 이미 있습니다. 키값: " + key);
					}

					subDic.Add(key, data);
				}
			}
			catch (Exception e)
			{
				// i + 1 counts non-empty lines from 1, with the header included.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		//////////////////////////////////////////////////////////////////////////
		public InGameEventInfo GetInGameEventInfo(eGameModeGlobal mode, string key)
		{
			InGameEventInfo value = null;
			Dictionary<string, InGameEventInfo> dic;
			// Returns null when either the mode or the key is absent.
			if (m_eventInfoDic.TryGetValue(mode, out dic))
			{
				dic.TryGetValue(key, out value);
			}

			return value;
		}
	}
}
