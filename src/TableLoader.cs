/*
 * Loads the game's data tables from one bundle and hands them to the table classes. LoadTableStart
 * or Reload calls RequestVersionCheck. For Release clients, the server's version list decides
 * between downloading a new bundle and reading the cached file; other client types always
 * download. Update polls the download and starts LoadTableIEnumerator, which checks, decrypts and
 * inflates the bundle into tableDataSource, registers every table with this object as its context,
 * and calls OnReload on each. The static flags m_bError, m_bFinished and m_bCount are shared by
 * all these steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;
using NetworkLibrary;
using ComponentAce.Compression.Libs.zlib;

public class TableLoader : MonoBehaviour, IScriptContext
{
	static private TableLoader _instance = null;

	/// <summary>
	/// Set by any failed step; Update reads it on the next frame and retries.
	/// </summary>
	static private bool m_bError = false;
	static public bool m_bFinished = false;
	/// <summary>
	/// Non-null only while a newly published table version is being loaded; it decides whether the
	/// bundle gets saved afterwards.
	/// </summary>
	static private string m_newVersion = null;

	/// <summary>
	/// Update's retries and each LoadTableIEnumerator run both add to this counter; only
	/// LoadTableStart resets it.
	/// </summary>
	static private int m_bCount = 0;

	Dictionary<string, string> tableDataSource = new Dictionary<string, string>();

	static private Dictionary<string, List<IScriptTable>> mappedScriptTable = new Dictionary<string, List<IScriptTable>>();
	static private Dictionary<string, IScriptTable> mappedClassTable = new Dictionary<string, IScriptTable>();

	static public TableLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TableLoader)) as TableLoader;

				if (_instance == null)
				{
					GameObject SpawnedObj = new GameObject("TableLoader");
					_instance = SpawnedObj.AddComponent<TableLoader>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// The maps are static and outlive the object, so a new loader starts with them empty.
		mappedScriptTable.Clear();
		mappedClassTable.Clear();
	}

	public void LoadTableStart()
	{
		m_bCount = 0;
		GameServerInfo.ParseClientInfo();

		if (!DataManager.IsLoaded())
			DataManager.Load();

		// 옵션 최초 세팅
		CommonDataCenter.graphicQualityLevel = DataManager.GetData_Byte("Setting_GraphicQuality");
		// A stored 0 is replaced by 1 and written back, so later reads get the same value.
		if( CommonDataCenter.graphicQualityLevel == 0 )
		{
			CommonDataCenter.graphicQualityLevel = 1; //high
			DataManager.PutData_Byte("Setting_GraphicQuality", 1);
		}

		RequestVersionCheck();
	}

	void Update()
	{
		if (WebManager.IsDone("TableDownload"))
		{
			// The response is popped, so each finished download is handled once; a failure only
			// sets m_bError and leaves the retry to the code below.
			WebResponse webr = WebManager.PopResponse("TableDownload");
			if (webr == null || webr.IsError())
			{
				m_bError = true;
				return;
			}

			StartCoroutine_Auto(LoadTableIEnumerator(webr.GetWWW().bytes ));
		}

        // 로그인 전에는 재시도
        if (m_bError && !m_bFinished && m_bCount < 3)
        {
            // Clearing the cached version makes CheckClientVersion see a mismatch and download
            // again instead of rereading the cached file. With m_bCount at 0, 1 or 2 this retries,
            // and at 3 the popup below shows. Loads also raise the count, so fewer retries may
            // remain.
            m_bCount++;
            DataManager.PutData_String("TableVersion", string.Empty);
            RequestVersionCheck();
        }
        else if (m_bError && !m_bFinished && m_bCount >= 3)
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_TABLE_NETWORK_FAIL"), SceneChanger.instance.GoToLoginScene, PopupColorType.Yellow);
            // Cleared so the popup shows once rather than on every frame.
            m_bError = false;
        }
	}

	/// <summary>
	/// Fills the values in the order of sourceName and returns false at the first name not loaded,
	/// leaving the later entries null.
	/// </summary>
	public bool LoadFile(string[] sourceName, out string[] tableRawData)
	{
		tableRawData = new string[sourceName.Length];
		for (int i = 0; i < sourceName.Length; ++i)
		{
			if (!tableDataSource.TryGetValue(sourceName[i], out tableRawData[i]))
			{
				return false;
			}
		}

		return true;
	}

	public bool IsCompleted(out string[] failedFileList)
	{
		// failedFileList is always null. The result is true only when every registered table
		// reports initialized, which includes the case where none is registered.
		failedFileList = null;

		foreach (var classInst in mappedClassTable.Values)
		{
			if (classInst.IsInitialized() == false)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Each call appends the table to the list of every file it reads, even if it is already there.
	/// The class map and SetContext take only the first instance of a type.
	/// </summary>
	public void Regist(IScriptTable classInst)
	{
		string typeName = classInst.GetType().ToString();
		foreach (var fileName in classInst.SourceName)
		{
			if (!mappedScriptTable.ContainsKey(fileName))
			{
				mappedScriptTable.Add(fileName, new List<IScriptTable>());
			}
			mappedScriptTable[fileName].Add(classInst);
		}
		if (!mappedClassTable.ContainsKey(typeName))
		{
			classInst.SetContext(this);
			mappedClassTable.Add(typeName, classInst);
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public string PhysicalPath
	{
		get { return string.Empty; }
	}

	//////////////////////////////////////////////////////////////////////////

	static public void Reload()
	{
		// m_bCount is kept, and nothing restarts if no loader object exists yet.
		m_bError = false;
		m_bFinished = false;

		if (_instance != null)
			_instance.RequestVersionCheck();
	}

	static public bool IsInitialized()
	{
		if (!m_bFinished)
			return false;

		string[] none = null;
		// Reading Instance creates the loader object if none exists.
		return Instance.IsCompleted(out none);
	}

	public void WriteLog(string msg)
	{
		// Do Nothing		
	}

	//////////////////////////////////////////////////////////////////////////

	private void RequestVersionCheck()
	{
		// Cleared so that a bundle not tied to a newly seen version is not saved.
		m_newVersion = null;
		m_bError = false;

		string clientType = GameServerInfo.clientInfo.ClientType;
		if (clientType == "Release") 
		{
			WebManager.EnqueueWebRequestCallback("http://cdn.tables.example/golfg/" + clientType + "/table/table_version.txt", CheckServerVersion, Callback_Error, 2);
		}
		else
		{
			RequestTableDownload();
		}
	}

	private void CheckServerVersion(string table_version)
	{
		string[] separator = new string[2]{ "\r\n", "\n" };
		// The list is split into non-empty lines and the first line is skipped. Each other line is
		// tab-separated, with the client version name first and its table version second. If no
		// line matches ClientVersionName, m_bError is set and Update retries.
		string[] lineArray = table_version.Split( separator, StringSplitOptions.RemoveEmptyEntries );

		for (int i = 1; i < lineArray.Length; ++i) // 첫째줄 제외
		{
			string[] dataArray = lineArray[i].Split('\t');
			if (dataArray[0] == GameServerInfo.clientInfo.ClientVersionName)
			{
				CheckClientVersion(dataArray[1]);
				return;
			}
		}
		
		m_bError = true;
	}

	private void Callback_Error(string error_msg)
	{
		m_bError = true;
	}
	
	private void CheckClientVersion(string server_table_version)
	{
		// 이전 버전 체크
		string currentTableVersion = DataManager.GetData_String("TableVersion");

		// A mismatch, including an empty cached version, downloads the new version; a match
		// reloads the bundle saved by SaveTable.
		if (currentTableVersion != server_table_version)
		{
			m_newVersion = server_table_version;
			RequestTableDownload();
		}
		else
		{
			byte[] byteData;

			if (DataManager.LoadFile("Table/table_bundle", out byteData))
			{
				StartCoroutine_Auto(LoadTableIEnumerator(byteData));
			}
			else
			{
				m_bError = true;
			}
		}
	}
	
	private void RequestTableDownload()
	{
		m_bError = false;

		string clientType = GameServerInfo.clientInfo.ClientType;
		if (clientType == "Release") 
		{
			// The time suffix makes each URL differ, so a cached copy along the way is not reused.
			// Release URLs also carry the version folder from m_newVersion.
			WebManager.EnqueueWebRequest("TableDownload", "http://cdn.tables.example/golfg/" + clientType + "/table/" + m_newVersion + "/table_bundle.bytes?" + DateTime.Now.ToString("MMddHHmmss"), 3);
		}
		else
		{
			WebManager.EnqueueWebRequest("TableDownload", "http://cdn.tables.example/golfg/" + clientType + "/table/table_bundle.bytes?" + DateTime.Now.ToString("MMddHHmmss"), 3);
		}
	}

	/// <summary>
	/// Expected layout: a 4-byte length of the rest, then an encrypted zlib stream. Once inflated,
	/// it holds a 4-byte table count, then for each table a 4-byte byte length with a UTF-16 name
	/// and a 4-byte byte length with the UTF-16 text. For example, a two-character name has length
	/// 4, so offset moves by 8.
	/// </summary>
	private IEnumerator LoadTableIEnumerator(byte[] buff)
	{
		// Cleared so that tables from an earlier load do not remain; a name repeated in the bundle
		// makes Add throw, and the catch turns that into m_bError.
		tableDataSource.Clear();

		m_bCount ++;

		// After more than five loads since LoadTableStart, the popup quits the app instead of
		// trying again.
		if (m_bCount > 5)
		{
			// 퀴트
			PopupManager.ViewPopup1(Localization.Get("ERR_TABLE_READ_FAIL"), Application.Quit, PopupColorType.Yellow);
			yield break;
		}

        try
        {
			// A stored length that disagrees with the buffer size restarts the version check
			// without setting m_bError.
			if (Util.ByteArrToInt(buff, 0) != buff.Length - 4)
			{
				RequestVersionCheck();
				yield break;
			}
			
			// 복호화
			byte[] decrypted = TableCryptoGraphy.Decrypt(buff, 4, buff.Length - 4);

			// 압축 해제
			MemoryStream decompressed = new MemoryStream();
			ZOutputStream outZStream = new ZOutputStream(decompressed);

			outZStream.Write(decrypted, 0, decrypted.Length);
			// Close flushes the last inflated bytes, so it has to come before ToArray.
			outZStream.Close();

			byte[] dataBuff = decompressed.ToArray();

			int offset = 0;
			int dataCount = Util.ByteArrToInt(dataBuff, offset);
			offset += 4;

			for (int i = 0; i < dataCount; ++i)
			{
				int len = Util.ByteArrToInt(dataBuff, offset);
				string tableName = System.Text.UnicodeEncoding.Unicode.GetString(dataBuff, offset + 4, len);
				offset += 4 + len;

				len = Util.ByteArrToInt(dataBuff, offset);
				string table = System.Text.UnicodeEncoding.Unicode.GetString(dataBuff, offset + 4, len);
				offset += 4 + len;

				tableDataSource.Add(tableName, table);
			}
		}
		catch (Exception ex)
		{
			m_bError = true;
			yield break;
		}
		
		// Regist gives each table this object as its context, so OnReload below can read the
		// table's text from tableDataSource.
		Regist(ThreadSafeSingleton<ResourceVersionTable>.Instance);
		Regist(ThreadSafeSingleton<ConstantTable>.Instance);
		Regist(ThreadSafeSingleton<HoleRewardTable>.Instance);
		Regist(ThreadSafeSingleton<ClubListTable>.Instance);
		Regist(ThreadSafeSingleton<CharacterTable>.Instance);
		Regist(ThreadSafeSingleton<ChargeInfoTable_BaseObject>.Instance);
		Regist(ThreadSafeSingleton<ChargeInfoTable_GEM>.Instance);
		Regist(ThreadSafeSingleton<EquipItemTable>.Instance);
		Regist(ThreadSafeSingleton<SkillTable>.Instance);
		Regist(ThreadSafeSingleton<Global_SkillTable>.Instance);
		Regist(ThreadSafeSingleton<FlyingObjTable>.Instance);
		Regist(ThreadSafeSingleton<ShopProductTable>.Instance);
		Regist(ThreadSafeSingleton<PlayerLevelTable>.Instance);
		Regist(ThreadSafeSingleton<ProhibitWordTable>.Instance);
		Regist(ThreadSafeSingleton<ProhibitChatWordTable>.Instance);
		Regist(ThreadSafeSingleton<Global_GameMissionTable>.Instance);
		Regist(ThreadSafeSingleton<ProgressMissionTable>.Instance);
		Regist(ThreadSafeSingleton<LoadingTipTable>.Instance);
		Regist(ThreadSafeSingleton<Global_BallItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_BaseClubItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_BuyItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_MapTable>.Instance);
		Regist(ThreadSafeSingleton<Global_StageTable>.Instance);
		Regist(ThreadSafeSingleton<Global_BuffItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_BeautyItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ClothesPackItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ClothesItemEnchantTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ClothesItemTable>.Instance);
		Regist(ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance);
		Regist(ThreadSafeSingleton<BattleGradeRange>.Instance);
		Regist(ThreadSafeSingleton<Global_StageScriptTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ChallengeTable>.Instance);
		Regist(ThreadSafeSingleton<Global_StoryScriptTable>.Instance);
		Regist(ThreadSafeSingleton<Shared.Global_PVPMissionTable>.Instance);
		Regist(ThreadSafeSingleton<AttendanceRouletteTable>.Instance);
		Regist(ThreadSafeSingleton<Global_AttendanceMonthlyTable>.Instance);
		Regist(ThreadSafeSingleton<ServerListTable>.Instance);
		Regist(ThreadSafeSingleton<Global_GameTipTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ClubSkinItemTable>.Instance);
		Regist(ThreadSafeSingleton<Global_ClubSkinItemSkillTable>.Instance);
		
		Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubPassiveOptionTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubEnchantCostTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubEnchantChangeValueTable>.Instance);

		Regist(Shared.ThreadSafeSingleton<Global_ShopProductTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_LabelTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_InGameStatVarsTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_ClothesItemEnchantPatternTable>.Instance);

		Regist(Shared.ThreadSafeSingleton<Global_PvpHoleOutBonusTable>.Instance);

		Regist(Shared.ThreadSafeSingleton<Global_ClothesPackItemGradeTable>.Instance );

		Regist(Shared.ThreadSafeSingleton<Global_BattleFeeRewardTable>.Instance );

		Regist(Shared.ThreadSafeSingleton<Global_CountryInfoTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_UpdateNoticeTable>.Instance);

		Regist(Shared.ThreadSafeSingleton<Global_TourModeTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_TourMapTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_TourRankingRewardTable>.Instance);
		Regist(Shared.ThreadSafeSingleton<Global_TourModeScheduleTable>.Instance);

		foreach (var classInst in mappedClassTable.Values)
		{
			classInst.LastError = string.Empty;
			// The first table that fails sets m_bError and stops the run; the later tables are not
			// reloaded and m_bFinished stays false.
			if (classInst.OnReload() == false)
			{
				string log = string.Format("Loading {0} Table Fail : {1}", classInst.ClassName, classInst.LastError);

				m_bError = true;
				yield break;
			}
			
		}

		if (m_newVersion != null)
		{
			// The raw buffer is saved still encrypted and length-prefixed, which is the form
			// CheckClientVersion later reads back.
			SaveTable(buff);
		}

		m_bFinished = true;
	}

	private void SaveTable(byte[] rawData)
	{
		// The version and the file are stored together and then persisted by Save, so the cached
		// version string matches the saved bundle.
		DataManager.PutData_String("TableVersion", m_newVersion);
		DataManager.SaveFile("Table/table_bundle", rawData);

		DataManager.Save();
		m_newVersion = null;
	}
}
