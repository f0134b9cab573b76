/*
 * Runs the friendly-match room panel, which has four slots. It manages the user cards, the invite
 * and kick buttons, the ready/start button, the theme and hole display, and a right-hand area
 * whose objects are switched by index. The static instance lets friend rows, invite countdowns and
 * packet handlers call into it. OnEnable resets every slot and replays the room member list
 * through SetUserInfo. Server events then arrive through SetUserInfo, SetLeaveUser,
 * SetMasterSetting, SetReadyGame and SetThemeChange. The slotState flags drive SetSlotState, and
 * inviting runs from InviteFriend to the friend-list request, to the rows it builds, to the
 * per-slot countdown and finally to InviteEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class PVP_Friendly : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other components reach this panel only through it, so
	/// it is null before Awake and after destruction.
	/// </summary>
	public static PVP_Friendly instance = null;
	
    #region Member Variable

     
    //12-09, theme change 
    private readonly string[] themeStrings
        = new string[] { "map_s01", "map_s03", "map_s05", "map_s04", "map_s06", "map_s07", "map_random" };

    //12-09
    private readonly string[] btnStrings
        = new string[] { "bt_20", "bt_21", "bt_22" };

    //12-09
    // Theme Change Data
    public UISprite sprite_selectedTheme;
    public UISprite sprite_StartBtn;
    public UIButton btn_Theme;
    public UIButton btn_Hole;

    public UILabel text_HoleCount;
    private int selectThemeIndex;
    private int selectHoleNumber = 1;

    //11-25
    // User Data
    public GameObject[] inviteObjs;
    public GameObject[] closeObjs;
    public GameObject[] btnObjs;
    /// <summary>
    /// Empty object.
    /// </summary>
    public GameObject[] emptyObjs;
    /// <summary>
    /// The per-slot arrays are indexed by slot number 0 to 3. slotState is fixed at four entries,
    /// so OnEnable's loop over userObjs needs userObjs to have no more than four.
    /// </summary>
    public GameObject[] inviteBGObjs;

    public PVP_FriendlyUser[] userObjs;

    public PVP_FriendlyInvite[] friendlyInvites;

    //11-26
    private bool isStartAndReady;

    //11-25
    public bool isMeAndMaster;

    //12-03 MyFriendListGrid
    public UnityEngine.GameObject[] rightObjs;

    //12-03
    private List<Shared.PvpFriendStatusInfo> friendStatusList = new List<Shared.PvpFriendStatusInfo>();

    //12-03
    public UIGrid grid;
    public PVP_FriendItem pfFriendItem;
    public UIScrollView scrollView;

    private List<PVP_FriendItem> friendItemList = new List<PVP_FriendItem>();

    //12-03
    private int mySlot = -1;
    /// <summary>
    /// The slot whose friend list is being shown or invited. The friend-list response resets it to
    /// -1 after building the rows, and SetInviteIndex sets it again.
    /// </summary>
    private int currentInviteSlot = -1;
    private int currentInviteIndex = -1;

    //12-03 enable 시 초기화 (number)
    private bool[] slotState = new bool[4];

    //12-10 Language Change
    private string currentLanguage = string.Empty;

    // Friend Chatting.
    public FriendlyChat friendlyChatObject;

    #endregion

	void OnEnable()
	{
		if(Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;
		}

		// Every slot starts out as empty with no card and no kick button; the member replay below
		// fills the occupied ones in again.
		for (int i = 0; i < userObjs.Length; i++)
		{
			inviteObjs[i].SetActive(false);
			inviteBGObjs[i].SetActive(true);
			emptyObjs[i].SetActive(true);
			closeObjs[i].SetActive(false);

			userObjs[i].gameObject.SetActive(false);
            
			slotState[i] = false;
		}

		// Theme and hole controls stay disabled until SetMasterSetting enables them for the
		// master.
		btn_Theme.enabled = false;
		btn_Hole.enabled = false;

        sprite_selectedTheme.gameObject.GetComponent<UIButton>().enabled = false;

        // The member list is replayed here because the cards were all hidden above.
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item != null)
                SetUserInfo(item);
        }

        // Called with no arguments, this only re-applies the master controls if isMeAndMaster is
        // already true. It always resets the start sprite and the buttons to the not-ready state.
        SetMasterSetting();

		SetRightObjectEnable(0);
		// The theme and hole count are only loaded from the provider in PVP game mode.
		if(CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
			SetThemeChange(CommonDataCenter.Provider.GetThemeCodeIndex(), CommonDataCenter.Provider.TotalHoleCount);

		friendlyChatObject.Init ();
	}

    //11-21 Theme Change 등 처리를 위해 추가
    void Awake()
    {
		// Awake runs before the first OnEnable, so the instance is already set when the replay
		// there calls other components.
		instance = this;

        //theme change

        sprite_selectedTheme.spriteName = themeStrings[selectThemeIndex];
        text_HoleCount.text = selectHoleNumber.ToString(); 

        sprite_StartBtn.spriteName = btnStrings[1];
        isStartAndReady = false;
        isMeAndMaster = false;
        friendItemList.Clear();
    }
	
	void OnDestroy()
	{
		instance = null;
	}
	
    #region Update

    void Update()
    { 
    }

    #endregion

    //Packet
    public void SetUserInfo(Shared.PVPUserInfoUI_Item pui)
	{
		// The slot number is used directly as an array index, so it must be 0 to 3.
		int slot = pui.slotNum;

		inviteObjs[slot].SetActive(false);
		inviteBGObjs[slot].SetActive(false);
		emptyObjs[slot].SetActive(false);

		// The local user is recognized by comparing nicknames, not user codes.
		bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(pui.userNickname);

		userObjs[slot].Init(isMe, pui.userNickname, Shared.UserInfo.GetLevelByExp(pui.exp), pui.rank_grade, pui.prizeMoney, pui.stat, pui.GetStatusTextType());
		userObjs[slot].gameObject.SetActive(true);

		if(isMe)
		{
			if(pui.is_master)
			{
				isMeAndMaster = true; 
			}
			else
			{ 
				isMeAndMaster = false;
			}
			mySlot = slot;
		}
		else
		{ 
			// The join sound plays only for other users, including every other entry during
			// OnEnable's replay.
			SoundManager.PlayEffectSound(eEffectSound.PVP_READY_ENTER);
		}

        // 방 입장 시 슬롯을 누름처리
        slotState[slot] = true;

		SetSlotState();

		if(isMeAndMaster)
		{
            SetMasterSetting();
        }
        
	}

    public void SetSlotState()
    {
		// For an occupied slot all three placeholders are hidden. For an empty slot, the master
		// sees the invite button and the others see the empty placeholder.
		for(int i = 0 ; i < slotState.Length ; i++)
		{
			if(slotState[i] == true)
			{
				inviteObjs[i].SetActive(false);
                inviteBGObjs[i].SetActive(false);
				emptyObjs[i].SetActive (false);
			}
			else
			{
				//ex. Master
				if(isMeAndMaster)
				{
					inviteObjs[i].SetActive(true);
					inviteBGObjs[i].SetActive(true);
					emptyObjs[i].SetActive (false);
				}
				else // not Master
				{
					inviteObjs[i].SetActive(false);
					inviteBGObjs[i].SetActive(true);
					emptyObjs[i].SetActive (true);
				}
			}
		}
    }

    public void SetLeaveUser(int slot)
	{
		userObjs[slot].gameObject.SetActive(false);
        closeObjs[slot].gameObject.SetActive(false);
        slotState[slot] = false;

		// The slot's placeholders are refreshed here, once its card and kick button have been
		// hidden and its flag cleared.
		SetSlotState();

		// If the local user's own slot was vacated, the main panel is told the friendly room has
		// ended, with false.
		if(mySlot == slot)
		{
			PVP_MainGlobal.instance.CallBack_Friendly(false);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.PVP_READY_EXIT);
		}

        // isClose is false, so InviteEnd always stops this slot's countdown and, for the master,
        // requests the friend list for the slot again.
        InviteEnd(slot, false);
    }

	public void SetLeaveUserPopup(int kickSlot)
	{
		// Only the user who was kicked sees the popup; for any other slot this does nothing.
		if(mySlot == kickSlot)
		{
			PopupManager.ViewPopup1(string.Format(Localization.Get("PVP_FRIENDLY_KICK_OUT"), CommonDataCenter.m_userInfo.gameNick), null, PopupColorType.Blue, false);
		}
	}

    public void SetMasterSetting(int slot = -1, int masterUserCode = -1)
    {
        // A matching master code makes the local user master, but a non-matching code does not
        // clear the flag.
        if (masterUserCode == PacketManager.Instance.userCode.Get())
        {
            isMeAndMaster = true;
        }

        if (isMeAndMaster)
        {
            // The master gets a kick button on every occupied slot except their own; entries that
            // are null are skipped.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
                Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if(item != null)
				{
                    bool isMe = item.userCode == PacketManager.Instance.userCode.Get();
                    if (!isMe)
					{
                        closeObjs[item.slotNum].gameObject.SetActive(true);
					}
				}
            }

            btn_Theme.enabled = true;
            btn_Hole.enabled = true;

            sprite_selectedTheme.gameObject.GetComponent<UIButton>().enabled = true;

        }

        // A slot of 0 or more turns that user's card into the master card.
        if (slot >= 0)
        {
            userObjs[slot].SetMaster();
        }

        SetSlotState();

        sprite_StartBtn.spriteName = btnStrings[0];

        SetReadyAndStartButton(false);
    }

	//11-26
    public void SetReadyAndStartButton(bool isReady)
    {
        // Every button is hidden first. Index 2 is the master's start button, index 0 is a guest's
        // ready button and index 1 is a guest's cancel-ready button; index 3 is shown only by
        // OnClick_ReadyAndStart.
        for (int i = 0; i < btnObjs.Length; i++)
        {
            btnObjs[i].SetActive(false);
        }

        //Only Master.
        if (isMeAndMaster)
        {
            btnObjs[2].gameObject.SetActive(true);
        }
        else
        {
            if (!isReady)
            {
                btnObjs[0].gameObject.SetActive(true);
            }
            else
            {
                btnObjs[1].gameObject.SetActive(true);
            }
        }
    }

    //Packet
    public bool ThemeChangeCheck(int themeIndex, int holeNumber)
    {
        // Returns true when either value differs. For example, a stored theme and holes of (0, 1)
        // against incoming (0, 3) returns true.
        if (selectThemeIndex == themeIndex && selectHoleNumber == holeNumber)
        {
            return false;
        }

        //one data isn't equals
        return true;
    }

    //Packet
    public void SetThemeChange(int index, int holeCount)
    {
        selectThemeIndex = index;
        selectHoleNumber = holeCount;

        // The stored index stays -1, but the button displays themeStrings[6]. The sprite is set as
        // the button's normalSprite rather than as the sprite's spriteName.
        if (index == -1)
        { 
            index = 6;
        }
        sprite_selectedTheme.gameObject.GetComponent<UIButton>().normalSprite
            = themeStrings[index];

        text_HoleCount.text = selectHoleNumber.ToString();
    }

	//Packet
    public void SetReadyGame(bool isReady, int slotNumber)
    {
        // The local ready/start button changes only for the local user's own slot or when the
        // local user is master; the card for slotNumber is updated in every case.
        if (mySlot == slotNumber || isMeAndMaster)
        {
            isStartAndReady = isReady;

            if (isStartAndReady)
            {
                sprite_StartBtn.spriteName = btnStrings[2];
            }
            else
            {
                sprite_StartBtn.spriteName = btnStrings[0];
            }

            SetReadyAndStartButton(isStartAndReady);
        }
		if(userObjs[slotNumber] != null)
		{
			userObjs[slotNumber].SetReady(isReady);
		}
    }

    //12-03
    public void SendGetGameFriendList(int slot)
    {
        // The slot is stored before sending, so the response coroutine can give it to every row it
        // builds.
        currentInviteSlot = slot;
        
        GARVEDEX.CS_GetGameFriendList packet = new GARVEDEX.CS_GetGameFriendList();
        string data = LitJson.JsonMapper.ToPacketJson(packet,
            PacketManager.Instance.asy,
            PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress
            + "SOCIAL/GetGameFriendList.aspx", data, GetGameFriendListResponseFunc,
            true, false);
    }

    private IEnumerator GetGameFriendListResponseFunc(WWW www)
    {
        // The response is read only after the request has finished.
        yield return www;

        if (www.error == null)
        { 
            GARVEDEX.SC_GetGameFriendList packet
                = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetGameFriendList>(www.text,
                PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet != null)
            {

                // Only a successful response rebuilds the list; any other error code, a null
                // packet or a transport error leaves the old rows in place.
                if (packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
                {
                    //friendlist item data save.
                    grid.DeleteAllItem();

                    friendStatusList = packet.friends_status;
                    friendItemList.Clear();

                    int gridlistIndex = 0;

                    bool isAddPossible = false;
                    // A friend is listed only if its nickname differs from every room member's and
                    // its status is not US_INVITE. isAddPossible starts each friend as false, so
                    // if the member list is empty no friend is added.
                    for (int i = 0; i < friendStatusList.Count; i++)
                    {
                        //friendStatusList[i].nickName is Database Nick. 
                        //CommonDataCenter.m_PVPUserInfoNickList[j] is game PlayerName

                        for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
                        {
                            if (friendStatusList[i].nickName == CommonDataCenter.m_PVPUserInfoUI_ItemList[j].userNickname ||
                                friendStatusList[i].userStatus == USER_STATUS.US_INVITE)
                            {
                                isAddPossible = false;
                                break;
                            }
                            else
                            { 
                                isAddPossible = true;
                            }
                        }

                        if (isAddPossible)
                        {
                            isAddPossible = false;

                            PVP_FriendItem item = Instantiate(pfFriendItem) as PVP_FriendItem;

                            // Each row gets its index in friendStatusList, not its position in the
                            // grid, which skips the friends that were filtered out.
                            item.SetData(i, currentInviteSlot, friendStatusList[i].prizeGrade, friendStatusList[i].nickName, friendStatusList[i].userStatus);
                            item.transform.parent = grid.transform;
                            item.transform.localScale = Vector3.one;
                            item.name = "FriendItem_" + gridlistIndex;
                            friendItemList.Add(item);
                            gridlistIndex++;
                        }
                    }
                    grid.Reposition();

                    scrollView.ResetPosition();

                    // Both are reset once the rows exist, because each row already holds its own
                    // slot.
                    currentInviteSlot = -1;
                    currentInviteIndex = -1;
                }
            }
        }
    }

    //12-03
    public void SetInviteIndex(int indexNumber, int slotNumber)
    {
        currentInviteIndex = indexNumber;
        currentInviteSlot = slotNumber;
		
        // Every row that is not already inviting goes to US_NONE, which disables its button and
        // grays it out, so that only one invite goes out at a time.
        for (int i = 0; i < friendItemList.Count; i++)
        {
            if (friendItemList[i].user_invite_status != USER_STATUS.US_INVITE)
            {
                friendItemList[i].ChangeButtonState(USER_STATUS.US_NONE);
            }
        }
    }

	public void SetInviteStart(int slotNumber, string name = "")
	{
		// Negative slots are ignored.
		if(slotNumber < 0)
			return;
		
		// This slot's invite button stays disabled until InviteEnd enables it again for the
		// master.
		inviteObjs[slotNumber].GetComponent<UIButton>().enabled = false;
		friendlyInvites[slotNumber].InviteStart(slotNumber);
	}

	public void InviteEnd(int slot, bool isClose)
    {
        // Called when the countdown ends, when a user leaves and on an invite error. The master's
        // invite button is enabled again here.
        friendlyInvites[slot].InviteEnd();

		if(isMeAndMaster)
		{
			inviteObjs[slot].GetComponent<UIButton>().enabled = true;

			// Only a close for the same slot that SetInviteIndex recorded returns the right-hand
			// area to index 0; every other case requests the friend list again for this slot.
			if (currentInviteSlot == slot && isClose)
			{
				instance.SetRightObjectEnable(0);
			}
			else
			{
				SendGetGameFriendList(slot);
			}
		}
    }

    public void InviteError(int slot, string friendName, string errString)
    {
        // The row is matched by its displayed nickname; if several rows match, the first one gets
        // the error.
        PVP_FriendItem item = friendItemList.Find(f => (f.text_NickName.text == friendName));
        if (item != null)
        {
            item.InviteError(errString);
        }

		if(slot >= 0)
		{
		    InviteEnd(slot, false);
		}
    }

    /// <summary>
    /// Exactly one right-hand object is active afterwards; an index outside the array deactivates
    /// all of them.
    /// </summary>
    public void SetRightObjectEnable(int index)
    {
        for (int i = 0; i < rightObjs.Length; i++)
        {
            if (i == index)
            {
                rightObjs[i].SetActive(true);
            }
            else
            {
                rightObjs[i].SetActive(false);
            }
        }
    }

    #region Button Events

    private void InviteFriend(int slot)
    {
        // Only the master can open the friend list. The right-hand area switches to index 1 while
        // the request is pending.
        if (isMeAndMaster)
        {
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			
            SendGetGameFriendList(slot);

            currentInviteSlot = slot;

            SetRightObjectEnable(1);
        }
    }

    private void UserKick(int slot)
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
        // The kick request is sent for any slot; the click handlers below map buttons 1 to 4 onto
        // slots 0 to 3.
        PVPConnector.Instance.SendKickUser(slot);
    }

    public void OnClick_Close_1()
    {
        UserKick(0);
    }

    public void OnClick_Close_2()
    {
        UserKick(1);
    }

    public void OnClick_Close_3()
    {
        UserKick(2);
    }

    public void OnClick_Close_4()
    {
        UserKick(3);
    }

    public void OnClick_InviteFriend_1()
    {
        InviteFriend(0);
    }

    public void OnClick_InviteFriend_2()
    {
        InviteFriend(1);
    }

    public void OnClick_InviteFriend_3()
    {
        InviteFriend(2);
    }

    public void OnClick_InviteFriend_4()
    {
        InviteFriend(3);
    }

    public void OnClick_ChangeTheme()
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
        PanelManager.ShowPanel("Popup_ThemeChange", true);
    }

    //11-26
    public void OnClick_ReadyAndStart()
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // With no network, only a popup is shown and nothing is sent.
        if(SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
			return;
		}

        if (isMeAndMaster)
        {
            // btnObjs[3] is shown on every press by the master, before any check.
            btnObjs[3].gameObject.SetActive(true);

            // A member count of 1 means the master is alone, so the game is not started.
            if (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 1)
            {
                PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOTALONE_PLAY"), null, PopupColorType.Blue, false);
            }
            else
            {
                bool isAllReady = false;
                // Every non-null member must be the master or ready; the first one that is neither
                // sets the result to false and ends the loop. If every entry is null, the result
                // stays false.
                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                {
                    Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                    if (item != null)
                    {
                        if (item.is_master || item.is_ready)
                        {
                            isAllReady = true;
                        }
                        else
                        {
                            isAllReady = false;
                            break;
                        }
                    }
                }

                if (isAllReady)
                {
					// Starting needs GetTEEPEG() to return at least 5. Below that, a popup offers
					// to forward to the top menu's OnButton_ChargeTeepeg.
					if(CommonDataCenter.GetTEEPEG() >= 5)
					{
						PVPConnector.Instance.SendStartGame();
                    }
                    else
                    { 
                        PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () =>
                            {
                                PVP_MainGlobal.instance.topMenu.SendMessage("OnButton_ChargeTeepeg");
                            }, null, PopupColorType.Yellow);
                    }
                }
                else
                {
                    PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOT_ALLREADYUSER"), null, PopupColorType.Blue, false);
                }
            }
        }
        else
        {
			// Guests need the same GetTEEPEG() value of at least 5 before a ready request is sent.
			if(CommonDataCenter.GetTEEPEG() >= 5)
			{
				PVPConnector.Instance.SendReadyGame();
            }
            else
            { 
                PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () =>
                    {
                        PVP_MainGlobal.instance.topMenu.SendMessage("OnButton_ChargeTeepeg");
                    }, null, PopupColorType.Yellow);
            }
        }
    }

    //12-03
    public void OnClick_InviteClose()
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
        instance.SetRightObjectEnable(0);
    }

    #endregion
}
