/*
 * Loads help and tip entries from one tab-separated table and sorts each row into three staging
 * lists: feedback entries, all other tips and, independently, every entry flagged as a loading
 * tip. OnReload needs SetContext first. Only when every row parses does ApplyTable swap the three
 * lists in; a failure leaves the previous lists in place. The static getters read the live lists
 * either by list position (GetTip and similar) or by the index field stored in the row (FindTip
 * and FindFeedback).
 */
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_GameTip.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	// 게임 도움말/팁 정보
	public class GameTip
	{
		public int index;
		public eTotalHelpCategory category;
		public string strSubCategoryKey;
		public string strSubCategoryDesc;
		public string strSubTitleKey;
		public string strDescKey;
		public string imgName;
		public bool isLoadingTip;

		public GameTip() { }

		public GameTip(int index, eTotalHelpCategory category, string subCategory, string subDesc, string subTitle, string desc, string imgName)
		{
			this.index = index;
			this.category = category;
			this.strSubCategoryKey = subCategory;
			this.strSubCategoryDesc = subDesc;
			this.strSubTitleKey = subTitle;
			this.strDescKey = desc;
			this.imgName = imgName;
		}

		/// <summary>
		/// Leaves index, category and isLoadingTip at their default values.
		/// </summary>
		public GameTip(string subCategory, string subTitle, string desc, string imgName)
		{
			this.strSubCategoryKey = subCategory;
			this.strSubTitleKey = subTitle;
			this.strDescKey = desc;
			this.imgName = imgName;
		}

		/// <summary>
		/// Sets both keys to empty strings rather than null, leaving index and category at their
		/// defaults.
		/// </summary>
		public GameTip(string desc, string imgName)
		{
			this.strSubCategoryKey = string.Empty;
			this.strSubTitleKey = string.Empty;
			this.strDescKey = desc;
			this.imgName = imgName;
		}
	}

	public class Global_GameTipTable : ThreadSafeSingleton<Global_GameTipTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		private static List<GameTip> m_TipList = new List<GameTip>();
		private static List<GameTip> m_TipListMock = new List<GameTip>();

		private static List<GameTip> m_LoadingTipList = new List<GameTip>();
		private static List<GameTip> m_LoadingTipListMock = new List<GameTip>();

		private static List<GameTip> m_FeedbackList = new List<GameTip>();
		private static List<GameTip> m_FeedbackListMock = new List<GameTip>();

		//////////////////////////////////////////////////////////////////////////

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "Global_GameTip.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		/// <summary>
		/// After the first swap the live and Mock lists are the same objects, so OnReload builds
		/// new Mock lists instead of clearing what GetAllTip and the other getters return.
		/// </summary>
		public void ApplyTable()
		{
			lock (m_TipList)
				m_TipList = m_TipListMock;
			lock (m_LoadingTipList)
				m_LoadingTipList = m_LoadingTipListMock;
			lock (m_FeedbackList)
				m_FeedbackList = m_FeedbackListMock;
		}

		public bool OnReload()
		{
			initialized = false;
			m_TipListMock = new List<GameTip>();
			m_LoadingTipListMock = new List<GameTip>();
			m_FeedbackListMock = new List<GameTip>();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string separateString = "\r\n";
			// The split runs outside the try and drops blank lines, so the row number in error
			// messages counts only non-empty lines.
			string[] rawRecords = strTable[0].Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);
			int i = 1;
			try
			{
				// Starts at 1 to skip the header record; rows here carry no DATAROW tag, and any
				// row whose first field is empty is skipped.
				for (i = 1; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');

					// 유효하지 않은 value면 패스
					if (rawFields[0] == string.Empty)
						continue;

					int col = 0;
					GameTip data = new GameTip();
					// Field 0 is the index itself, so each row needs at least 8 fields; fewer
					// fields throw and fail the load.
					data.index = int.Parse(rawFields[col++]);									// 탭구분을 위한 필수 col
					// Enum.Parse accepts a member name or a numeric string and throws on anything
					// else, which fails the whole load.
					data.category = (eTotalHelpCategory)Enum.Parse(typeof(eTotalHelpCategory), rawFields[col++]);
					data.strSubCategoryKey = rawFields[col++];
					data.strSubCategoryDesc = rawFields[col++];
					data.strSubTitleKey = rawFields[col++];
					data.strDescKey = rawFields[col++];
					data.imgName = rawFields[col++];
					// Only the exact text "0" means false; "1", "Y" or any other value makes the
					// row a loading tip.
					data.isLoadingTip = rawFields[col++] == "0" ? false : true;

					// A loading tip is also added to the feedback or tip list below, so the same
					// object can appear in two lists.
					if (data.isLoadingTip)
					{
						m_LoadingTipListMock.Add(data);
					}

					if (data.category == eTotalHelpCategory.FEEDBACK)
					{
						m_FeedbackListMock.Add(data);
					}
					else
					{
						m_TipListMock.Add(data);
					}
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		//////////////////////////////////////////////////////////////////////////
		public static List<GameTip> GetAllTip()
		{
			// Returns the live list itself, not a copy; a reference held across a reload keeps
			// pointing at the old list.
			return m_TipList;
		}

		public static List<GameTip> GetAllLoadingTip()
		{
			return m_LoadingTipList;
		}

		public static List<GameTip> GetAllFeedBack()
		{
			return m_FeedbackList;
		}

		public static GameTip GetTip(int index)
		{
			// Indexes by list position, not by the index field; an out-of-range position returns
			// null instead of throwing.
			if (index < 0 || index >= m_TipList.Count)
				return null;

			return m_TipList[index];
		}

		public static GameTip GetLoadingTip(int index)
		{
			if (index < 0 || index >= m_LoadingTipList.Count)
				return null;

			return m_LoadingTipList[index];
		}

		public static GameTip GetFeedback(int index)
		{
			if (index < 0 || index >= m_FeedbackList.Count)
				return null;

			return m_FeedbackList[index];
		}

		public static GameTip FindTip(int index)
		{
			// Matches on the stored index field and returns the first match, or null when none
			// matches.
			return m_TipList.Find(x => x.index == index);
		}

		public static GameTip FindFeedback(int index)
		{
			return m_FeedbackList.Find(x => x.index == index);
		}


		// 총 팁의 개수
		public static int GetTipMaxCount()
		{
			return m_TipList.Count;
		}

		// 게임 로딩 팁의 개수
		public static int GetLoadingTipMaxCount()
		{
			return m_LoadingTipList.Count;
		}

		// 피드백 관련 팁의 개수
		public static int GetFeedbackMaxCount()
		{
			return m_FeedbackList.Count;
		}
	}
}
