/*
 * Loads gift box rewards from one tab-separated table into a dictionary keyed by sequence number,
 * each with male and female item indexes and a quantity. OnReload needs SetContext first. It
 * parses into a fresh staging dictionary and swaps it in with ApplyTable only when every row
 * parses. GetRewardInfo reads the live dictionary.
 */
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
// 파일출처: GiftBoxReward.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	public class GiftBoxReward
	{
		public int seq;														// 시퀀스
		public int itemIndex;												// 보상 아이템 인덱스(남자)
		public int itemIndexFemale;											// 보상 아이템 인덱스(여자)
		public int itemQty;													// 아이템 지급 수량
	}

	public class Global_GiftBoxRewardTable : ThreadSafeSingleton<Global_GiftBoxRewardTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		/// <summary>
		/// These are instance fields rather than static ones, so GetRewardInfo must be called on
		/// the instance.
		/// </summary>
		private Dictionary<int, GiftBoxReward> m_giftBoxRewardDic = new Dictionary<int, GiftBoxReward>();
		private Dictionary<int, GiftBoxReward> m_giftBoxRewardDicMock = new Dictionary<int, GiftBoxReward>();

		//////////////////////////////////////////////////////////////////////////
		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "GiftBoxReward.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock(m_giftBoxRewardDic)
			{
				m_giftBoxRewardDic = m_giftBoxRewardDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_giftBoxRewardDicMock = new Dictionary<int, GiftBoxReward>();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 1;
			try
			{
				string separateString = "\r\n";
				string[] rawRecords = strTable[0].Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);
				// Starts at 1 to skip the header record, and ignores rows whose first field is not
				// DATAROW.
				for (i = 1; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if (rawFields[0] != "DATAROW")
						continue;

					GiftBoxReward data = new GiftBoxReward();
					int col = 1;

					data.seq = int.Parse(rawFields[col++]);						// 시퀀스
					data.itemIndex = int.Parse(rawFields[col++]);				// 보상 아이템 인덱스(남자)
					data.itemIndexFemale = int.Parse(rawFields[col++]);         // 보상 아이템 인덱스(여자)
					// byte.Parse limits the quantity to 0–255; a value of "300" throws
					// OverflowException and fails the whole load.
					data.itemQty = byte.Parse(rawFields[col++]);				// 아이템 지급 수량

					// A repeated seq makes Add throw, so the load fails instead of overwriting the
					// earlier row.
					m_giftBoxRewardDicMock.Add(data.seq, data);
				}
			}
			catch (Exception e)
			{
				// i + 1 counts non-empty lines from 1.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return initialized;
		}

		//////////////////////////////////////////////////////////////////////////
		public GiftBoxReward GetRewardInfo(int seq)
		{
			GiftBoxReward data = null;
			// TryGetValue leaves data null when seq is absent, so callers get null for unknown
			// sequences.
			m_giftBoxRewardDic.TryGetValue(seq, out data);
			return data;
		}
	}
}
