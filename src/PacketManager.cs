using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using GALSATO;
using GARVEDEX;
using Shared;

/// <summary>
/// 게임 서버(HTTP) 통신 창구. 모든 화면이 이 싱글톤을 통해 요청을 보낸다.
/// 요청 본문은 JsonMapper.ToPacketJson 이 만든 문자열을 UTF-8 로 그대로 POST 하고,
/// 응답(www.text)은 호출한 쪽이 JsonMapper.ToPacketObject 로 읽는다.
/// asy(패킷 키), compressCD, userCode, accessToken, sharedNode 는 로그인 응답(Login_Main.LoginResponseFunc)에서 채운다.
/// </summary>
public class PacketManager : MonoBehaviour
{
	public delegate IEnumerator ResponseFunc(WWW www);

	private const string CLIENT_REPORT_PAGE = "LOG/ClientReport.aspx";

	private static PacketManager _instance;

	public static PacketManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("PacketManager");
				_instance = go.AddComponent<PacketManager>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	public string				asy = string.Empty;				// 패킷 암호화 키 (비어 있으면 평문)
	public bool					compressCD = false;				// 패킷 압축 여부
	public int					cipherCD = 0;
	public CSecureVar<int>		userCode = new CSecureVar<int>(0);
	public bool					isGuest = false;
	public long					accessToken = 0;
	public int					sharedNode = 0;

	// 응답을 기다리는 중인 중복 방지(intercept) 요청의 URL
	private HashSet<string>		m_PendingUrls = new HashSet<string>();
	private bool				m_HasFocus = true;

	void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	void OnApplicationFocus(bool focus)
	{
		m_HasFocus = focus;
	}

	/// <summary>
	/// url 로 json 을 POST 하고, 응답이 오면 func(www) 코루틴을 이 객체에서 돌린다.
	/// intercept 이면 같은 URL 의 응답을 기다리는 동안 다시 보내지 않는다(중복 요청 방지).
	/// encrypt 는 본문이 asy 키로 암호화되었는지를 나타내며 로그에만 쓴다.
	/// isCheckFocus 이면 앱이 포커스를 되찾을 때까지 응답 처리를 미룬다.
	/// </summary>
	public void SendMsgAndWaitResponse(string url, string json, ResponseFunc func, bool intercept = false, bool encrypt = true, bool isCheckFocus = true)
	{
		if (intercept)
		{
			if (m_PendingUrls.Contains(url))
			{
				Debug.Log("[PacketManager] duplicate request dropped: " + url);
				return;
			}
			m_PendingUrls.Add(url);
		}

		StartCoroutine(SendRoutine(url, json, func, intercept, encrypt, isCheckFocus));
	}

	/// <summary>
	/// 응답을 기다리지 않는 요청
	/// </summary>
	public void SendMsgAsync(string url, string json)
	{
		StartCoroutine(SendRoutine(url, json, null, false, true, false));
	}

	private IEnumerator SendRoutine(string url, string json, ResponseFunc func, bool intercept, bool encrypt, bool isCheckFocus)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "text/plain; charset=utf-8";

		Debug.Log(string.Format("[PacketManager] request {0} ({1} chars{2})", url, json == null ? 0 : json.Length, encrypt && !string.IsNullOrEmpty(asy) ? ", encrypted" : string.Empty));
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(json ?? string.Empty), headers);
		yield return www;

		if (intercept)
			m_PendingUrls.Remove(url);

		if (www.error != null)
			Debug.LogWarning(string.Format("[PacketManager] response {0} error: {1}", url, www.error));
		else
			Debug.Log(string.Format("[PacketManager] response {0} ({1} chars)", url, www.text == null ? 0 : www.text.Length));

		while (isCheckFocus && !m_HasFocus)
			yield return null;

		if (func != null)
			yield return StartCoroutine(func(www));
	}

	new public void StopAllCoroutines()
	{
		base.StopAllCoroutines();
		m_PendingUrls.Clear();
	}

	#region 오류 보고
	public void SendErrorReport(ErrorInfo errorInfo)
	{
		if (errorInfo == null)
			return;
		SendClientReport(errorInfo.error_code.ToString(), errorInfo.ToString(), string.Empty);
	}

	public void SendErrorReport(string packetName, string message)
	{
		SendClientReport(packetName, message, string.Empty);
	}

	public void SendCustomReport(CustomReport report)
	{
		if (report == null)
			return;
		SendClientReport("CustomReport", report.message, report.stack);
	}

	private void SendClientReport(string packetName, string comments, string stack)
	{
		Debug.LogWarning(string.Format("[PacketManager] error report {0}: {1}", packetName, comments));

		if (!GameServerInfo.serverInfo.useClientErrorReport || string.IsNullOrEmpty(GameServerInfo.ServerAddress))
			return;

		CS_ClientReport packet = new CS_ClientReport();
		packet.network_env_cd = (NetworkEnvType)(int)Application.internetReachability;
		packet.playerid = userCode.Get().ToString();
		packet.device_info = SystemInfo.deviceModel;
		packet.packet_name = packetName;
		packet.page_name = Application.loadedLevelName;
		packet.etc_comments = string.IsNullOrEmpty(stack) ? comments : comments + "\n" + stack;

		string json = JsonMapper.ToPacketJson(packet, asy, compressCD, false);
		SendMsgAsync(GameServerInfo.ServerAddress + CLIENT_REPORT_PAGE, json);
	}
	#endregion

	#region 오류 팝업
	/// <summary>
	/// 서버 캐시(memcached)에서 세션을 잃은 경우: 알리고 로그인 화면으로 돌아간다.
	/// </summary>
	public void ShowMemcachedErrorPopup()
	{
		PopupManager.ViewPopup1(Localization.Get("MAIN_MSG_RETURN_TO_LOGIN"), SceneChanger.instance.GoToLoginScene, PopupColorType.Blue, true);
	}

	/// <summary>
	/// 진행 중인 게임이 서버에 없는 경우: 알리고 로비로 돌아간다.
	/// </summary>
	public void ShowNotExistsProgressGame()
	{
		PopupManager.ViewPopup1(Localization.Get("ERR_GAME_INFO_LOAD_FAIL"), GoToMainScene, PopupColorType.Blue, false);
	}

	private void GoToMainScene()
	{
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");
	}
	#endregion
}
