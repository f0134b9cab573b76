/*
 * Drives the profile screen for the local player or for another user chosen before the scene
 * opened. Start reads and clears the handoff values in CommonDataCenter, then requests personal
 * data. That response loads the character, fills the profile panel and, once, requests record
 * data. The record response fills the record panel and slides in the profile panel. Showing the
 * character is spread across frames: Update waits for the character to exist and for costume
 * loading to finish. Tab buttons switch between the profile, record and theme panels through
 * current_panel, and a friend request can be sent when viewing someone else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using LitJson;
using Shared;
using UnityEngine;

public class Panel_ProfileInfo : MonoBehaviour
{
	private bool is_changing;

	/// <summary>
	/// The panel currently shown. It stays null until the record response calls Start_ani, and tab
	/// switching is blocked until then.
	/// </summary>
	private Animation_InGamePopup current_panel;

	public UILabel text_InfoName;

	public Info_Profile myInfo_Profile;

	public Info_Record myInfo_Record;

	public Info_Theme myInfo_Theme;

	/// <summary>
	/// Filled in OnEnable from descTextList by index, so it must hold no more entries than the four
	/// texts built there.
	/// </summary>
	public UILabel[] labelTexts;

	public UIButton btn_FriendRequests;

	private Character m_character;

	/// <summary>
	/// The character's resting pose. Start captures it from the existing character or sets fallback
	/// values, and SetCharacterData reuses it.
	/// </summary>
	private Vector3 defaultPos = Vector3.zero;

	private Quaternion defaultRot = Quaternion.identity;

	/// <summary>
	/// Copied from CommonDataCenter in Start and handed back to SceneChanger when leaving through
	/// OnBtn_Back.
	/// </summary>
	private string beforeOpenedPanelName = string.Empty;

	/// <summary>
	/// An empty value, or one equal to the local nickname, means the local player's own profile.
	/// </summary>
	private string userNickName = string.Empty;

	/// <summary>
	/// Makes sure the record request is sent only once, even if personal data arrives more than
	/// once.
	/// </summary>
	private bool isGetRecord;

	/// <summary>
	/// Costume and body data from the personal data response, which SetCharacterData applies.
	/// </summary>
	private CharacterInstance charInst;

	private bool isMe;

	/// <summary>
	/// Set by SetCharacterData. Update shows the character once costume loading has finished.
	/// </summary>
	private bool isLoading;

	/// <summary>
	/// Set when no character existed when the response arrived. Update keeps retrying until
	/// CharacterManager returns one.
	/// </summary>
	private bool isCharacterLoad;

	/// <summary>
	/// Set only on Update's retry path. OnDestroy then resets the CharacterManager tools.
	/// </summary>
	private bool isChangedCharacter;

	/// <summary>
	/// The language the texts were last built for. It starts empty, so the first OnEnable builds
	/// them.
	/// </summary>
	private string currentLanguage = string.Empty;

	private List<string> descTextList = new List<string>();

	private void OnEnable()
	{
		// The four texts are rebuilt only after a language change, but they are copied to the
		// labels on every enable.
		if (Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;
			descTextList.Clear();
			descTextList.Add(Localization.Get("SHOP_TITLE_COSTUME"));
			descTextList.Add(Localization.Get("SHOP_TITLE_EQUIPMENT"));
			descTextList.Add(Localization.Get("PROFILE_INFO_PROFILE"));
			descTextList.Add(Localization.Get("PROFILE_INFO_RECORD"));
		}
		for (int i = 0; i < labelTexts.Length; i++)
		{
			labelTexts[i].text = descTextList[i];
		}
	}

	private void Start()
	{
		m_character = CharacterManager.GetCharacter();
		// Hides the shared character and keeps its pose. Without a character, a fixed fallback
		// position and rotation are used instead.
		if (m_character != null)
		{
			m_character.gameObject.SetActive(false);
			defaultPos = m_character.transform.localPosition;
			defaultRot = m_character.transform.localRotation;
		}
		else
		{
			defaultPos = new Vector3(0f, -0.891f, 1.1f);
			defaultRot.eulerAngles = new Vector3(0f, 156f, 0f);
		}
		isGetRecord = false;
		isLoading = false;
		isCharacterLoad = false;
		isChangedCharacter = false;
		beforeOpenedPanelName = CommonDataCenter.beforePanelName;
		userNickName = CommonDataCenter.selectUserNickname;
		// Clears the handoff values so a later visit to the profile does not reuse them.
		CommonDataCenter.beforePanelName = string.Empty;
		CommonDataCenter.selectUserNickname = string.Empty;
		// The friend request button is shown only when viewing another user.
		if (string.IsNullOrEmpty(userNickName) || userNickName == CommonDataCenter.m_userInfo.gameNick)
		{
			isMe = true;
			btn_FriendRequests.gameObject.SetActive(false);
		}
		else
		{
			isMe = false;
			btn_FriendRequests.gameObject.SetActive(true);
			btn_FriendRequests.enabled = true;
			btn_FriendRequests.SetState(UIButtonColor.State.Normal, true);
		}
		if (isMe)
		{
			text_InfoName.text = Localization.Get("MAIN_TITLE_BUTTON_MY_INFO");
		}
		else
		{
			myInfo_Record.SetUserRocordTitleName();
			text_InfoName.text = Localization.Get("PVP_RANKING_USER_INFO");
		}
		// Panels are positioned before the data request. The responses later slide one of them in.
		Init_ani();
		SendPKS_CS_GetPersonalData();
	}

	private void Update()
	{
		// Polling is needed because the character may be created after the response arrives.
		// SetCharacterData then dresses it and sets isLoading.
		if (isCharacterLoad)
		{
			m_character = CharacterManager.GetCharacter();
			if (m_character != null)
			{
				SetCharacterData();
				isChangedCharacter = true;
				isCharacterLoad = false;
			}
		}
		// isLoading is set only when m_character was non-null, so m_character is safe to use here.
		// The character stays hidden until costume loading finishes.
		if (isLoading && !CharacterManager.isLoadingCostume())
		{
			m_character.gameObject.SetActive(true);
			m_character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1);
			isLoading = false;
		}
	}

	private void OnDestroy()
	{
		if (isChangedCharacter)
		{
			isChangedCharacter = false;
			SingletonComponent<CharacterManager>.Instance.InitToolsDict();
		}
	}

	private void SendPKS_CS_GetPersonalData()
	{
		CS_GetPersonalData packet = new CS_GetPersonalData();
		// An empty nickname requests the local player's own data.
		if (string.IsNullOrEmpty(userNickName))
		{
			packet.nickName = CommonDataCenter.m_userInfo.gameNick;
		}
		else
		{
			packet.nickName = userNickName;
		}
		string packetJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		// PersonalDataResponseFunc runs as the response coroutine.
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/RECORD/GetPersonalData.aspx", packetJson, PersonalDataResponseFunc);
	}

	private IEnumerator PersonalDataResponseFunc(WWW www)
	{
		yield return www;
		// A transport error, an unparsed packet or a missing error_info ends the coroutine
		// silently, and no record request is sent.
		if (www.error == null)
		{
			SC_GetPersonalData packet = JsonMapper.ToPacketObject<SC_GetPersonalData>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (packet == null || packet.error_info == null)
			{
				yield break;
			}
			if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_ACCOUNT)
				{
					// For an unknown user, the popup's button leaves the screen through
					// OnBtn_Back.
					PopupManager.ViewPopup1(Localization.Get("POPUP1_USER_INFO_NOTHING"), OnBtn_Back);
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
				yield break;
			}
			charInst = null;
			// charInst must be stored before SetCharacterData runs, because that method reads it.
			charInst = packet.characterInst;
			CharacterManager.LoadCharacter(packet.characterCode);
			// The reference is refreshed only if Start found a character. Otherwise the Update
			// loop fetches it.
			if (m_character != null)
			{
				m_character = CharacterManager.GetCharacter();
			}
			if (m_character == null)
			{
				isCharacterLoad = true;
			}
			else
			{
				SetCharacterData();
			}
			// Four clothing part levels, followed by the gear score at index 4.
			int[] level_info = new int[5]
			{
				packet.clothes_up_lv,
				packet.clothes_down_lv,
				packet.clothes_hand_lv,
				packet.clothes_foot_lv,
				packet.gear_score
			};
			if (myInfo_Profile != null)
			{
				myInfo_Profile.SetData(packet.nickName, packet.experience, packet.level, packet.prizeMoney, packet.playerStats, charInst, packet.clubList, level_info);
			}
			if (!isMe)
			{
				// An isFriend value of 0 enables the request button; any other value disables it.
				if (packet.isFriend == 0)
				{
					btn_FriendRequests.enabled = true;
					btn_FriendRequests.SetState(UIButtonColor.State.Normal, true);
				}
				else
				{
					btn_FriendRequests.enabled = false;
					btn_FriendRequests.SetState(UIButtonColor.State.Disabled, true);
				}
			}
			// The record request is chained after the first successful personal data response.
			if (!isGetRecord)
			{
				isGetRecord = true;
				SendPKS_CS_GetPersonalRecord();
			}
		}
	}

	public void SetCharacterData()
	{
		// Nothing happens until both charInst and m_character exist. Both the response handler and
		// Update call this method.
		if (charInst != null && m_character != null)
		{
			m_character.gameObject.SetActive(false);
			Vector3 localPosition = defaultPos;
			// Only x is moved; y and z keep the default pose. The character is hidden while it is
			// being dressed.
			localPosition.x = -1.4f;
			m_character.transform.localPosition = localPosition;
			m_character.transform.localRotation = defaultRot;
			CharacterManager.PutOnCostume(charInst.cloth_up.index);
			CharacterManager.PutOnCostume(charInst.cloth_down.index);
			CharacterManager.PutOnCostume(charInst.hand.index);
			CharacterManager.PutOnCostume(charInst.foot.index);
			CharacterManager.PutOnCostume(charInst.face.index);
			CharacterManager.PutOnCostume(charInst.head.index);
			// A skin index of 0 skips the skin colour and factor, and a body index of 0 skips the
			// body change below.
			if (charInst.skin.index != 0)
			{
				m_character.SetSkinColor(TypeCast.Cast(Global_BeautyItemTable.GetSkinColor(charInst.skin.index)));
				m_character.SetFactor(Global_BeautyItemTable.GetSkinFactor(charInst.skin.index));
			}
			if (charInst.body.index != 0)
			{
				m_character.SetBody(charInst.character.index, charInst.body.index);
			}
			CharacterManager.SetActiveClub(false);
			// Update reveals the character once costume loading has finished.
			isLoading = true;
		}
	}

	private void SendPKS_CS_GetPersonalRecord()
	{
		CS_GetPersonalRecord packet = new CS_GetPersonalRecord();
		// This test matches string.IsNullOrEmpty.
		if (userNickName == null || userNickName == string.Empty)
		{
			packet.nickName = CommonDataCenter.m_userInfo.gameNick;
		}
		else
		{
			packet.nickName = userNickName;
		}
		// self is 1 only while no local statistics are cached. The response stores myRecord when
		// contain_self is 1.
		if (CommonDataCenter.m_myStatistics == null)
		{
			packet.self = 1;
		}
		else
		{
			packet.self = 0;
		}
		string packetJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/RECORD/GetPersonalRecord.aspx", packetJson, PersonalRecordResponseFunc);
	}

	private IEnumerator PersonalRecordResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			SC_GetPersonalRecord packet = JsonMapper.ToPacketObject<SC_GetPersonalRecord>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (packet == null || packet.error_info == null)
			{
				yield break;
			}
			if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
				yield break;
			}
			if (myInfo_Record != null)
			{
				if (packet.contain_self == 1)
				{
					CommonDataCenter.m_myStatistics = packet.myRecord;
				}
				// The order depends on isMe. For the local player it is the cached statistics,
				// then gradeRecord. For another user it is gradeRecord, then the cached local
				// statistics.
				PlayerRecordStatistics[] records = ((!isMe) ? new PlayerRecordStatistics[2]
				{
					packet.gradeRecord,
					CommonDataCenter.m_myStatistics
				} : new PlayerRecordStatistics[2]
				{
					CommonDataCenter.m_myStatistics,
					packet.gradeRecord
				});
				myInfo_Record.SetData(packet.playcount, records, isMe);
				// The cached play count is updated only when the record belongs to the local
				// player.
				if (packet.nickName == CommonDataCenter.m_userInfo.gameNick)
				{
					CommonDataCenter.m_userInfo.golfTournament.playcount = packet.playcount;
				}
			}
			// This runs even when myInfo_Record is null, so tabs become usable once the record
			// response succeeds.
			Start_ani();
		}
	}

	private void SendPKS_CS_FriendRequests()
	{
		CS_SocialRequestFriend packet = new CS_SocialRequestFriend();
		packet.nickname = userNickName;
		string packetJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/RequestFriend.aspx", packetJson, FriendRequestsResponseFunc);
	}

	private IEnumerator FriendRequestsResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			SC_SocialRequestFriend spacket = JsonMapper.ToPacketObject<SC_SocialRequestFriend>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			// Each listed error code shows a popup localized under the code's own name. Any other
			// code except success is sent to SendErrorReport.
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_UNKNOWN)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_UNKNOWN"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_WRONG_PARAMS)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_WRONG_PARAMS"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_DB_CONN_FAILED)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_DB_CONN_FAILED"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_TARG_USER_NOT_FOUND"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_DB_ACCESS_EXCEPTION)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_DB_ACCESS_EXCEPTION"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_WAITING_EXCEED)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_WAITING_EXCEED"), null);
				yield break;
			}
			if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				// On success the button is disabled, so the same user is not asked twice from this
				// screen.
				if (!isMe)
				{
					btn_FriendRequests.enabled = false;
					btn_FriendRequests.SetState(UIButtonColor.State.Disabled, true);
					PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCES_FRIEND_REQUEST"), null);
				}
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	private void Init_ani()
	{
		// Sets each panel's starting position. This runs in Start, before any data has arrived.
		myInfo_Profile.Set_Position();
		myInfo_Record.Set_Position();
		myInfo_Theme.Set_Position();
	}

	private void Start_ani()
	{
		current_panel = myInfo_Profile;
		current_panel.OnBtn_Move();
	}

	public void OnBtn_Profile()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Ignores the press while a panel is still sliding or already shown, and before Start_ani
		// runs, while current_panel is null.
		if (current_panel != null && !(current_panel == myInfo_Profile) && !current_panel.is_moving)
		{
			current_panel = myInfo_Profile;
			current_panel.OnBtn_Move();
		}
	}

	public void OnBtn_Record()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		if (current_panel != null && !(current_panel == myInfo_Record) && !current_panel.is_moving)
		{
			current_panel = myInfo_Record;
			current_panel.OnBtn_Move();
		}
	}

	public void OnBtn_Theme()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Unlike the profile and record tabs, this also calls OnBtn_Move on the panel being left
		// before moving the theme panel in.
		if (current_panel != null && !current_panel.is_moving && !(current_panel == myInfo_Theme))
		{
			current_panel.OnBtn_Move();
			current_panel = myInfo_Theme;
			current_panel.OnBtn_Move();
		}
	}

	public void OnClick_Help()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Help opens only for the record and profile panels. On the theme panel, or before
		// Start_ani, nothing opens.
		if (current_panel == myInfo_Record)
		{
			myInfo_Record.OnClick_Help();
		}
		else if (current_panel == myInfo_Profile)
		{
			myInfo_Profile.OnClick_Help();
		}
	}

	public void OnBtn_Back()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		string latestStackPushedLevel = SceneChanger.instance.GetLatestStackPushedLevel();
		// With no pushed scene, the character is hidden and the main scene loads. Otherwise the
		// previous scene is restored using the panel name captured in Start.
		if (latestStackPushedLevel == null)
		{
			CharacterManager.SetActiveCharacter(false);
			SceneChanger.instance.LoadLevel("Scene_MainGlobal");
		}
		else
		{
			SceneChanger.instance.LoadBeforeScene(beforeOpenedPanelName);
		}
	}

	public void OnBtn_Home()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Unlike OnBtn_Back, this clears the whole scene stack before loading the main scene.
		SceneChanger.instance.PopAllScene();
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");
	}

	public void OnClick_InviteFriends()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Ignored on the local player's own profile.
		if (!isMe)
		{
			SendPKS_CS_FriendRequests();
		}
	}

	public void OnBtn_RankView()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Shows the ranking popup that Loader_ProfileInfo created and hid.
		PanelManager.ShowPanel("Popup_ViewRanking", true);
	}
}
