/*
 * Drives the top menu bar: it shows tee pegs, gems and gold with a count-up animation and gain or
 * spend effects, a tee-peg refill countdown, a timed broadcast banner and the cash shop popup. It
 * also routes PVP and chat server packets. Awake fills the static handler arrays, indexed by
 * packet sub-code, and the connector callbacks dispatch through them. Each handler decodes a JSON
 * packet, updates shared state in CommonDataCenter (mainly m_PVPUserInfoUI_ItemList), then updates
 * PVP_Friendly.instance or shows a popup. The static instance is set in Awake and cleared in
 * OnDestroy, and UpdateTopMenu does nothing while it is null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;

using Shared;
using PVPServer;
using ChatServer;

public class CommonTopMenuGlobal : MonoBehaviour {
	public GameObject TimeNumParent;
	public BoxCollider blockTouch;

	public UILabel Text_Teepeg;
	public UILabel Text_Teepeg_RemainTime;
	public UILabel Text_Gem;
	public UILabel Text_Gold;
	/// <summary>
	/// Index 0 is tee pegs, 1 is gems and 2 is gold, in both effect arrays. Each array needs at
	/// least three entries, because the setters and Update index them directly.
	/// </summary>
	public GameObject[] Get_Effect;
	public GameObject[] Sell_Effect;
	/// <summary>
	/// Shared by all three counters, so any setter restarts the timing of every count-up still
	/// running.
	/// </summary>
	private float effect_start_time;
	/// <summary>
	/// Keeps the last successful start-game notice for the field copies in ProcessStartGameNotify.
	/// </summary>
	private PVPServer.SC_StartGameNotiAll cachedSocialPacket;

	private int m_teepeg;
	private int m_gem;
	private int m_gold;
	/// <summary>
	/// Read once in Awake. While the tee-peg count is below it, the refill countdown is shown.
	/// </summary>
	private int full_teepeg_number;
	private Panel_CashShop popup_CashShop;

	/// <summary>
	/// Points at the live menu so the static UpdateTopMenu and the popup callbacks can reach it.
	/// </summary>
	private static CommonTopMenuGlobal instance = null;

	public int TeePeg {
		get {
			return m_teepeg;
		}
		// Turns on the gain effect when the value rises. When it falls, it turns on the spend
		// effect and plays a purchase sound. The old value goes into temp_teepeg so Update can
		// count from it, even when the value is unchanged.
		set {
			if (m_teepeg < value) {
				Get_Effect[0].gameObject.SetActive(true);
			} else if (m_teepeg > value) {
				Sell_Effect[0].gameObject.SetActive(true);
				SoundManager.PlayEffectSound(eEffectSound.BUY_TEEBAG);
			}

			temp_teepeg = m_teepeg;
			m_teepeg = value;
			SetTeePeg();
		}
	}

	public int Gem {
		get {
			return m_gem;
		}
		set {
			if (m_gem < value) {
				Get_Effect[1].gameObject.SetActive(true);
			} else if (m_gem > value) {
				Sell_Effect[1].gameObject.SetActive(true);
				SoundManager.PlayEffectSound(eEffectSound.BUY_JEWEL);
			}
			
			temp_gem = m_gem;
			m_gem = value;
			SetGem();
		}
	}

	public int Gold {
		get {
			return m_gold;
		}
		set {
			if (m_gold < value) {
				Get_Effect[2].gameObject.SetActive(true);
			} else if (m_gold > value) {
				Sell_Effect[2].gameObject.SetActive(true);
				SoundManager.PlayEffectSound(eEffectSound.BUY_GOLD);
			}
			
			temp_gold = m_gold;
			m_gold = value;
			SetGold();
		}
	}
	
	/// <summary>
	/// Seconds over which the count-up fraction in Update grows from 0 to 1.
	/// </summary>
	float effect_time = 4f;
	/// <summary>
	/// Start value of the tee-peg count-up.
	/// </summary>
	int temp_teepeg = -1;

	// Notify
	public GameObject notifyObject;
	public UILabel notifyLabel;
	/// <summary>
	/// Seconds the broadcast banner stays visible after it is shown.
	/// </summary>
	readonly float NOTI_TIME = 5.0f;
	
	bool isNotifyStart;
	float notifyTime;

	/// <summary>
	/// Runs before Start, so the handlers are in place before LoadPopup runs.
	/// </summary>
	void Awake() { 
		instance = this;
		PVPConnector.AddProcessCallBack(ProcessPacket);
		PVPConnector.AddDisconnectCallBack(ProcessDisconnect);
		
		ChatConnector.AddProcessCallBack(ChatProcessPacket);
		
		// The arrays are static, so each Awake rewrites these entries with delegates bound to the
		// newest instance.
		m_ProcessFunc[(int)PVPPacket.SUB.SC_FriendInviteRes] = ProcessFriendInvite;			// PVP 친구대전 대화상대 초대 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_FriendInviteNoti] = ProcessFriendInviteNotify;	// PVP 친구대전 대화상대 초대 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_FriendInviteNotiAll] = ProcessFriendInviteEvent;
		
		m_ProcessFunc[(int)PVPPacket.SUB.SC_JoinRoomRes] = ProcessJoinRoom;					// PVP 친구대전 대화방 입장 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_JoinUserNotiAll] = ProcessJoinUserNotify;			// PVP 친구대전 대화방 입장 사용자 전체 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_LeaveUserNotiAll] = ProcessLeaveUserNotify;		// PVP 친구대전 대화방 퇴장 사용자 전체 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_ChangeMasterNotiAll] = ProcessChangeMasterNotify;	// PVP 친구대전 대화방 방장 변경 전체 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_KickUserNotiAll] = ProcessKickUserNotify;			// PVP 친구대전 대화방 사용자 강퇴 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_ReadyGameNotiAll] = ProcessReadyGameNotify;		// PVP 친구대전 대화방 사용자 준비 변경 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_ChangeRoomInfoRes] = ProcessChangeRoomInfo;			// PVP 친구대전 대화방 방 정보 변경 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_ChangeRoomInfoNotiAll] = ProcessChangeRoomInfoNotify;	// PVP 친구대전 대화방 방 정보 변경 통보

		m_ProcessFunc[(int)PVPPacket.SUB.SC_CreateRoomRes] = ProcessCreateRoom;				// PVP 방 생성 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_MatchEntranceRes] = ProcessMatchEntrance;			// PVP 대기열 입장 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_MatchCancelRes] = ProcessMatchCancel;			// PVP 대기열 취소 통보
		m_ProcessFunc[(int)PVPPacket.SUB.SC_StartMatchNoti] = ProcessMatchStartNotify;
		
		m_ProcessFunc[(int)PVPPacket.SUB.SC_StartGameRes] = ProcessStartGame;					// PVP 대전 게임 시작 응답
		m_ProcessFunc[(int)PVPPacket.SUB.SC_StartGameNotiAll] = ProcessStartGameNotify;		// PVP 대전 게임 시작 통보
		
		m_ChatProcessFunc[(int)ChatPacket.SUB.SC_UserNotifyBroadCast] = ProcessUserNotifyBroadCast; // 유저 통보 - 내장강화, 스테이지 클리어, PVP 승리, 배틀 승리

		// Cached once, so later changes to the maximum are not seen until the next Awake.
		full_teepeg_number = Time_Handler.Instance.get_Teepeg_Max();
		
		if (TimeNumParent != null)
			TimeNumParent.gameObject.SetActive(false);
        
        // The first assignment sets temp values from the initial 0 fields, so the counters
        // count up from 0 on load.
        UpdateTopMenu();

		CommonDataCenter.m_BattleGameType = BattleGameType.UNKNOWN;

		if (notifyObject != null)
		{
			notifyObject.SetActive(false);
		}
	}

    void Start()
    {
		// The cash shop panel is looked up here, and the OnButton_Charge methods depend on it
		// having been found.
		LoadPopup();
    }

	/// <summary>
	/// Removes the same three callbacks that Awake added and clears instance, so UpdateTopMenu
	/// becomes a no-op.
	/// </summary>
	void OnDestroy() { 
		PVPConnector.RemoveProcessCallBack(ProcessPacket);
		PVPConnector.RemoveDisconnectCallback(ProcessDisconnect);
		ChatConnector.RemoveProcessCallBack(ChatProcessPacket);
		instance = null;
	}

	/// <summary>
	/// Only fills the label and raises the flag. Update does the actual showing and timing on the
	/// next frame, and only on Android and only when a banner object is set.
	/// </summary>
	public void SetNotifyText(eNotifyType notifyType, string userName, eEquipItemGrade itemGrade, string itemNameKey, string stageNameKey, int winCount, string contestNameKey)
	{
		if (Platform.Android != PlatformManager.Instance.Platform)
			return;

		if (notifyObject == null)
			return;

		// Set before the switch, so a type not listed below still shows the banner with whatever
		// text it held before.
		isNotifyStart = true;
		switch (notifyType)
		{
		case eNotifyType.ITEM_GAIN_SHOP:
			notifyLabel.text = string.Format(Localization.Get("NOTIFY_ITEM_GAIN_SHOP"), userName, itemGrade.ToString(), Localization.Get(itemNameKey));
			isNotifyStart = true;
			break;

		case eNotifyType.STAGE_CLEAR:
			// The stage name key is inserted as given, without a Localization lookup. The contest
			// key below is handled the same way.
			notifyLabel.text = string.Format(Localization.Get("NOTIFY_STAGE_CLEAR"), userName, stageNameKey);
			isNotifyStart = true;
			break;

		case eNotifyType.PVP_WIN:
			notifyLabel.text = string.Format(Localization.Get("NOTIFY_PVP_WIN"), userName, winCount.ToString());
			isNotifyStart = true;
			break;

		case eNotifyType.CONTEST_WIN:
			notifyLabel.text = string.Format(Localization.Get("NOTIFY_CONTEST_WIN"), userName, contestNameKey);
			isNotifyStart = true;
			break;
		}
	}

	/// <summary>
	/// Runs the banner timer, the refill countdown and the three counter animations, once per
	/// frame.
	/// </summary>
	void Update() {
		#region for Notify
		if (notifyObject != null)
		{
			// A new notice while the banner is up restarts its 5-second timer from zero.
			if (isNotifyStart)
			{
				notifyObject.SetActive(true);
				isNotifyStart = false;
				notifyTime = 0;
			}

			// The elapsed time only grows while the banner is active. For example, at 60 fps it
			// hides after about 301 frames, when the total first exceeds 5.0.
			if (notifyObject.activeSelf)
			{
				notifyTime += Time.deltaTime;
				if (notifyTime > NOTI_TIME)
				{
					notifyObject.SetActive(false);
					notifyTime = 0;
				}
			}
		}
		#endregion

		SetTimeNum();
		
		// Time since the last setter call, divided by 4. Mathf.Lerp clamps it to 0..1, so every
		// count-up ends no later than 4 seconds after the last change.
		float t = (Time.time - effect_start_time)/effect_time;
		// A temp value of -1 means no count-up is running. A starting value of 0 counts up like
		// any other.
		if (temp_teepeg >= 0) {
			// Each frame steps a fraction t of the remaining gap, which gives an ease-out. For
			// example, going from 0 to 100, t is 0.125 at 0.5 s and temp becomes 13. Near the end,
			// rounding can hold the value until t is large enough, and at t = 1 it lands exactly
			// on the target.
			temp_teepeg = Mathf.RoundToInt(Mathf.Lerp(temp_teepeg, TeePeg, t));
			Text_Teepeg.text = string.Format("{0:n0}/20", m_teepeg);
			if (temp_teepeg == TeePeg) {
				temp_teepeg = -1;
				Get_Effect[0].gameObject.SetActive(false);
				Sell_Effect[0].gameObject.SetActive(false);
			}
		}
		
		if (temp_gem >= 0) {
			temp_gem = Mathf.RoundToInt(Mathf.Lerp(temp_gem, Gem, t));
			// The gem label shows the intermediate value. The tee-peg and gold lines write the
			// stored totals.
			Text_Gem.text = String.Format("{0:n0}", temp_gem);
			if (temp_gem == Gem) {
				temp_gem = -1;
				Get_Effect[1].gameObject.SetActive(false);
				Sell_Effect[1].gameObject.SetActive(false);
			}
		}
		
		if (temp_gold >= 0) {
			temp_gold = Mathf.RoundToInt(Mathf.Lerp(temp_gold, Gold, t));
			Text_Gold.text = String.Format("{0:n0}", m_gold);
			if (temp_gold == Gold) {
				temp_gold = -1;
				Get_Effect[2].gameObject.SetActive(false);
				Sell_Effect[2].gameObject.SetActive(false);
			}
		}
	}
	#region Popup
	/// <summary>
	/// Runs from Start. If no CashShopPopup panel is registered, popup_CashShop stays null.
	/// </summary>
	void LoadPopup()
	{
		UIPanel panel = PanelManager.GetPanel("CashShopPopup");
		
		if (panel != null)
		{
			instance.popup_CashShop = panel.gameObject.GetComponent<Panel_CashShop>();
		}
	}
	public void OnButton_ChargeTrophy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Rewinds and re-enables the scale tween so the popup replays its opening animation on
		// every press, before Activate picks the shop tab.
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
		instance.popup_CashShop.Activate(eGlobal_ItemType.CASH);
	}
	public void OnButton_ChargeGold()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
		instance.popup_CashShop.Activate(eGlobal_ItemType.GOLD);
	}
	public void OnButton_ChargeTeepeg()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
		instance.popup_CashShop.Activate(eGlobal_ItemType.PLAY_TOKEN);
	}
	// 선물하기: 친구에게 트로피를 보내는 선물 팝업을 연다. 팝업이 없는 씬에서는 소리만 난다.
	public Popup_SendGift popup_SendGift;
	public void OnButton_Present()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (popup_SendGift != null)
			popup_SendGift.Show();
	}

	// blockTouch 충돌체를 켜서 위 메뉴의 버튼 입력을 막거나, 꺼서 푼다.
	public void LockButton(bool isLock)
	{
		if (blockTouch != null)
			blockTouch.enabled = isLock;
	}

	public void OnButton_Event()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}
	#endregion
	
	/// <summary>
	/// Static entry point used after asset changes. Each assignment goes through the property, so
	/// it triggers the effects and count-ups.
	/// </summary>
	public static void UpdateTopMenu() {
		if (instance == null) 
			return;
		
		instance.Gold = CommonDataCenter.GetGOLD();
		instance.TeePeg = CommonDataCenter.GetTEEPEG();
		instance.Gem = CommonDataCenter.GetCASH();
	}

    /// <summary>
    /// Like temp_teepeg, -1 here means no count-up is running for that counter.
    /// </summary>
    int temp_gem = -1;
    int temp_gold = -1;
	/// <summary>
	/// Called every frame. For example, 125.7 remaining seconds becomes minutes 2 and seconds 5,
	/// giving "02:05" in white. At or above the cap, it shows "00:00".
	/// </summary>
	void SetTimeNum() {
		float remainSeconds = Time_Handler.Instance.get_Teepeg_Remaintime();
		if (m_teepeg < full_teepeg_number)
			Text_Teepeg_RemainTime.text = string.Format("[FFFFFF]{0:00}:{1:00}", (int)(remainSeconds/60), (int)(remainSeconds%60));
		else
			Text_Teepeg_RemainTime.text = "00:00";
    }
	
	/// <summary>
	/// Same reload as UpdateTopMenu but called on a specific instance, with tee pegs assigned
	/// first.
	/// </summary>
	public void SetByUserInfo() {
        TeePeg = CommonDataCenter.GetTEEPEG();
		Gold = CommonDataCenter.GetGOLD();
        Gem = CommonDataCenter.GetCASH();
	}
	
    /// <summary>
    /// Writes the final value to the label at once and resets the shared animation clock. Update
    /// then animates from the saved temp value.
    /// </summary>
    void SetTeePeg() {
        effect_start_time = Time.time;
		if (Text_Teepeg != null)
        Text_Teepeg.text = string.Format("{0:n0}/20", m_teepeg);
    }

    void SetGold() {
        effect_start_time = Time.time;
		if (Text_Gold != null)
        Text_Gold.text = String.Format("{0:n0}", m_gold);
    }

    void SetGem() {
        effect_start_time = Time.time;
		if (Text_Gem != null)
        Text_Gem.text = String.Format("{0:n0}", m_gem);
    }

	/// <summary>
	/// Runs when the PVP connection drops and hands recovery to the connector.
	/// </summary>
	void ProcessDisconnect() {
		
		PVPConnector.Instance.CheckAliveAndReconnect();
		
	}
	/// <summary>
	/// Every handler gets the raw packet message and does its own JSON decoding.
	/// </summary>
	public delegate void PacketProcessFunc(string message);
	public delegate void ChatPacketProcessFunc(string message);

	/// <summary>
	/// The sizes match the bounds checks in ProcessPacket (100) and ChatProcessPacket (24). An
	/// entry left null means that sub-code is ignored.
	/// </summary>
	public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
	public static ChatPacketProcessFunc[] m_ChatProcessFunc = new ChatPacketProcessFunc[24]; 

	/// <summary>
	/// The bounds check comes before indexing so a sub-code of 100 or more cannot overrun the
	/// array. A registered handler is called with the message text.
	/// </summary>
	void ProcessPacket(NetLib.Packet packet)
	{
		if (packet.m_SUB >= 100)
			return;

		if (m_ProcessFunc[packet.m_SUB] != null)
			m_ProcessFunc[packet.m_SUB](packet.m_Message);
	}

	void ChatProcessPacket(NetLib.Packet packet)
	{
		if (packet.m_SUB >= 24)
			return;
		
		// 실행할 함수가 있다면.
		if (m_ChatProcessFunc[packet.m_SUB] != null)
			m_ChatProcessFunc[packet.m_SUB](packet.m_Message);
	}

	/// <summary>
	/// An error code of 0 starts the invite display for the requested slot. Any other code is
	/// passed to InviteError as a string. Both are skipped when no friendly lobby exists.
	/// </summary>
	void ProcessFriendInvite(string message) // PVP 친구대전 대화상대 초대 응답
	{
        SC_FriendInviteRes recvPacket
            = JsonMapper.ToPacketObject<SC_FriendInviteRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket.m_ErrorCode == 0 )
		{
			if ( PVP_Friendly.instance )
			PVP_Friendly.instance.SetInviteStart(recvPacket.m_ReqSlotNum, recvPacket.m_FriendNickname);
		}
		else
		{
			if ( PVP_Friendly.instance )
			PVP_Friendly.instance.InviteError(recvPacket.m_ReqSlotNum, recvPacket.m_FriendNickname, recvPacket.m_ErrorCode.ToString());
		}
	}

	/// <summary>
	/// Shows an invite popup only when the player is not already in the friendly PVP lobby and no
	/// daily bonus or attendance panel is open.
	/// </summary>
	void ProcessFriendInviteNotify(string message) // PVP 친구대전 대화상대 초대 통보
	{
		SC_FriendInviteNoti recvPacket = JsonMapper.ToPacketObject<SC_FriendInviteNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		// Taken before the early returns. It stays false when the friendly panel does not exist.
		bool isFriendly = false;
		UIPanel panel = PanelManager.GetPanel(Shared.eGlobal_PanelType.PVP_Friendly.ToString());
		if (panel != null)
		{
			isFriendly = panel.gameObject.activeSelf;
		}

		// An open daily bonus or attendance reward panel drops the invite without showing
		// anything.
		panel = PanelManager.GetPanel(Shared.eGlobal_PanelType.Panel_DailyBonus.ToString());
		if (panel != null && panel.gameObject.activeSelf)
		{
			return;
		}
		
		panel = PanelManager.GetPanel(Shared.eGlobal_PanelType.Panel_AttendanceReward.ToString());
		if (panel != null && panel.gameObject.activeSelf)
		{
			return;
		}
		
		// Any one of these is enough to show the popup: game mode is not PVP, the PVP main scene
		// is not loaded, or the friendly panel is inactive.
		if ( CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP || Application.loadedLevelName != "Scene_PVPMainGlobal" || isFriendly == false )
		{
			string friendlyHostNickname = recvPacket.m_HostNickname;
			
			string friendlyHostProfileURL = recvPacket.m_HostProfileImgUrl;
            // A non-empty profile URL arrives AES-encrypted and is decrypted with
            // CommonDataCenter.m_infoAsy. An empty one is passed on unchanged.
            if (friendlyHostProfileURL != string.Empty)
            {
                friendlyHostProfileURL = PacketEncrypt.AES_decrypt(friendlyHostProfileURL, CommonDataCenter.m_infoAsy);
            }

            if (DataManager.GetData_Byte("Setting_isVsModeInvite", 0) == 1) return; // 팝업 초대 수락 활성화 여부.

            // Declining the popup sends an invite reject to the PVP server.
            System.Action rejectCallback = delegate() {
                PVPConnector.Instance.SendInviteReject();
            };
            
            // No server IP means the room is on the current server. Otherwise the accept path
            // connects to the given IP and port first.
            if (recvPacket.m_ServerIP == null || recvPacket.m_ServerIP == string.Empty)
            {
                System.Action okCallback = delegate()
                {
                    // The transparent loader blocks input until ProcessJoinRoom hides it by this
                    // same key. When there are no tee pegs, the loader is hidden and a popup
                    // follows.
                    LoadingPanelManager.ShowTransparent("ProcessFriendInviteNotify");
                    if (CommonDataCenter.GetTEEPEG() > 0)
                    {
                        PVPConnector.Instance.SendEnterRoom(recvPacket.m_InviteRoomNum, recvPacket.m_InviteSlotIndex);
                    }
                    else
                    {
                        LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");
                        PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), null, null, PopupColorType.Yellow);
                    }
                };

                PopupManager.ViewPopupPVPInvite(friendlyHostNickname, friendlyHostProfileURL, okCallback, rejectCallback);
            }
            else
            {
                System.Action okCallback = delegate()
                {
                    LoadingPanelManager.ShowTransparent("ProcessFriendInviteNotify");
                    if (CommonDataCenter.GetTEEPEG() > 0)
                    {
                        PVPConnector.Instance.EnterRoomOfAnotherServer(recvPacket.m_ServerIP, recvPacket.m_ServerPort, recvPacket.m_InviteRoomNum, recvPacket.m_InviteSlotIndex);
                    }
                    else
                    {
                        LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");
                        PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), null, null, PopupColorType.Yellow);
                    }
                };

                PopupManager.ViewPopupPVPInvite(friendlyHostNickname, friendlyHostProfileURL, okCallback, rejectCallback);
            }
		}
	}

	/// <summary>
	/// Only non-master members mark the slot as inviting, and no nickname is attached.
	/// </summary>
	void ProcessFriendInviteEvent(string message)
	{
		SC_FriendInviteNotiAll recvPacket = JsonMapper.ToPacketObject<SC_FriendInviteNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if (recvPacket == null)
			return;
		
		if ( PVP_Friendly.instance != null && PVP_Friendly.instance.isMeAndMaster == false)
		{
			PVP_Friendly.instance.SetInviteStart(recvPacket.m_InviteSlotNum, string.Empty);
		}
	}

	void ProcessJoinRoom(string message) // PVP 친구대전 대화방 입장 응답
	{
		// Hidden first, on every outcome, by the same key that the invite accept callback used to
		// show the loader.
		LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");
		
		PVPServer.SC_JoinRoomRes recvPacket
            = JsonMapper.ToPacketObject<PVPServer.SC_JoinRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		// Clears the in-game result state from any earlier match before entering a room.
		CommonDataCenter.m_IsGetResultInGame = false;
		CommonDataCenter.m_PVPEndGame = null;
		
		// A successful join shows nothing here. Full room, already-started room and any other
		// error each get their own popup.
		if(recvPacket.m_ErrorCode != ePVPErrorCode.SUCCESS)		// 에러
		{
			if(recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_PLAYERFULL)
			{
				PopupManager.ViewPopup1( Localization.Get("POPUP1_16"), null, PopupColorType.Blue);
			}
			else if(recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME)
			{
				PopupManager.ViewPopup1( Localization.Get("POPUP1_17"), null, PopupColorType.Blue);
			}
			else
			{
				PopupManager.ViewPopup1( Localization.Get("POPUP1_19"), null, PopupColorType.Blue);
			}
		}
	}

	void ProcessJoinUserNotify(string message) // PVP 친구대전 대화방 입장 사용자 전체 통보
	{
		// Builds a list entry for the joining user as a human player who is not the local player.
		SC_JoinUserNotiAll recvPacket = JsonMapper.ToPacketObject<SC_JoinUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			PVPUserInfoUI_Item pui = new PVPUserInfoUI_Item();
			pui.slotNum = recvPacket.m_SlotNum;
			pui.userCode = recvPacket.m_UserCode;
			pui.exp = recvPacket.m_Exp;
			pui.userNickname = recvPacket.m_Nickname;
			pui.profileImageUrl = recvPacket.m_Profile;
			pui.prizeMoney = recvPacket.m_PrizeMoney;
			pui.rank_grade = recvPacket.m_RankGrade;
			pui.bot = false;
			pui.self = false;
			pui.stat = recvPacket.m_Stats;
			pui.is_master = recvPacket.m_IsMaster;
			
			// Nothing checks for duplicates, so a repeated notice for the same user adds a second
			// entry.
			CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(pui);
			
			if ( PVP_Friendly.instance != null )
			{
				PVP_Friendly.instance.SetUserInfo( pui );
				PVP_Friendly.instance.InviteEnd(pui.slotNum, true);
				if(PVP_Friendly.instance.friendlyChatObject !=null)
					PVP_Friendly.instance.friendlyChatObject.AddChatting(string.Format( Localization.Get("PVP_FRIENDLY_ENTRANCE") , pui.userNickname), eChatMsgType.SYSTEM);
			}
		}
	}

	void ProcessLeaveUserNotify(string message)		// PVP 친구대전 대화방 퇴장 사용자 전체 통보
	{
		SC_LeaveUserNotiAll recvPacket = JsonMapper.ToPacketObject<SC_LeaveUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			PVPUserInfoUI_Item userInfo = null;
			int del_index = -1;
			// Finds the leaving user by user code. The slot number from the packet is what clears
			// the UI.
			for( int i=0 ; i<CommonDataCenter.m_PVPUserInfoUI_ItemList.Count ; i++ )
			{
				userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if(userInfo != null && userInfo.userCode == recvPacket.m_UserCode )
				{
					del_index = i;
					break;
				}
			}
			if(del_index >= 0)
			{
				CommonDataCenter.m_PVPUserInfoUI_ItemList.RemoveAt(del_index);
			}
			
			if ( PVP_Friendly.instance != null )
			{
				PVP_Friendly.instance.SetLeaveUser( recvPacket.m_SlotNum );
				// userInfo still holds the matched entry here, because the loop breaks on the
				// match. With no match, the slot is cleared but no chat line is written.
				if(del_index >= 0)
					PVP_Friendly.instance.friendlyChatObject.AddChatting(string.Format( Localization.Get("PVP_FRIENDLY_LEAVE") , userInfo.userNickname), eChatMsgType.SYSTEM);
			}
		}
	}
	
	/// <summary>
	/// Marks the new master in the shared list and tells the lobby UI.
	/// </summary>
	void ProcessChangeMasterNotify(string message)	// PVP 친구대전 대화방 방장 변경 전체 통보
	{
		SC_ChangeMasterNotiAll recvPacket = JsonMapper.ToPacketObject<SC_ChangeMasterNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			PVPUserInfoUI_Item userInfo = null;
			for(int i=0 ; i<CommonDataCenter.m_PVPUserInfoUI_ItemList.Count ; i++ )
			{
				userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				// There is no break, so every entry with that slot is updated. The previous
				// master's entry keeps its flags in this list.
				if(userInfo!=null && userInfo.slotNum == recvPacket.m_NewMasterSlot)
				{
					CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_ready = false;
					CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_playing = false;
					CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_master = true;
				}
			}
			if ( PVP_Friendly.instance != null ) 
				PVP_Friendly.instance.SetMasterSetting(recvPacket.m_NewMasterSlot, recvPacket.m_NewMasterUserCode);
		}
	}
	/// <summary>
	/// Removes the kicked user, clears the slot, shows the kick popup and writes a system chat
	/// line.
	/// </summary>
	void ProcessKickUserNotify(string message) // PVP 친구대전 대화방 사용자 강퇴 통보
	{
		SC_KickUserNotiAll recvPacket = JsonMapper.ToPacketObject<SC_KickUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			PVPUserInfoUI_Item userInfo = null;
			int del_index = -1;
			// Matched by slot number, whereas the leave handler matches by user code.
			for( int i=0 ; i<CommonDataCenter.m_PVPUserInfoUI_ItemList.Count ; i++ )
			{
				userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if( userInfo!=null && userInfo.slotNum == recvPacket.m_SlotNum )
				{
					del_index = i;
					break;
				}
			}
			
			if(del_index >= 0)
				CommonDataCenter.m_PVPUserInfoUI_ItemList.RemoveAt(del_index);
			
			if ( PVP_Friendly.instance != null ){
				PVP_Friendly.instance.SetLeaveUser( recvPacket.m_SlotNum );
				PVP_Friendly.instance.SetLeaveUserPopup( recvPacket.m_SlotNum );
				if(del_index >= 0)
					PVP_Friendly.instance.friendlyChatObject.AddChatting(string.Format( Localization.Get("PVP_FRIENDLY_KICK_OUT") , userInfo.userNickname), eChatMsgType.SYSTEM);
			}
		}
	}
	
	/// <summary>
	/// Only the first entry with the slot is changed. Ready comes from the packet, and the playing
	/// and master flags are cleared.
	/// </summary>
	void ProcessReadyGameNotify(string message) // PVP 친구대전 대화방 사용자 준비 변경 통보
	{
		SC_ReadyGameNotiAll recvPacket = JsonMapper.ToPacketObject<SC_ReadyGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			PVPUserInfoUI_Item userInfo = null;
			for(int i=0 ; i<CommonDataCenter.m_PVPUserInfoUI_ItemList.Count ; i++ )
			{
				userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if(userInfo!=null && userInfo.slotNum == recvPacket.m_SlotNum )
				{
					CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_playing = false;
					CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_master = false;
                    CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_ready = recvPacket.m_IsReady;
					break;
				}
			}
			
			if ( PVP_Friendly.instance != null )
				PVP_Friendly.instance.SetReadyGame(recvPacket.m_IsReady, recvPacket.m_SlotNum);
		}
	}
	/// <summary>
	/// Four error codes each show a popup. Success and any other code show nothing.
	/// </summary>
	void ProcessChangeRoomInfo(string message)//PVP 친구대전 대화방 방 정보 변경 응답
	{
		SC_ChangeRoomInfoRes recvPacket = JsonMapper.ToPacketObject<SC_ChangeRoomInfoRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			if(recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME)
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_INFO_NOTCHANGE"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_INCORRECT_PARAM)
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_INCORRECT_PARAM"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_NOTMASTER)
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_ROOM_NOTMASTER"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_STATE_NOT_ALLOW)
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_STATE_NOT_ALLOW"), null, PopupColorType.Blue);
			}
		}
	}
	/// <summary>
	/// Passes the new theme and hole count to the lobby.
	/// </summary>
	void ProcessChangeRoomInfoNotify(string message) // PVP 친구대전 대화방 방 정보 변경 통보
	{
		SC_ChangeRoomInfoNotiAll recvPacket = JsonMapper.ToPacketObject<SC_ChangeRoomInfoNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			if ( PVP_Friendly.instance != null )
				PVP_Friendly.instance.SetThemeChange(recvPacket.m_Theme, recvPacket.m_HoleCount);
		}
	}
	
	/// <summary>
	/// On success, records the room index and switches to PVP game mode. Errors are ignored here.
	/// </summary>
	void ProcessCreateRoom(string message)		// PVP 방 생성 응답
	{
		PVPServer.SC_CreateRoomRes recvPacket
            = JsonMapper.ToPacketObject<PVPServer.SC_CreateRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		if ( recvPacket.m_ErrorCode == ePVPErrorCode.SUCCESS )
		{
			CommonDataCenter.GameMode = eGameMode.PvpModeGame;
			CommonDataCenter.m_PVPRoomIndex = recvPacket.m_SeqRoomID;
		}
	}
	
	/// <summary>
	/// Only failures are handled. Each listed error shows a popup, and codes not listed show
	/// nothing.
	/// </summary>
	void ProcessMatchEntrance(string message)	// PVP 대기열 입장 응답
	{
		PVPServer.SC_MatchEntranceRes recvPacket
            = JsonMapper.ToPacketObject<PVPServer.SC_MatchEntranceRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			if( recvPacket.m_ErrorCode != ePVPErrorCode.SUCCESS )
			{
				switch (recvPacket.m_ErrorCode)
				{
				case ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE:
					{
						// SendMessage calls OnButton_ChargeTeepeg by name on the menu's
						// GameObject, which opens the shop on the tee-peg tab when the player
						// confirms.
						PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), ()=>instance.SendMessage("OnButton_ChargeTeepeg"), null, PopupColorType.Yellow);
					}
					break;

				case ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD:
					{
						PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), ()=>instance.SendMessage("OnButton_ChargeGold"), null, PopupColorType.Yellow);
					}
					break;

				case ePVPErrorCode.ERR_DISQUALIFICATION:
					{
						PopupManager.ViewPopup1( Localization.Get("ERR_DISQUALIFICATION"), null, PopupColorType.Yellow);
					}
					break;
					
				case ePVPErrorCode.ERR_STATE_NOT_ALLOW:
					{
						// After confirmation, it closes the match popup if it exists and restarts
						// the PVP mode scene.
						Action callback = delegate() 
						{
							UIPanel panel = PanelManager.GetPanel(eGlobal_PanelType.Popup_PVPMatch.ToString());
							if (panel != null)
							{
								PVP_Popup_Match popup = panel.GetComponent<PVP_Popup_Match>();
								if (popup != null)
								{
									popup.gameObject.SetActive(false);
								}
							}

							CommonDataCenter.TransitScenePVPMode();
						};
                    	PopupManager.ViewPopup1(Localization.Get("ERR_STATE_NOT_ALLOW_RESTART"), callback, PopupColorType.Blue);
					}
					break;
					
				case ePVPErrorCode.ERR_MATCH_FAILED_START_BATTLE_ERROR:
				case ePVPErrorCode.ERR_SHUFFLE_MAP_ERROR:
				case ePVPErrorCode.ERR_MATCH_TASKAFTER_FAILED:
				case ePVPErrorCode.ERR_MATCH_MAPGROUP_INCORRECT:
				case ePVPErrorCode.ERR_START_BATTLE_FAILED:
					{
						// The key is built from the enum name. For example, ERR_SHUFFLE_MAP_ERROR
						// looks up "PVP_POPUP_ERR_SHUFFLE_MAP_ERROR".
						string localizeKey = "PVP_POPUP_" + recvPacket.m_ErrorCode;
						Action callback = delegate() 
						{
							UIPanel panel = PanelManager.GetPanel(eGlobal_PanelType.Popup_PVPMatch.ToString());
							if (panel != null)
							{
								PVP_Popup_Match popup = panel.GetComponent<PVP_Popup_Match>();
								if (popup != null)
								{
									popup.gameObject.SetActive(false);
								}
							}
						};
                    	PopupManager.ViewPopup1(Localization.Get(localizeKey), callback, PopupColorType.Blue);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only a game-creation failure is handled: it closes the match popup and reports the failure.
	/// </summary>
	void ProcessMatchCancel(string message)		// PVP 대기열 취소 통보
	{
		PVPServer.SC_MatchCancelRes recvPacket
            = JsonMapper.ToPacketObject<PVPServer.SC_MatchCancelRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket != null)
		{
			if(recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_ISSUED_GAME_FAILED)
			{
				UIPanel panel = PanelManager.GetPanel(eGlobal_PanelType.Popup_PVPMatch.ToString());
				if (panel != null)
				{
					PVP_Popup_Match popup = panel.GetComponent<PVP_Popup_Match>();
					if (popup != null)
					{
						popup.gameObject.SetActive(false);
					}
				}
				
				PopupManager.ViewPopup1( Localization.Get("POPUP1_195"), null, PopupColorType.Blue); // 게임 생성에 실패 하였습니다.
			}
		}
	}
	
	/// <summary>
	/// Only a successful matchmaking start is acted on, and the scene setup is deferred to the
	/// coroutine.
	/// </summary>
	void ProcessMatchStartNotify(string message)	// PVP 게임 시작 통보
	{
		PVPServer.SC_StartMatchNoti recvPacket
            = JsonMapper.ToPacketObject<PVPServer.SC_StartMatchNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if (recvPacket != null)
        {
            if (recvPacket.m_ErrorCode == ePVPErrorCode.SUCCESS)
            {
                StartCoroutine(_ProcessMatchStartNotify(recvPacket));
            }
		}
	}

    /// <summary>
    /// Copies the matched game from the packet into CommonDataCenter, rebuilds the player list and
    /// loads the in-game scene. It then logs the start with one tee peg used.
    /// </summary>
    IEnumerator _ProcessMatchStartNotify(PVPServer.SC_StartMatchNoti spacket)
    {
		// The 3-second pause happens before any state changes. If this object is destroyed during
		// the wait, Unity stops the coroutine and nothing below runs.
		yield return new WaitForSeconds(3.0f);

		// Asset order in the array: index 1 is gold, 0 is cash and 2 is tee pegs. Cash and tee
		// pegs are narrowed to short.
		CommonDataCenter.SetGOLD(spacket.m_Assets[1]);
		CommonDataCenter.SetCASH((short)spacket.m_Assets[0]);
		CommonDataCenter.SetTEEPEG((short)spacket.m_Assets[2]);

		CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
		CommonDataCenter.GameMode = eGameMode.PvpModeGame;

		CommonDataCenter.m_PVPModeData.Init();

		CommonDataCenter.Provider.FinishHoleCount = 0;

		CommonDataCenter.Provider.SetMapIndices(spacket.m_MapIDs);
		CommonDataCenter.Provider.SetThemeCode(spacket.m_Theme);

		CommonDataCenter.m_BattleGameType	= spacket.m_GameType;

		CommonDataCenter.m_TotalHoleCount	= spacket.m_HoleCount;
		CommonDataCenter.m_ConnectedRoomIndex	= spacket.m_SeqRoomID;
		CommonDataCenter.m_ConnectedGameIndex	= spacket.m_SeqGameID;
		CommonDataCenter.m_PVPModeData.roomIndex = spacket.m_SeqRoomID;
		CommonDataCenter.m_PVPModeData.gameIndex = spacket.m_SeqGameID;
		CommonDataCenter.m_ConnectedServerIP = PVPConnector.Instance.m_ServerID;

		CommonDataCenter.m_PVPLimitTime = spacket.m_GameTime;
		CommonDataCenter.m_PVPModeData.m_LimitTimeMins = spacket.m_GameTime;
		// The time limit is in minutes. For example, 10 sets the deadline to ten minutes after the
		// moment this line runs.
		CommonDataCenter.m_PVPLimitDateTime = DateTime.Now.AddMinutes(spacket.m_GameTime);
		
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
		CommonDataCenter.m_PVPBotDataCachingList.Clear();

		CommonDataCenter.m_progressGameInfo.shot_init.Reset();
		// Uses the first map ID, so m_MapIDs must hold at least one entry.
		CommonDataCenter.m_progressHoleScore.Reset(spacket.m_MapIDs[0]);
			
		int pidx;
		RoomUserInfo roomUserInfo;
		for (pidx = 0; pidx < spacket.m_Players.Count; ++ pidx)
		{
			roomUserInfo = spacket.m_Players[pidx];

			PVPUserInfoUI_Item pui = new PVPUserInfoUI_Item();
			pui.slotNum			= roomUserInfo.slotnum;
			pui.userCode		= roomUserInfo.ucode;
			pui.exp				= roomUserInfo.exp;
			pui.userNickname	= roomUserInfo.nick;
			pui.profileImageUrl = roomUserInfo.profile;
			pui.prizeMoney		= roomUserInfo.prizemoney;
			pui.rank_grade		= roomUserInfo.prizegrade;
			// One zero per hole. For example, a HoleCount of 9 gives nine zeros for score and nine
			// for shot count.
			pui.score		    = Enumerable.Repeat(0, spacket.m_HoleCount).ToList<int>();
			pui.count		    = Enumerable.Repeat(0, spacket.m_HoleCount).ToList<int>();
			pui.self			= roomUserInfo.self;
			pui.bot				= roomUserInfo.bot;
			pui.character_info	= roomUserInfo.equips;
			pui.club_item_indics = roomUserInfo.clubs;
			pui.ball_item_indics = roomUserInfo.balls;

			pui.shotResultNotifyQueue.Clear();

			// Bots arrive already finished. Their total score and shot count go into slot 0, and
			// their recorded shots become the replay queue.
			if (roomUserInfo.bot)
			{
				pui.game_clear	= true;
				pui.is_give_up  = false;			// bot은 give up하지 않음
				pui.playHoleCount = spacket.m_HoleCount;	// bot은 이미 게임을 완료한 상태
				
				pui.score[0] = roomUserInfo.sumscore;
				pui.count[0] = roomUserInfo.sumshotcount;
				pui.shotResultNotifyQueue = roomUserInfo.shots;
			}
			else if(roomUserInfo.self)
			{
				CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = roomUserInfo.usableSkillCount;
			}
			
			CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(pui);
		}

		CommonDataCenter.game_environment = spacket.m_Wind;
		CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = spacket.m_Wind.wind_dir;
		CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = spacket.m_Wind.wind_speed;
		CommonDataCenter.m_PlayerOrder = spacket.m_PlayerOrder;
		
		SoundManager.StopBGMStageMain();
		// The scene load is requested before the log is built, and the log reads the asset totals
		// set above.
		SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
		
		// StartGame 로그
		BelmeLia.LOG_GAME_GAMESTART logbody = new BelmeLia.LOG_GAME_GAMESTART();
		logbody.PlayKey = spacket.m_SeqGameID;
		logbody.PlayMode = ((int)spacket.m_PlayMode).ToString();
		logbody.Stage = 0;
		logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
		logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
		logbody.TopClear = CommonDataCenter.m_slog_TopClear;
		logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
		logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
		logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
		logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
		logbody.AutoPlay = "N";				
		logbody.UseTee = 1;					//차감 1
		logbody.UseGold = 0;
		logbody.UseCash = 0;
		logbody.MyTee = CommonDataCenter.GetTEEPEG();
		logbody.MyGold = CommonDataCenter.GetGOLD();
		logbody.MyCash = CommonDataCenter.GetCASH();
		CommonDataCenter.m_slog_GetStoneLv1.Init();
		BelmeLiaManager.Instance.SendLog_GAME_GAMESTART(logbody);
		CommonDataCenter.m_slog_GameSeq = spacket.m_SeqGameID;
	}
	
	/// <summary>
	/// The room-start path. It runs at once, takes assets from a map keyed by user code and gives
	/// every player the shot list from the packet.
	/// </summary>
	void ProcessStartGameNotify(string message)		// PVP 대전 게임 시작 통보
    {
		SC_StartGameNotiAll recvPacket = JsonMapper.ToPacketObject<SC_StartGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		if (recvPacket == null)
			return;

        if (recvPacket.m_ErrorCode == ePVPErrorCode.SUCCESS) // 게임 시작
		{
			// Cached first, because the setup below reads most of its fields through this field.
			cachedSocialPacket = recvPacket;

			CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;

			CommonDataCenter.m_PVPModeData.Init();
			
			CommonDataCenter.Provider.FinishHoleCount = 0;

			CommonDataCenter.Provider.SetMapIndices(cachedSocialPacket.m_MapIDs);
			CommonDataCenter.Provider.SetThemeCode(cachedSocialPacket.m_Theme);

			CommonDataCenter.m_BattleGameType	= cachedSocialPacket.m_GameType;
			
			CommonDataCenter.m_TotalHoleCount			= cachedSocialPacket.m_HoleCount;
			CommonDataCenter.m_ConnectedRoomIndex		= cachedSocialPacket.m_SeqRoomID;
			CommonDataCenter.m_ConnectedGameIndex		= cachedSocialPacket.m_SeqGameID;
			CommonDataCenter.m_PVPModeData.roomIndex	= cachedSocialPacket.m_SeqRoomID;
			CommonDataCenter.m_PVPModeData.gameIndex	= cachedSocialPacket.m_SeqGameID;

			CommonDataCenter.m_ConnectedServerIP = PVPConnector.Instance.m_ServerID;

			CommonDataCenter.m_PVPLimitTime   = cachedSocialPacket.m_GameTime;
			CommonDataCenter.m_PVPModeData.m_LimitTimeMins = cachedSocialPacket.m_GameTime;
			CommonDataCenter.m_PVPLimitDateTime = DateTime.Now.AddMinutes(cachedSocialPacket.m_GameTime);
			
			CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
			CommonDataCenter.m_PVPBotDataCachingList.Clear();
			
			CommonDataCenter.m_progressGameInfo.shot_init.Reset();
			CommonDataCenter.m_progressHoleScore.Reset(cachedSocialPacket.m_MapIDs[0]);

			for (int i = 0; i < cachedSocialPacket.m_Players.Count; i++) 
			{

				RoomUserInfo roomUserInfo = cachedSocialPacket.m_Players[i];

				// Only the entry whose user code equals the local user code updates the assets and
				// skill count. The key is that code as a string, with index 0 cash, 1 gold and 2
				// tee pegs.
				if (PacketManager.Instance.userCode.Get() == roomUserInfo.ucode)
				{
					string resultKey = roomUserInfo.ucode.ToString();
					CommonDataCenter.SetGOLD	(recvPacket.m_Assets[resultKey][1]);
					CommonDataCenter.SetCASH	((short)recvPacket.m_Assets[resultKey][0]);
					CommonDataCenter.SetTEEPEG	((short)recvPacket.m_Assets[resultKey][2]);
					
					CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = roomUserInfo.usableSkillCount;
				}
				
				
				PVPUserInfoUI_Item pui = new PVPUserInfoUI_Item();
				pui.slotNum			= roomUserInfo.slotnum;
				pui.userCode		= roomUserInfo.ucode;
				pui.exp				= roomUserInfo.exp;
				pui.userNickname	= roomUserInfo.nick;
				pui.profileImageUrl = roomUserInfo.profile;
				pui.prizeMoney		= roomUserInfo.prizemoney;
				pui.rank_grade		= roomUserInfo.prizegrade;
				pui.score		    = Enumerable.Repeat(0, cachedSocialPacket.m_HoleCount).ToList<int>();
				pui.count		    = Enumerable.Repeat(0, cachedSocialPacket.m_HoleCount).ToList<int>();
				pui.bot	            = roomUserInfo.bot;
				pui.self			= roomUserInfo.self;
				pui.character_info  = roomUserInfo.equips;
				pui.club_item_indics= roomUserInfo.clubs;
				pui.ball_item_indics= roomUserInfo.balls;
				pui.shotResultNotifyQueue = roomUserInfo.shots;
				
				CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(pui);
			}

			CommonDataCenter.game_environment = cachedSocialPacket.m_Wind;
			CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = cachedSocialPacket.m_Wind.wind_dir;
			CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = cachedSocialPacket.m_Wind.wind_speed;

			SoundManager.StopBGMStageMain();
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");

			// StartGame 로그
			BelmeLia.LOG_GAME_GAMESTART logbody = new BelmeLia.LOG_GAME_GAMESTART();
			logbody.PlayKey		= recvPacket.m_SeqGameID;
			logbody.PlayMode	= ((int)recvPacket.m_PlayMode).ToString();
			logbody.Stage		= 0;
			logbody.Level		= CommonDataCenter.m_userInfo.GetLevel();
			logbody.Grade		= CommonDataCenter.m_userInfo.GetGrade();
			logbody.TopClear	= CommonDataCenter.m_slog_TopClear;
			logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
			logbody.RStageResult  = CommonDataCenter.m_slog_RStageResult;
			logbody.TotalPlayCnt  = CommonDataCenter.m_slog_TotalPlayCnt;
			logbody.EquipSkin	= CommonDataCenter.m_slog_EquipSkin;
			logbody.AutoPlay	= "N";				
			logbody.UseTee		= 1;					//차감 1
			logbody.UseGold		= 0;
			logbody.UseCash		= 0;
			logbody.MyTee		= CommonDataCenter.GetTEEPEG();
			logbody.MyGold		= CommonDataCenter.GetGOLD();
			logbody.MyCash		= CommonDataCenter.GetCASH();
			CommonDataCenter.m_slog_GetStoneLv1.Init();
			BelmeLiaManager.Instance.SendLog_GAME_GAMESTART(logbody);
			CommonDataCenter.m_slog_GameSeq = recvPacket.m_SeqGameID;
		}
    }
	
	/// <summary>
	/// The room master's reply to a start request. Every reply clears the connector's room-create
	/// flag, and each error gets a popup.
	/// </summary>
	void ProcessStartGame(string message)		// PVP 대전 게임 시작 응답
	{
		SC_StartGameRes recvPacket = JsonMapper.ToPacketObject<SC_StartGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		if(recvPacket!=null)
		{
			PVPConnector.Instance.m_RoomCreate = false;
			if(recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_NOTMASTER )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_NOTMASTER"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_EMPTY )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_EMPTY"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_ALREADY_STARTGAME"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_ROOM_NOT_ALLREADYUSER )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_NOT_ALLREADYUSER"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_SHUFFLE_MAP_ERROR )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_SHUFFLE_MAP_ERROR"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_START_BATTLE_FAILED )
			{
				// A failed battle start shows the same tee-peg shortage popup as
				// ERR_GAME_NOT_ENOUGH_TEE below.
				PopupManager.ViewPopup2( Localization.Get("POPUP2_03"),()=>instance.SendMessage("OnButton_ChargeTeepeg"), null, PopupColorType.Yellow);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_FAILED_CREATING_GAME_DATA )
			{
				PopupManager.ViewPopup1( Localization.Get("PVP_POPUP_ERR_FAILED_CREATING_GAME_DATA"), null, PopupColorType.Blue);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE)
			{
				PopupManager.ViewPopup2( Localization.Get("POPUP2_03"),()=>instance.SendMessage("OnButton_ChargeTeepeg"), null, PopupColorType.Yellow);
			}
			else if (recvPacket.m_ErrorCode == ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD)
			{
				PopupManager.ViewPopup2( Localization.Get("POPUP2_03"),()=>instance.SendMessage("OnButton_ChargeGold"), null, PopupColorType.Yellow);
			}
		}
	}
	
	/// <summary>
	/// Chat server broadcast. It is decoded with fixed arguments rather than the PacketManager
	/// settings the PVP handlers use, and its fields go straight to SetNotifyText.
	/// </summary>
	void ProcessUserNotifyBroadCast(string message)
	{
		SC_UserNotifyBroadCast recvPacket = JsonMapper.ToPacketObject<SC_UserNotifyBroadCast>(message, string.Empty, false, false);
		SetNotifyText(recvPacket.notifyType, recvPacket.userName, recvPacket.itemGrade, recvPacket.itemNameKey, recvPacket.stageNameKey, recvPacket.winCount, recvPacket.contestNameKey);
	}
}
