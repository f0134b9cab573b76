/*
 * Drives the friendly PVP match screen through four states (Nothing, MatchInfo, WithChallengers,
 * WithFriends). SetMatchState stores the state and calls Initialize, which resets the shared UI
 * and runs the setup method for that state. Character models for up to four slots load through
 * resourceLoader. Update polls the loader each frame and, once loading finishes, places one
 * character per entry in CommonDataCenter.m_PVPUserInfoUI_ItemList. Room events (join, leave,
 * kick, ready, master change, invites, chat) arrive through public methods that update the slot,
 * card and button arrays by slot index. Server calls for match info and rewards fill the reward,
 * recovery and win-streak state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Shared;

public class PVP_FriendlyMatch : MonoBehaviour
{
	/// <summary>
	/// Per-slot bundle of the spawned character, the user item it shows, and a ground-shadow quad
	/// that Awake creates. pui is cleared whenever the slot is emptied or hidden.
	/// </summary>
	public class FriendlyCharacter
	{
		public Character character;
		public PVPUserInfoUI_Item pui;
		public GameObject quadShadow;

		public FriendlyCharacter() { }
	}

	/// <summary>
	/// Panel for the MatchInfo state; SetMatchState(MatchInfo) in the info response only runs while
	/// this is set.
	/// </summary>
	public PVP_FriendlyMatchInfo matchInfo;
	/// <summary>
	/// Empty-slot widgets indexed by slot number, shown for free slots and hidden for occupied
	/// ones.
	/// </summary>
	public PVP_FriendlyMatchSlot[] matchSlots;
	public UIButton[] matchButtons;
	public ChattingMessageBox[] ChattingMessages;
	/// <summary>
	/// Start-area effect objects. Index 0 shows for a non-master who is not ready, 1 for a
	/// non-master who is ready, and 2 for the master. Index 3 is turned on by
	/// OnClick_ReadyAndStart. SetReadyAndStartButton turns all of them off before it picks one.
	/// </summary>
	public GameObject[] btnEffectObjs;

	public GameObject gameInfoObj;
	public GameObject disableStartObj;
	public PVP_StartButton pvpStart;
	public UISprite sprite_StartBtn;

	public GameObject addPrizeObj;
	public UILabel label_AddPrize;
	public GameObject rewardEffectObj;
	public UIButton button_Reward;
	public UISprite sprite_Reward;
	public UILabel label_Reward;
	public UILabel label_RewardDesc;
	public GameObject recoverTrophyObj;
	public UILabel label_recoverTrophyQty;

	public UISprite sprite_selectedTheme;
	public UIButton button_Theme;
	public UILabel label_HoleCount;

	public TweenPosition matchMessageTween;
	public Material shadowMaterial;

	public int streakCount;
	public UIAutoScrollView streakScrollView;

	/// <summary>
	/// User cards indexed by slot number. Entry 0 holds the local user in the MatchInfo state.
	/// WithFriendsInitialize indexes it by matchSlots, so it needs at least that many entries.
	/// </summary>
	public List<PVP_FriendlyUserInfo> userInfoList = new List<PVP_FriendlyUserInfo>();

	/// <summary>
	/// One entry per slot, filled in Awake, so entries are non-null afterwards. The indexes match
	/// defaultPosList.
	/// </summary>
	private FriendlyCharacter[] m_characterList = new FriendlyCharacter[4];
	/// <summary>
	/// Load queues a character instance, and OnUpdate is polled from Update. The loaded prefabs are
	/// read back through the static dictionaries m_dic_character and m_dic_costume in
	/// SetCharacterData.
	/// </summary>
	private FriendlyMatch_ResourceLoader resourceLoader = new FriendlyMatch_ResourceLoader();

	/// <summary>
	/// Four slot positions built in Awake. Even slots sit at y -1.0 and odd slots at y -0.8, all
	/// divided by scaleFactor.
	/// </summary>
	private List<Vector3> defaultPosList = new List<Vector3>();
	private Quaternion defaultRotation = Quaternion.identity;

	/// <summary>
	/// Found on first use in InviteFriend. The other invite methods do nothing while it is null.
	/// </summary>
	private PVP_Popup_PVPFriendInvite invitePopup;

	[HideInInspector]
	public bool isMeAndMaster;

	/// <summary>
	/// Read by Initialize and OnDisable. Changed only by SetMatchState, and reset to Nothing in
	/// OnDisable.
	/// </summary>
	private eFriendlyMatchState matchState = eFriendlyMatchState.Nothing;
	/// <summary>
	/// Unclaimed reward quantity. SetButtonInfo shows nextRewardCount minus this as the added
	/// prize.
	/// </summary>
	private int curRewardCount = 0;
	private int nextRewardCount = 0;
	/// <summary>
	/// Trophy cost of recovering a streak. OnClick_PrizeGet compares it with cash.
	/// </summary>
	private int curRecoverCount = 0;
	/// <summary>
	/// Current hole and theme selection, compared by ThemeChangeCheck. The theme value indexes
	/// themeStrings, except -1, which is stored as is but displayed as entry 6.
	/// </summary>
	private int selectHoleNumber = 1;
	private int selectThemeIndex = 0;

	/// <summary>
	/// The local user's slot in a friend room, set by SetUserInfo. A value of -1 means none.
	/// KickProcess, SetReadyGame and SetLeaveUser compare event slots against it.
	/// </summary>
	private int mySlot = -1;
	/// <summary>
	/// True when the last match record ended a winning streak. It switches the reward button into
	/// recovery mode, and OnClick_Play asks for confirmation first.
	/// </summary>
	private bool isRecover = false;
	private bool isFreeRevoer = false;
	/// <summary>
	/// Cleared whenever a new load is queued and set once Update has handled the finished load.
	/// This keeps the placement from running every frame.
	/// </summary>
	private bool isLoadCheck = false;
	private bool isStartAndReady = false;
	/// <summary>
	/// Set by KickProcess when the local user is kicked before loading finished. Update then closes
	/// the panel instead of placing characters.
	/// </summary>
	private bool isKick = false;
	private float scaleFactor = 1.0f;

	/// <summary>
	/// Cleared and refilled by each AddChatting call.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Theme sprite names indexed by selectThemeIndex. SetThemeChangeByEnumValue maps six enum
	/// themes to 0–5 and anything else to 6, the last entry.
	/// </summary>
	private readonly string[] themeStrings = new string[] { "map_s01", "map_s03", "map_s05", "map_s04", "map_s06", "map_s07", "map_random" };
	/// <summary>
	/// Start button sprite names. SetMasterSetting and SetReadyGame use index 0 for not ready and
	/// index 2 for ready.
	/// </summary>
	private readonly string[] btnStrings = new string[] { "bt_20", "bt_21", "bt_22" };

	private int currentSeasonNum = 0;

	private int winCount = 0;

	[HideInInspector]
	public int failedProductionIndex = -1;

	public static PVP_FriendlyMatch instance = null;

	/// <summary>
	/// Read by OnClick_Play to pick the hole count and the bot-data flag.
	/// </summary>
	public GameObject Box_StoreBotData1Hole;
	public UILabel Label_MapGroup1Hole;
	/// <summary>
	/// Publishes the static instance, builds slot positions and creates four hidden shadow quads.
	/// It then sets the same field defaults that OnDisable restores.
	/// </summary>
	void Awake()
    {
        instance = this;
		scaleFactor = NSUtils.GetCharacterScaleFactor();

		// Example: with a scaleFactor of 2, slot 0 sits at (-1, -0.5, 0) and slot 1 at (-0.475,
		// -0.4, 0).
		defaultPosList.Add(new Vector3(-2.0f, -1.0f, 0.0f) / scaleFactor);
		defaultPosList.Add(new Vector3(-0.95f, -0.8f, 0.0f) / scaleFactor);
		defaultPosList.Add(new Vector3(0.1f, -1.0f, 0.0f) / scaleFactor);
		defaultPosList.Add(new Vector3(1.15f, -0.8f, 0.0f) / scaleFactor);

		sprite_selectedTheme.spriteName = themeStrings[selectThemeIndex];
		label_HoleCount.text = string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), selectHoleNumber);

		for (int i = 0; i < 4; i++)
		{
			m_characterList[i] = new FriendlyCharacter();
			// The quad is tilted 85° about X so it lies almost flat under the character, and is
			// scaled 1.5/scaleFactor to match the character scale.
			m_characterList[i].quadShadow = GameObject.CreatePrimitive(PrimitiveType.Quad);
			m_characterList[i].quadShadow.transform.localEulerAngles = new Vector3(85.0f, 0, 0);
			m_characterList[i].quadShadow.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f) / scaleFactor;
			m_characterList[i].quadShadow.SetActive(false);
			
			// The material is assigned only when the primitive has a renderer.
			if (m_characterList[i].quadShadow.renderer != null)
			{
				m_characterList[i].quadShadow.renderer.sharedMaterial = shadowMaterial;
			}
		}

		isRecover = false;
		isFreeRevoer = false;
		isLoadCheck = false;
		isStartAndReady = false;
		isMeAndMaster = false;

		curRewardCount = 0;
		nextRewardCount = 0;
		curRecoverCount = 0;
		selectThemeIndex = 0;
		selectHoleNumber = 1;

		mySlot = -1;
	}
	
	void Start()
	{
		isRecover = false;
	}
	
	/// <summary>
	/// In challenger or friend rooms the spawned characters are destroyed. Other states only hide
	/// them, so SetCharacterData can reactivate the same instance.
	/// </summary>
	void OnDisable()
	{
		if (matchState == eFriendlyMatchState.WithChallengers || matchState == eFriendlyMatchState.WithFriends)
		{
			CharacterDeActive(true);
		}
		else
		{
			CharacterDeActive(false);
		}

		// Resets everything, including matchState, to Nothing. A later SetMatchState with any
		// other state therefore always runs Initialize.
		isRecover = false;
		isFreeRevoer = false;
		isLoadCheck = false;
		isStartAndReady = false;
		isMeAndMaster = false;

		curRewardCount = 0;
		nextRewardCount = 0;
		curRecoverCount = 0;
		selectThemeIndex = 0;
		selectHoleNumber = 1;

		mySlot = -1;
		matchState = eFriendlyMatchState.Nothing;
	}

	void OnDestroy()
	{
		resourceLoader.ReleaseObjects();
		instance = null;
	}

	/// <summary>
	/// Each frame advances the loader. The first time OnUpdate reports true after a new load was
	/// queued, it either closes the panel for a pending kick or places every listed user's
	/// character.
	/// </summary>
	void Update()
	{
		if (resourceLoader == null)
		{
			return;
		}

		bool isComplete = resourceLoader.OnUpdate();
		if (isComplete == true && isLoadCheck == false)
		{
			isLoadCheck = true;
			if (isKick == true)
			{
				isKick = false;
				PanelManager.ShowPanel("PVP_FriendlyMatch", false);
				return;
			}

			// An empty list means no room is joined. The local character is placed in slot 0 from
			// the current character instance.
			if (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 0)
			{
				PVPUserInfoUI_Item pui = new PVPUserInfoUI_Item();
				pui.slotNum = 0;
				pui.self = true;
				pui.character_info = CommonDataCenter.m_currentCharacterInstance;
				SetCharacterData(pui);
			}
			else
			{
				for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
				{
					SetCharacterData(CommonDataCenter.m_PVPUserInfoUI_ItemList[i]);
				}
			}

			// In the challenger state the countdown starts only after the characters are placed.
			if (matchState == eFriendlyMatchState.WithChallengers)
			{
				StartCoroutine("_ProcessChallengersStart");
			}
		}
	}
	
	/// <summary>
	/// Hides shadows, drops user items and hides characters. With isDelete the character objects
	/// are destroyed and nulled, so the next SetCharacterData instantiates them again.
	/// </summary>
	public void CharacterDeActive(bool isDelete = false)
	{
		for (int i = 0; i < m_characterList.Length; i++)
		{
			if (m_characterList[i] != null)
			{
				if (m_characterList[i].quadShadow != null)
				{
					m_characterList[i].quadShadow.SetActive(false);
				}

				if (m_characterList[i].pui != null)
				{
					m_characterList[i].pui = null;
				}

				if (m_characterList[i].character != null)
				{
					m_characterList[i].character.gameObject.SetActive(false);

					if (isDelete == true)
					{
						DestroyImmediate(m_characterList[i].character.gameObject);
						m_characterList[i].character = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the info panel with the local user as master in slot 0 and queues the local character
	/// load. It hides room UI, then requests match info unless the device is offline. Clearing
	/// isLoadCheck lets Update place the character when the load completes.
	/// </summary>
	public void MatchInfoInitialize()
	{
		isLoadCheck = false;
		matchInfo.gameObject.SetActive(true);
		userInfoList[0].gameObject.SetActive(true);

		userInfoList[0].Init(matchState, 0, true, CommonDataCenter.m_userInfo.gameNick, NMSession.GetInstance().GetCountryCode(),
			CommonDataCenter.m_userInfo.GetLevel(), CommonDataCenter.m_userInfo.golfTournament.prizeMoney, 0, RoomStatusTextType.MASTER);

		resourceLoader.Load(CommonDataCenter.m_currentCharacterInstance);

		for (int i = 0; i < matchSlots.Length; i++)
		{
			matchSlots[i].gameObject.SetActive(false);
		}

		gameInfoObj.SetActive(false);
		sprite_StartBtn.gameObject.SetActive(false);
		disableStartObj.gameObject.SetActive(false);

		// Offline: a popup is shown and no request is sent, so reward and streak values keep their
		// previous contents.
		if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
			return;
		}

		SendFriendlyMathInfo();
	}

	/// <summary>
	/// Challenger room: the info panel and empty slots are hidden, and the game info is shown with
	/// the start button replaced by its disabled object.
	/// </summary>
	public void WithChallengersInitialize()
	{
		matchInfo.gameObject.SetActive(false);

		for (int i = 0; i < matchSlots.Length; i++)
		{
			matchSlots[i].gameObject.SetActive(false);
		}

		gameInfoObj.SetActive(true);
		sprite_StartBtn.gameObject.SetActive(false);
		disableStartObj.gameObject.SetActive(true);
		btnEffectObjs[2].gameObject.SetActive(false);
	}

	/// <summary>
	/// Friend room: every slot first shows an empty, non-master invite widget and hides its card.
	/// Slots taken by list entries then hide the widget again. Example: entries in slots 0 and 2
	/// leave slots 1 and 3 open for invites.
	/// </summary>
	public void WithFriendsInitialize()
	{
		matchInfo.gameObject.SetActive(false);

		for (int i = 0; i < matchSlots.Length; i++)
		{
			matchSlots[i].gameObject.SetActive(true);
			matchSlots[i].SetData(i, false);
			userInfoList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			int slot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
			matchSlots[slot].gameObject.SetActive(false);
		}

		gameInfoObj.SetActive(true);
		sprite_StartBtn.gameObject.SetActive(true);
		disableStartObj.gameObject.SetActive(false);
		btnEffectObjs[2].gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the match message tween from its start, waits five seconds, then opens the match count
	/// popup at 3.
	/// </summary>
	private IEnumerator _ProcessChallengersStart()
	{
		if (matchMessageTween != null)
		{
			matchMessageTween.gameObject.SetActive(true);
			matchMessageTween.PlayForward();
			matchMessageTween.enabled = true;
			matchMessageTween.ResetToBeginning();
		}

		yield return new WaitForSeconds(5.0f);

		UIPanel panel = PanelManager.GetPanel("Popup_MatchCount");
		if (panel != null)
		{
			PVP_Popup_MatchCount matchCount = panel.GetComponent<PVP_Popup_MatchCount>();
			if(matchCount)
			{
				matchCount.gameObject.SetActive(true);
				matchCount.SetCount(3);
			}
		}
	}

	/// <summary>
	/// Handles one user joining. It fills that slot's card, hides the empty widget and queues the
	/// user's character load. Clearing isLoadCheck makes Update place every listed character again
	/// once loading ends. The local user is recognised by comparing nicknames.
	/// </summary>
	public void SetUserInfo(PVPUserInfoUI_Item pui)
	{
		int slot = pui.slotNum;

		isLoadCheck = false;
		userInfoList[slot].gameObject.SetActive(true);

		matchSlots[slot].gameObject.SetActive(false);
		bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(pui.userNickname);

		userInfoList[slot].Init(
			matchState, slot, isMe, pui.userNickname, pui.countryCode, 
			UserInfo.GetLevelByExp(pui.exp), pui.prizeMoney, 0, pui.GetStatusTextType());

		// Only the local user's own entry updates isMeAndMaster and mySlot. When another user
		// joins, the previous value is kept and the master or non-master controls are applied
		// again.
		if (matchState == eFriendlyMatchState.WithFriends)
		{
			if (isMe == true)
			{
				if (pui.is_master == true)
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
				SoundManager.PlayEffectSound(eEffectSound.PVP_READY_ENTER);
			}

			if (isMeAndMaster == true)
			{
				SetMasterSetting();
			}
			else
			{
				button_Theme.SetState(UIButtonColor.State.Disabled, true);
				button_Theme.enabled = false;
				SetReadyAndStartButton(false);
			}
		}
		else 
		{
			button_Theme.SetState(UIButtonColor.State.Disabled, true);
			button_Theme.enabled = false;
		}

		resourceLoader.Load(pui.character_info);
	}

	/// <summary>
	/// Hides all cards, shadows and characters without destroying them, and locks the top menu only
	/// in the challenger state. It then runs the setup for the current state; Nothing clears the
	/// shared user list.
	/// </summary>
	public void Initialize()
	{
		for (int i = 0; i < userInfoList.Count; i++)
		{
			userInfoList[i].gameObject.SetActive(false);
		}

		CharacterDeActive(false);

		if (matchMessageTween != null)
		{
			matchMessageTween.gameObject.SetActive(false);
		}
		if (matchState == eFriendlyMatchState.WithChallengers)
		{
			PVP_MainGlobal.instance.topMenu.LockButton(true);
		}
		else
		{
			PVP_MainGlobal.instance.topMenu.LockButton(false);
		}

		switch (matchState)
		{
			case eFriendlyMatchState.MatchInfo: MatchInfoInitialize(); break;
			case eFriendlyMatchState.WithChallengers: WithChallengersInitialize(); break;
			case eFriendlyMatchState.WithFriends: WithFriendsInitialize(); break; 
			case eFriendlyMatchState.Nothing: CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear(); break;
		}
	}

	/// <summary>
	/// Re-places an existing character at its slot without user data. It returns without effect
	/// when nothing was spawned there. Even slots use scale 1/scaleFactor and odd slots
	/// 0.8/scaleFactor; for example, with a scaleFactor of 1, slot 1 ends at 0.8.
	/// </summary>
	public void SetCharacterData(int slot)
	{
		if (m_characterList[slot] == null)
		{
			return;
		}

		m_characterList[slot].pui = null;

		Character character = m_characterList[slot].character;
		if (character == null)
		{
			return;
		}

		character.gameObject.SetActive(true);
		character.transform.localPosition = defaultPosList[slot];
		character.transform.eulerAngles = new Vector3(0, -180.0f, 0);
		
		character.MainChar.SetOffsetPosition(character.transform.localPosition);
		character.MainChar.SetScaleVector(CustomizingState.Root,
			(slot % 2 == 0) ? Vector3.one / scaleFactor : (new Vector3(0.8f, 0.8f, 0.8f) / scaleFactor));

		character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1, false);

		m_characterList[slot].quadShadow.transform.localPosition = defaultPosList[slot];
		m_characterList[slot].quadShadow.SetActive(true);
	}

	/// <summary>
	/// Spawns or reactivates the character for a user item and places it at its slot. A new
	/// character needs its index already loaded in m_dic_character; otherwise the method returns
	/// with pui assigned but no character shown.
	/// </summary>
	public void SetCharacterData(PVPUserInfoUI_Item pui)
	{
		if (m_characterList[pui.slotNum] == null)
		{
			return;
		}

		m_characterList[pui.slotNum].pui = pui;
		Character character = m_characterList[pui.slotNum].character;
		if (character == null)
		{
			CharacterInstance info = pui.character_info;
			if (!FriendlyMatch_ResourceLoader.m_dic_character.ContainsKey(info.character.index))
			{
				return;
			}

			CharacterLoadingRequest loadChar = FriendlyMatch_ResourceLoader.m_dic_character[info.character.index];
			if (loadChar.character == null)
			{
				return;
			}
			
			GameObject characterObject = (GameObject)Instantiate(loadChar.character.gameObject);
			character = characterObject.GetComponent<Character>();

			// The first direct child with a SkinnedMeshRenderer becomes the character's mesh.
			// Shadow casting and receiving are turned off on it, and the ground shadow comes from
			// the slot's quad instead.
			SkinnedMeshRenderer skinnedMeshRenderer = null;
			for (int i = 0; i < characterObject.transform.childCount; i++)
			{
				Transform child = characterObject.transform.GetChild(i);
				SkinnedMeshRenderer meshRenderer = child.GetComponent<SkinnedMeshRenderer>();
				if (meshRenderer != null)
				{
					skinnedMeshRenderer = meshRenderer;
					break;
				}
			}

			skinnedMeshRenderer.castShadows = false;
			skinnedMeshRenderer.receiveShadows = false;
			character.SetMeshRenderer(skinnedMeshRenderer);
			character.SetMainChar();

			// Part indexes go into a 15-slot array keyed by eCharacterPartsPosition, with unset
			// positions left at 0. Only indexes present in m_dic_costume are put on; the rest are
			// skipped.
			int[] parts = new int[15];
			parts[(int)eCharacterPartsPosition.OUTER] = info.cloth_up.index;
			parts[(int)eCharacterPartsPosition.PANTS] = info.cloth_down.index;
			parts[(int)eCharacterPartsPosition.HAND] = info.hand.index;
			parts[(int)eCharacterPartsPosition.FOOT] = info.foot.index;
			parts[(int)eCharacterPartsPosition.FACE] = info.face.index;
			parts[(int)eCharacterPartsPosition.HEAD] = info.head.index;
			parts[(int)eCharacterPartsPosition.SKIN] = info.skin.index;
			parts[(int)eCharacterPartsPosition.BODY] = info.body.index;

			for (int i = 0; i < 15; i++)
			{
				if (FriendlyMatch_ResourceLoader.m_dic_costume.ContainsKey(parts[i]))
				{
					CostumeLoadingRequest costume = FriendlyMatch_ResourceLoader.m_dic_costume[parts[i]];
					character.PutOnCostume(parts[i], costume);
				}
			}

			// A skin or body index of 0 is treated as none, and the defaults are kept.
			if (parts[(int)eCharacterPartsPosition.SKIN] != 0)
			{
				character.SetSkinColor(TypeCast.Cast(Global_BeautyItemTable.GetSkinColor(parts[(int)eCharacterPartsPosition.SKIN])));
				character.SetFactor(Global_BeautyItemTable.GetSkinFactor(parts[(int)eCharacterPartsPosition.SKIN]));
			}
			if (parts[(int)eCharacterPartsPosition.BODY] != 0)
			{
				character.SetBody(info.character.index, parts[(int)eCharacterPartsPosition.BODY]);
			}

			character.m_bNeedUpdateBody = true;

			m_characterList[pui.slotNum].character = character;
			character.gameObject.SetActive(true);
		}
		else
		{
			character.gameObject.SetActive(true);
		}

		// LookAt replaces the rotation set on the line before, turning the character toward a
		// point far down negative Z.
		character.SetTransparency(1.0f);
		character.transform.localPosition = defaultPosList[pui.slotNum];
		character.transform.eulerAngles = new Vector3(0, -180, 0);
		character.transform.LookAt(new Vector3(0, 0, -1000));

		character.MainChar.SetOffsetPosition(character.transform.localPosition);
		character.MainChar.SetScaleVector(CustomizingState.Root,
			(pui.slotNum % 2 == 0) ? Vector3.one / scaleFactor : (new Vector3(0.8f, 0.8f, 0.8f) / scaleFactor));

		m_characterList[pui.slotNum].quadShadow.transform.localPosition = defaultPosList[pui.slotNum];
		m_characterList[pui.slotNum].quadShadow.SetActive(true);

		character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1, false);

		if (character.face != null)
		{
			character.face.mkFace(FaceMaker.Face.NORMAL);
		}
	}

	/// <summary>
	/// Returns true when either the theme or the hole count differs from the current selection.
	/// Example: current (0, 1) checked against (0, 3) returns true; against (0, 1) it returns
	/// false.
	/// </summary>
	public bool ThemeChangeCheck(int themeIndex, int holeNumber)
	{
		if (selectThemeIndex == themeIndex &&
			selectHoleNumber == holeNumber)
		{
			return false;
		}
		return true;
	}

	public void SetThemeChangeByEnumValue(Shared.eFieldTheme theme, int holeCount)
	{
		int setIndex = 6;

		switch (theme)
		{
			case Shared.eFieldTheme.ROMANTIC_ISLAND: setIndex = 0; break;
			case Shared.eFieldTheme.BURNING_DESERT: setIndex = 1; break;
			case Shared.eFieldTheme.SNOW_VILLAGE: setIndex = 2; break;
			case Shared.eFieldTheme.SWEET_TOWN: setIndex = 3; break;
			case Shared.eFieldTheme.CHILLY_CEMETERY: setIndex = 4; break;
			case Shared.eFieldTheme.FUNNY_FACTORY: setIndex = 5; break;
			default: setIndex = 6; break;
		}

		SetThemeChange(setIndex, holeCount);
	}

	/// <summary>
	/// Stores the raw index, so -1 stays in selectThemeIndex for ThemeChangeCheck, while the
	/// display uses entry 6. Entry 6 gets a 96×86 sprite, and every other theme gets 130×93.
	/// </summary>
	public void SetThemeChange(int index, int holeCount)
	{
		selectThemeIndex = index;
		selectHoleNumber = holeCount;

		if (index == -1)
		{
			index = 6;
		}

		sprite_selectedTheme.spriteName = themeStrings[index];

		if(index == 6)
		{
			sprite_selectedTheme.width = 96;
			sprite_selectedTheme.height = 86;
		}
		else
		{
			sprite_selectedTheme.width = 130;
			sprite_selectedTheme.height = 93;
		}

		label_HoleCount.text = string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), selectHoleNumber);
	}

	/// <summary>
	/// Cases: for another slot, isKick is cleared and the method returns false. For the local slot
	/// before loading finished, isKick is set and it returns false, so Update closes the panel
	/// later. For the local slot after loading, it returns true with isKick cleared.
	/// </summary>
	public bool KickProcess(int slot)
	{
		if (mySlot == slot && isLoadCheck == false)
		{
			isKick = true;
		}
		else
		{
			isKick = false;
		}

		if (mySlot == slot)
		{
			return isLoadCheck;
		}
		return false;
	}

	/// <summary>
	/// Empties a slot by showing its invite widget, hiding its card and destroying its character.
	/// If the slot was the local user's, it notifies PVP_MainGlobal and shows the kicked popup;
	/// otherwise it plays the exit sound. The slot's invite state is ended without closing the
	/// invite popup.
	/// </summary>
	public void SetLeaveUser(int slot)
	{
		matchSlots[slot].gameObject.SetActive(true);
		userInfoList[slot].gameObject.SetActive(false);

		if (m_characterList[slot].quadShadow != null)
		{
			m_characterList[slot].quadShadow.SetActive(false);
		}

		if (m_characterList[slot].pui != null)
		{
			m_characterList[slot].pui = null;
		}

		if (m_characterList[slot].character != null)
		{
			DestroyImmediate(m_characterList[slot].character.gameObject);
			m_characterList[slot].character = null;
		}

		if (mySlot == slot)
		{
			if (PVP_MainGlobal.instance != null)
			{
				PVP_MainGlobal.instance.CallBack_Friendly(false);
			}
			PopupManager.ViewPopup1(string.Format(Localization.Get("PVP_FRIENDLY_KICK_OUT"), CommonDataCenter.m_userInfo.gameNick), null, PopupColorType.Blue, false);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.PVP_READY_EXIT);
		}

		InviteEnd(slot, false);
	}

	/// <summary>
	/// A masterUserCode equal to the local user code makes the local user master; the default -1
	/// leaves the flag unchanged. As master, every other user's card gets a close control, the
	/// theme button is enabled and all slots become master invite slots. The start sprite and ready
	/// buttons always reset to not ready.
	/// </summary>
	public void SetMasterSetting(int slot = -1, int masterUserCode = -1)
	{
		if (masterUserCode == PacketManager.Instance.userCode.Get())
		{
			isMeAndMaster = true;
		}

		if (isMeAndMaster == true)
		{
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if (pui == null)
				{
					continue;
				}
				bool isMe = (pui.userCode == PacketManager.Instance.userCode.Get());

				if (isMe == false)
				{
					userInfoList[pui.slotNum].SetCloseObject(true);
				}
			}

			button_Theme.SetState(UIButtonColor.State.Normal, true);
			button_Theme.enabled = true;

			for (int i = 0; i < matchSlots.Length; i++)
			{
				matchSlots[i].SetData(i, true);
			}
		}

		if (slot >= 0)
		{
			userInfoList[slot].SetMaster();
		}

		sprite_StartBtn.spriteName = btnStrings[0];
		SetReadyAndStartButton(false);
	}

	/// <summary>
	/// Shows the master effect for the master. Non-masters get the not-ready or ready effect,
	/// chosen by isReady.
	/// </summary>
	public void SetReadyAndStartButton(bool isReady)
	{
		for (int i = 0; i < btnEffectObjs.Length; i++)
		{
			btnEffectObjs[i].SetActive(false);
		}

		if (isMeAndMaster == true)
		{
			btnEffectObjs[2].gameObject.SetActive(true);
		}
		else
		{
			btnEffectObjs[2].gameObject.SetActive(false);
			if (isReady == false)
			{
				btnEffectObjs[0].gameObject.SetActive(true);
			}
			else
			{
				btnEffectObjs[1].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The local start button changes only for the local user's own slot or when the local user is
	/// master. The ready mark on the event's slot card always changes.
	/// </summary>
	public void SetReadyGame(bool isReady, int slotNumber)
	{
		if (mySlot == slotNumber || isMeAndMaster == true)
		{
			isStartAndReady = isReady;
			if (isStartAndReady == true)
			{
				sprite_StartBtn.spriteName = btnStrings[2];
			}
			else
			{
				sprite_StartBtn.spriteName = btnStrings[0];
			}
			SetReadyAndStartButton(isStartAndReady);
		}

		if (userInfoList[slotNumber] != null)
		{
			userInfoList[slotNumber].SetReady(isReady);
		}
	}

	public void SetInviteIndex(int indexNumber, int slotNumber)
	{
		if (invitePopup != null)
		{
			invitePopup.SetInviteIndex(indexNumber, slotNumber);
		}
	}

	/// <summary>
	/// A negative slot is ignored. Otherwise the slot's button stays disabled until InviteEnd
	/// re-enables it, which happens only for the master.
	/// </summary>
	public void SetInviteStart(int slotNumber, string name = "")
	{
		if (slotNumber < 0)
		{
			return;
		}

		matchButtons[slotNumber].enabled = false;
		matchSlots[slotNumber].InviteStart(slotNumber);
	}
	
	/// <summary>
	/// With isClose, the invite popup is closed only when it is open and targeting this same slot.
	/// </summary>
	public void InviteEnd(int slot, bool isClose)
	{
		matchSlots[slot].InviteEnd();
		if (isMeAndMaster == true)
		{
			matchButtons[slot].enabled = true;

			if (isClose == true && 
				(invitePopup != null && invitePopup.gameObject.activeSelf == true) && 
				invitePopup.GetInviteSlot() == slot)
			{
				invitePopup.OnClick_Close();
			}
		}
	}

	public void InviteError(int slot, string friendName, string errString)
	{
		if (invitePopup != null)
		{
			invitePopup.InviteError(slot, friendName, errString);
		}
	}

	/// <summary>
	/// Finds the invite popup on first use. It then requests the friend list for the slot before
	/// showing it, unless the device is offline.
	/// </summary>
	public void InviteFriend(int inviteSlot)
	{
		if (invitePopup == null)
		{
			UIPanel panel = PanelManager.GetPanel("Popup_FriendInvite");
			if (panel != null)
			{
				invitePopup = panel.GetComponent<PVP_Popup_PVPFriendInvite>();
			}
		}

		if (invitePopup != null)
		{
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
				return;
			}

			invitePopup.SendGetGameFriendList(inviteSlot);
			invitePopup.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Unknown chat types fall back to white.
	/// </summary>
	private Color getChatItemColorFromType(eChatMsgType chatType)
	{
		Color textColor = Color.white;
		Color chatSystemColor = new Color(0.8f, 1.0f, 0.4627451f, 1.0f);          // lime
		Color chatMyColor = new Color(1.0f, 0.9490196f, 0.0f, 1.0f);              // yellow
		Color chatOtherUserColor = Color.white;

		switch (chatType)
		{
			case eChatMsgType.SYSTEM: textColor = chatSystemColor; break;
			case eChatMsgType.SELF: textColor = chatMyColor; break;
			case eChatMsgType.OTHER_USER: textColor = chatOtherUserColor; break;
		}
		return textColor;
	}

	/// <summary>
	/// Slots outside 0–4 are ignored. The message is prefixed with the colour hex from
	/// NSUtils.ColorToHex in brackets, the NGUI colour markup; a SELF message, for example, is
	/// tinted yellow.
	/// </summary>
	public void AddChatting(int slot, string message, eChatMsgType chatType)
	{
		if (slot < 0 || slot > 4)
		{
			return;
		}

		Color textColor = getChatItemColorFromType(chatType);
		sb.Remove(0, sb.Length);
		sb.AppendFormat("[{0}]{1}", NSUtils.ColorToHex(textColor), message);
		ChattingMessages[slot].gameObject.SetActive(true);
		ChattingMessages[slot].SetMessage(sb.ToString());
	}

	/// <summary>
	/// Stores fresh counts from the caller and always redraws the button in reward mode.
	/// </summary>
	public void SetRecover(int rewardQty, int trophyQty, bool freeRecover, int nextRewardQty)
	{
		curRewardCount = rewardQty;
		curRecoverCount = trophyQty;
		isFreeRevoer = freeRecover;
		nextRewardCount = nextRewardQty;
		isRecover = false;

		SetButtonInfo(isRecover);
	}

	/// <summary>
	/// Recovery mode shows the recover label raised, with the trophy cost and a gray sprite. Reward
	/// mode shows the added prize as nextRewardCount minus curRewardCount, floored at 0: next 5
	/// with current 3 gives "x 2", and next 2 with current 3 gives "x 0". The n0 format adds group
	/// separators.
	/// </summary>
	private void SetButtonInfo(bool isRecover)
	{
		if (isRecover == true)
		{
			label_Reward.text = Localization.Get("PVP_FRIENDLY_MATCH_RECOVER");
			label_Reward.transform.localPosition = new Vector3(16, 9, 0);
			label_RewardDesc.gameObject.SetActive(false);
			recoverTrophyObj.SetActive(true);
			label_recoverTrophyQty.text = string.Format("x {0:n0}", curRecoverCount);
			addPrizeObj.SetActive(false);
			
			if (isRecover == true)
			{
				sprite_Reward.color = Color.gray;
			}
			else
			{
				sprite_Reward.color = Color.white;
			}
		}
		else
		{
			label_Reward.text = Localization.Get("PVP_FRIENDLY_MATCH_REWARD_GET");
			label_Reward.transform.localPosition = new Vector3(16, 0, 0);
			label_RewardDesc.gameObject.SetActive(true);
			recoverTrophyObj.SetActive(false);
			addPrizeObj.SetActive(false);

			addPrizeObj.SetActive(true);
			if (nextRewardCount - curRewardCount >= 0)
			{
				label_AddPrize.text = string.Format("x {0:n0}", nextRewardCount - curRewardCount);
			}
			else
			{
				label_AddPrize.text = "x 0";
			}
			
			if (isRecover == true)
			{
				sprite_Reward.color = Color.gray;
			}
			else
			{
				sprite_Reward.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Repeating the current state does nothing, so re-running a state's setup requires passing
	/// through another state or OnDisable first.
	/// </summary>
	public void SetMatchState(eFriendlyMatchState state)
	{
		if (matchState == state)
		{
			return;
		}

		matchState = state;
		Initialize();
	}

	public eFriendlyMatchState GetMatchState() { return matchState; }

	/// <summary>
	/// Sends an empty request, serialized with PacketManager's settings. The reply is handled by
	/// FriendlyMathInfoResponseFunc.
	/// </summary>
	public void SendFriendlyMathInfo()
	{
		GARVEDEX.CS_FriendlyMathInfo packet = new GARVEDEX.CS_FriendlyMathInfo();
		string json = LitJson.JsonMapper.ToPacketJson(packet, 
			PacketManager.Instance.asy, 
			PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "FRIENDLY/GetFriendlyMatchInfo.aspx", 
			json, new PacketManager.ResponseFunc(FriendlyMathInfoResponseFunc));
	}

	/// <summary>
	/// Transport errors and unparsable replies are ignored. A server error closes the panel. On
	/// success the counts are stored and the state switches to MatchInfo. If the state was not
	/// MatchInfo already, that runs MatchInfoInitialize, which sends this request again; the second
	/// reply finds the state set and only updates the display.
	/// </summary>
	IEnumerator FriendlyMathInfoResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			GARVEDEX.SC_FriendlyMatchInfo packet = 
				LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_FriendlyMatchInfo>(www.text, 
				PacketManager.Instance.asy, 
				PacketManager.Instance.compressCD);

			if (packet != null)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					winCount = packet.prevWinGame;
					currentSeasonNum = packet.seasonNum;

					curRewardCount = packet.rewardItemQty;
					curRecoverCount = packet.recoverTrophyCount;
					nextRewardCount = packet.nextRewardQty;
					isFreeRevoer = (packet.isFreeRecover == 1) ? true : false;

					if (matchInfo != null)
					{
						SetMatchState(eFriendlyMatchState.MatchInfo);

						isRecover = false;
						// Recovery applies when some record has a positive win count and the last
						// record's curWin is -1. Example: [2, 3, -1] sets it, while [-1] and [0,
						// -1] do not.
						if (packet.friendlyMatchRecord.Count > 0)
						{
							GARVEDEX.FriendlyMatchRecord findFailedRecord = 
								packet.friendlyMatchRecord.Find(t => t.curWin > 0);

							if (findFailedRecord != null)
							{
								int count = packet.friendlyMatchRecord.Count;
								if (packet.friendlyMatchRecord[count - 1].curWin == -1)
								{
									isRecover = true;
								}
							}
						}

						SetButtonInfo(isRecover);

						if (isRecover == true)
						{
							sprite_Reward.color = Color.gray;
						}
						else
						{
							sprite_Reward.color = Color.white;
						}

						CommonDataCenter.winningCount = packet.curWinGame;
						matchInfo.SetData(
							isRecover,
							packet.curWinGame,
							packet.rewardItemIndex,
							packet.rewardItemQty,
							packet.recoverTrophyCount,
							isFreeRevoer,
							packet.friendlyMatchRecord);

						UIPanel panel = PanelManager.GetPanel("Popup_WinStreak");
						if (panel != null)
						{
							PVP_Popup_WinStreak winStreak = panel.GetComponent<PVP_Popup_WinStreak>();
							if (winStreak)
							{
								bool isBestRecord = (packet.isBestRecord == 1) ? true : false;

								var info = new PVPRecordInfo();
								info.symbol = packet.rankChangeType;
								info.record = packet.curRank;
								info.gameCount = packet.bestTotalPlayGame;
								info.winCount = packet.bestWinGame;
								info.point = packet.bestRecordScore;

								// In recovery mode the streak popup receives -1 as the current win
								// count.
								winStreak.SetData(packet.prevWinGame, isRecover ? -1 : packet.curWinGame,
									isFreeRevoer,curRecoverCount, isBestRecord,info);
								winStreak.gameObject.SetActive(true);
							}
						}

						// A win notification is sent when the stored streak plus one equals
						// curWinGame and prevWinGame is a multiple of 5. Example: stored 9,
						// current 10 and previous 10 send a notification for 10; the stored value
						// then becomes 10.
						if(CommonDataCenter.winningPVP + 1 == packet.curWinGame && packet.prevWinGame % 5 == 0)
						{
							ChatConnector.Instance.SendCS_UserNotify_Item(Shared.eNotifyType.PVP_WIN, Shared.eClothesGrade.A_GRADE, string.Empty, packet.prevWinGame);
						}
						CommonDataCenter.winningPVP = packet.prevWinGame;
					}
				}
				else
				{
					PVP_MainGlobal.instance.CallBack_Friendly(false);
					PanelManager.ShowPanel("PVP_FriendlyMatch", false);
				}
			}
		}
	}

	public void SendGetFriendlyMatchReward()
	{
		GARVEDEX.CS_GetFriendlyMatchReward packet = new GARVEDEX.CS_GetFriendlyMatchReward();
		string json = LitJson.JsonMapper.ToPacketJson(packet, 
			PacketManager.Instance.asy, 
			PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "FRIENDLY/GetFriendlyMatchReward.aspx", 
			json, new PacketManager.ResponseFunc(GetFriendlyMatchRewardResponseFunc));
	}

	/// <summary>
	/// On success the pending reward is zeroed, and the label shows the server's next reward
	/// quantity directly. A popup reports the amount, and the info panel is re-initialised.
	/// </summary>
	IEnumerator GetFriendlyMatchRewardResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			GARVEDEX.SC_GetFriendlyMatchReward packet = 
				LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetFriendlyMatchReward>(www.text, 
				PacketManager.Instance.asy, 
				PacketManager.Instance.compressCD);

			if (packet != null && packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				curRewardCount = 0;
				label_AddPrize.text = string.Format("x {0:n0}", packet.nextRewardQty);
				PopupManager.ViewPopup1(string.Format(Localization.Get("PVP_FRIENDLY_MATCH_GET_REWARD"), packet.rewardItemQty), null, PopupColorType.Blue, false);

				if (matchInfo != null)
				{
					matchInfo.InfoInitialize();
				}
			}
		}
	}

	#region BUTTON_EVENT
	public void Onclick_PrizeHelp()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PopupManager.ViewPopup1(Localization.Get("PVP_FRIENDLY_MATCH_HELP"), null, PopupColorType.Blue, false);
	}

	/// <summary>
	/// Needs a season number above 0, which only a successful info reply sets, and a network
	/// connection before it opens the ranking for that season.
	/// </summary>
	public void OnClick_Ranking()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (currentSeasonNum > 0)
		{
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
				return;
			}

			PanelManager.ShowPanel("Popup_WinningRanking", true);

			UIPanel panel = PanelManager.GetPanel("Popup_WinningRanking");
			if (panel != null)
			{
				PVP_Popup_WinningRanking ranking = panel.GetComponent<PVP_Popup_WinningRanking>();
				if (ranking != null)
				{
					ranking.gameObject.SetActive(true);
					ranking.GetRanking(currentSeasonNum);
				}
			}
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("PVP_FRIENDLY_MATCH_RANKING_NOTHING"), null, PopupColorType.Blue, false);
		}
	}

	public void OnClick_LastWeek()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Season 1 gives 0 here, so the no-ranking popup is shown.
		int previousSeasonNum = currentSeasonNum - 1;
		if (previousSeasonNum > 0)
		{
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
				return;
			}

			PanelManager.ShowPanel("Popup_WinningRanking", true);

			UIPanel panel = PanelManager.GetPanel("Popup_WinningRanking");
			if (panel != null)
			{
				PVP_Popup_WinningRanking ranking = panel.GetComponent<PVP_Popup_WinningRanking>();
				if (ranking != null)
				{
					ranking.gameObject.SetActive(true);
					ranking.GetRanking(previousSeasonNum);
				}
			}
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("PVP_FRIENDLY_MATCH_RANKING_NOTHING"), null, PopupColorType.Blue, false);
		}
	}

	/// <summary>
	/// In reward mode a positive count asks for confirmation before claiming. In recovery mode,
	/// enough cash for curRecoverCount opens the win streak popup. Otherwise the user is offered a
	/// trophy charge through the top menu.
	/// </summary>
	public void OnClick_PrizeGet()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (isRecover == false)
		{
			if (curRewardCount > 0)
			{
				if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
					return;
				}

				PopupManager.ViewPopup2(string.Format(Localization.Get("PVP_FRIENDLY_MATCH_STOP_AND_GET"), curRewardCount,curRewardCount), 
					() =>
					{
						SendGetFriendlyMatchReward();
					}, 
					null, 
					PopupColorType.Yellow);
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get("PVP_FRIENDLY_MATCH_GET_REWARD_NOTHING"), null, PopupColorType.Blue, false);
			}
		}
		else
		{
			if (CommonDataCenter.GetCASH() >= curRecoverCount)
			{
				PanelManager.ShowPanel("Popup_WinStreak",true);
			}
			else
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP2_08"),
					() =>
					{
						if (PVP_MainGlobal.instance != null && PVP_MainGlobal.instance.topMenu)
						{
							PVP_MainGlobal.instance.topMenu.gameObject.SendMessage("OnButton_ChargeTrophy");
						}
					},
					null, 
					PopupColorType.Yellow);
			}
		}
	}

	/// <summary>
	/// StartCheck returns null when play can go ahead. The two known error strings double as
	/// top-menu method names, forwarded through SendMessage on confirmation; any other error just
	/// returns.
	/// </summary>
	public void OnClick_Play()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		string errorString = pvpStart.StartCheck();
		if (errorString != null)
		{
			if (errorString == "OnButton_ChargeTeepeg")
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
					() =>
					{
						if (PVP_MainGlobal.instance.topMenu != null)
						{
							PVP_MainGlobal.instance.topMenu.SendMessage(errorString);
						}
					},
					null,
					PopupColorType.Yellow);
			}
			else if (errorString == "OnButton_ChargeGold")
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP2_05"),
					() =>
					{
						if (PVP_MainGlobal.instance.topMenu != null)
						{
							PVP_MainGlobal.instance.topMenu.SendMessage(errorString);
						}
					},
					null,
					PopupColorType.Yellow);
			}

			return;
		}

		// In recovery mode, confirming clears isRecover on the shared instance and runs this
		// method again, which then skips this branch.
		if (isRecover == true)
		{
			PopupManager.ViewPopup2(Localization.Get("PVP_FRIENDLY_MATCH_LOSE_PLAY"),
				() =>
				{
					instance.isRecover = false;
					OnClick_Play();
				},
				null,
				PopupColorType.Yellow);
			return;
		}

		if (PVPConnector.Instance.CheckAliveAndReconnect())
		{
			// A failed parse leaves 0. Bot data editing is flagged only when its box is active and
			// the hole count is positive.
			short holeCount = 0;
			short.TryParse(Label_MapGroup1Hole.text, out holeCount);
			if(Box_StoreBotData1Hole.activeSelf && holeCount > 0)
			{
				CommonDataCenter.isEditingBotData = true;
			}
			else
			{
				CommonDataCenter.isEditingBotData = false;
			}
			PVPConnector.Instance.SendMatchEntrance(1, holeCount);

			UIPanel panel = PanelManager.GetPanel("Popup_PVPMatch");
			if (panel != null)
			{
				PVP_Popup_Match matchWindow = panel.GetComponent<PVP_Popup_Match>();
				if (matchWindow != null)
				{
					matchWindow.gameObject.SetActive(true);
					matchWindow.SetData(PVPConnector.Instance.SendMatchCancel);
				}
			}
		}
		else
		{
			// Without a live connection, this method is registered to run again after the
			// reconnect succeeds.
			PVPConnector.Instance.SuccessAction = OnClick_Play;
			PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
		}
	}

	public void OnClick_ChangeTheme()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PanelManager.ShowPanel("Popup_ThemeChange", true);
	}

	/// <summary>
	/// One listed user shows the cannot-play-alone popup, and the challenger state loads the
	/// in-game scene. In a friend room the master needs every non-null entry to be master or ready:
	/// [master, ready, not ready] stops with a popup. Then tee pegs and gold are checked; the
	/// master sends start and others send ready.
	/// </summary>
	public void OnClick_ReadyAndStart()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue, false);
			return;
		}

		btnEffectObjs[3].gameObject.SetActive(true);
		if (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 1)
		{
			PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOTALONE_PLAY"), null, PopupColorType.Blue, false);
		}
		else if(matchState == eFriendlyMatchState.WithChallengers)
		{
			SoundManager.StopBGMStageMain();
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
		}
		else
		{
			bool isReady = false;
			if (isMeAndMaster == true)
			{
				for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
				{
					PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
					if (pui == null)
					{
						continue;
					}

					if (pui.is_master == true || pui.is_ready == true)
					{
						isReady = true;
					}
					else
					{
						isReady = false;
						break;
					}
				}

				if (isReady == false)
				{
					PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOT_ALLREADYUSER"), null, PopupColorType.Blue, false);
					return;
				}
			}

			if (CommonDataCenter.GetTEEPEG() >= pvpStart.GetNeedsTeePin() &&
				CommonDataCenter.GetGOLD() >= pvpStart.GetNeedsGold())
			{
				if (isMeAndMaster == true)
				{
					PVPConnector.Instance.SendStartGame();
				}
				else
				{
					PVPConnector.Instance.SendReadyGame();
				}
			}
			else
			{
				// Tee pegs are checked first, so a user short of both is offered the tee peg
				// charge.
				if (CommonDataCenter.GetTEEPEG() < pvpStart.GetNeedsTeePin())
				{
					PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
						() =>
						{
							PVP_MainGlobal.instance.topMenu.SendMessage("OnButton_ChargeTeepeg");
						},
						null,
						PopupColorType.Yellow);
				}
				else if (CommonDataCenter.GetGOLD() < pvpStart.GetNeedsGold())
				{
					PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
						() =>
						{
							PVP_MainGlobal.instance.topMenu.SendMessage("OnButton_ChargeGold");
						},
						null,
						PopupColorType.Yellow);
				}
			}
		}
	}
	#endregion
}
