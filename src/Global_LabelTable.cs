/*
 * Builds a two-level lookup of label display settings (text, font size, position, pivot, size,
 * depth, colours and an effect) from one tab-separated table loaded through the script context.
 * OnReload needs SetContext to have been called first. It parses every DATAROW record into the
 * static staging dictionary m_LabelDicMock. Only when all rows parse does ApplyTable swap that
 * dictionary into m_LabelDic. The static GetLabel overloads read only m_LabelDic, so a failed
 * reload leaves the last good table in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_Label.txt
//////////////////////////////////////////////////////////////////////////

public class LabelInfo
{
	public string text;
	public int fontSize;
	public Shared.Vec3 position;
	public string pivot;
	public int width;
	public int depth;
	public Shared.Color4 color_label;
	public string effect;
	public float vec_effect_x;
	public float vec_effect_y;
	public Shared.Color4 color_effect;
}

public class Global_LabelTable : Shared.ThreadSafeSingleton<Global_LabelTable>, Shared.IScriptTable
{
	protected bool initialized;
	protected Shared.IScriptContext scriptContext;

	/// <summary>
	/// The outer key is the group column and the inner key is the sub column; both fields are
	/// static, so every caller shares one table.
	/// </summary>
	protected static Dictionary<int, Dictionary<int, LabelInfo>> m_LabelDic = new Dictionary<int, Dictionary<int, LabelInfo>>();
	protected static Dictionary<int, Dictionary<int, LabelInfo>> m_LabelDicMock = new Dictionary<int, Dictionary<int, LabelInfo>>();

	//////////////////////////////////////////////////////////////////////////

	public string LastError { get; set; }
	public string ClassName { get { return GetType().ToString(); } }

	// 스크립트 소스파일 정보
	//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
	private readonly string[] sourceName = { "Global_Label.txt" };
	public string[] SourceName { get { return sourceName; } }

	public bool IsInitialized() { return initialized; }
	public Shared.IScriptContext GetContext() { return scriptContext; }
	public void SetContext(Shared.IScriptContext context) { scriptContext = context; }

	/// <summary>
	/// After the swap both fields point to the same dictionary; OnReload creates a new staging
	/// dictionary before parsing, so the live one is never refilled.
	/// </summary>
	public void ApplyTable()
	{
		lock (m_LabelDic)
		{
			m_LabelDic = m_LabelDicMock;
		}
	}

	public bool OnReload()
	{
		initialized = false;
		m_LabelDicMock = new Dictionary<int, Dictionary<int, LabelInfo>>();

		string[] strTable = null;
		if (GetContext().LoadFile(sourceName, out strTable) == false)
		{
			LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
			GetContext().WriteLog(LastError);
			return false;
		}

		string errMsg = string.Empty;
		// Only the first loaded text is used, matching the single entry in sourceName.
		if (InitializeLabel(strTable[0], ref errMsg) == false)
		{
			LastError = errMsg;
			return false;
		}

		initialized = true;
		ApplyTable();
		return true;
	}

	private static bool InitializeLabel(string tableRawData, ref string errorMsg)
	{
		string separateString = "\r\n";
		// Blank lines are dropped, so the row counter used in error messages counts only non-empty
		// lines.
		string[] rawRecords = tableRawData.Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);

		int i = 1;
		try
		{
			// Starts at 1 to skip the header record, and ignores rows whose first field is not
			// DATAROW.
			for (i = 1; i < rawRecords.Length; ++i)
			{
				string[] rawFields = rawRecords[i].Split('\t');
				if (rawFields[0] != "DATAROW")
					continue;

				int col = 1;
				// A row needs 20 tab-separated fields: the tag, two integer keys and 17 values; a
				// shorter row throws IndexOutOfRangeException, which the catch turns into a failed
				// load.
				int keyCol = int.Parse(rawFields[col++]);
				int keySubCol = int.Parse(rawFields[col++]);

				LabelInfo data = new LabelInfo();
				data.text = rawFields[col++];
				data.fontSize = int.Parse(rawFields[col++]);
				data.position = new Shared.Vec3(float.Parse(rawFields[col++], CultureInfo.InvariantCulture), float.Parse(rawFields[col++], CultureInfo.InvariantCulture), float.Parse(rawFields[col++], CultureInfo.InvariantCulture));
				data.pivot = rawFields[col++];
				data.width = int.Parse(rawFields[col++]);
				data.depth = int.Parse(rawFields[col++]);
				// Colour channels are read as 0–255 values and scaled to 0–1, so 255 becomes 1.0
				// and 51 becomes 0.2.
				data.color_label = new Shared.Color4(float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f, float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f, float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f);
				data.effect = rawFields[col++];
				data.vec_effect_x = float.Parse(rawFields[col++], CultureInfo.InvariantCulture);
				data.vec_effect_y = float.Parse(rawFields[col++], CultureInfo.InvariantCulture);
				data.color_effect = new Shared.Color4(float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f, float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f, float.Parse(rawFields[col++], CultureInfo.InvariantCulture) / 255f);

				if (!m_LabelDicMock.ContainsKey(keyCol))
				{
					m_LabelDicMock.Add(keyCol, new Dictionary<int, LabelInfo>());
				}

				// A repeated group and sub key keeps the first row and silently drops the later
				// one.
				if (!m_LabelDicMock[keyCol].ContainsKey(keySubCol))
				{
					m_LabelDicMock[keyCol].Add(keySubCol, data);
				}
			}
		}
		catch (Exception e)
		{
			errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns a new list of every label in the group, or null when the group is absent.
	/// </summary>
	public static List<LabelInfo> GetLabel(int index)
	{
		if (m_LabelDic.ContainsKey(index))
		{
			return m_LabelDic[index].Values.ToList();
		}

		return null;
	}

	public static LabelInfo GetLabel(int index, int subIndex)
	{
		if (m_LabelDic.ContainsKey(index) && m_LabelDic[index].ContainsKey(subIndex))
		{
			return m_LabelDic[index][subIndex];
		}

		return null;
	}
}
