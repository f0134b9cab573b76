// The start: does the engine's part and no more. It builds each scene as its scene file would (its root objects with
// their real components, each loader's prefabs, the panels the code looks up by name, the components it fetches from a
// widget, the rows of its lists), registers the builders of the scenes that Application.LoadLevel names, and runs the
// frame loop; the game's log goes to the console.
// Run: dotnet run --project start -- [frames]   (no frames: runs until Application.Quit)
// Setting: GAME_SERVER=host:port, the game server stand-in (stubs/GameServer), default 127.0.0.1:8580.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static partial class Program
{
	static GameObject prefabs;

	static void Main(string[] args)
	{
		Setup("http://" + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8580") + "/");
		Application.LoadLevel("Scene_Login");
		int frames = args.Length > 0 ? int.Parse(args[0]) : 0;
		if (frames <= 0) Engine.Run();
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) { Engine.Step(); Thread.Sleep(33); }
	}

	/// <summary>The settings (every server address at the given stand-in) and the scene builders.</summary>
	public static void Setup(string server)
	{
		HttpClient.DefaultProxy = new WebProxy(server);	// the code's fixed CDN hosts reach the stand-in too
		GameServerInfo.BasePath = server + "serverinfo/";	// the server info names the login, game, PVP and chat servers
		Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		Application.scenes["Scene_Login"] = Login;
		Application.scenes["Scene_Empty"] = () => { };
		Application.scenes["Scene_CreateCharacterGlobal"] = () => Root(typeof(Loader_CreateCharacterGlobal), c =>
			((Loader_CreateCharacterGlobal)c).pfMainPanel = Panel<CreateCharacterGlobal_Main>(m =>
			{
				Add(m.Caddie.Text_Desc, typeof(DSTypewriterEffect));
				foreach (var b in m.SelectOption.OptionButtons) b.transform.SetParent(Child(m.SelectOption, b.name).transform, false);	// each option button in a parent of its own, which the body menu shows or hides
				Group(m.SelectOption.RadioGroup, m.SelectOption.OptionButtons);
				foreach (var b in m.SelectOption.OptionButtons) b.GetComponent<UIButton>().onClick.Add(new EventDelegate(b, "OnBtn_CreateCharacterOption"));	// its tap picks its option
			}));
		Application.scenes["Scene_MainGlobal"] = () =>
		{
			Lobby(typeof(Loader_MainGlobal), MainLobby);
			// wired on the panels the loader made: the level box's button fills and shows the level detail, the daily bonus
			// roulette's turn ends in its reward
			var main = PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
			var box = main.levelbox.gameObject.AddComponent<UIButton>();
			box.onClick.Add(new EventDelegate(main.LevelDetail, "InitLevelDetail"));
			box.onClick.Add(new EventDelegate(main.LevelDetail, "Show"));
			var daily = PanelManager.GetPanel("Panel_DailyBonus").GetComponent<Panel_DailyBonus>();
			daily.rouletteObj.GetComponent<TweenRotation>().onFinished.Add(new EventDelegate(daily, "OnFinished_Roulette"));
		};
		Application.scenes["Scene_PVPMainGlobal"] = PVPLobby;
		Application.scenes["Scene_ReadyGame"] = () => Scene(null, (Panel<Panel_PVPReadyGame>(), "ReadyGame_Main"));	// the room's ready panel (Popup_UserCharacterInfo's name for it)
		Application.scenes["Scene_InGameGlobal"] = () => Round(typeof(Loader_InGame), typeof(GameManager), typeof(InGameUIGlobal), "CameraManager", typeof(BallManager), typeof(HoleCupEffect));
		Application.scenes["Scene_InGameGlobal_AI"] = () => Round(typeof(Loader_InGame_AI), typeof(GameManager_AI), typeof(InGameUIGlobal_AI), "CameraManager_AI", typeof(BallManager_AI), typeof(HoleCupEffect_AI));
		Application.scenes["Scene_ShopGlobal"] = () =>
		{
			Lobby(typeof(Loader_ShopGlobal), Shop);
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();	// the costume views' character camera
		};
		Application.scenes["Scene_LockerRoom"] = () =>
		{
			Lobby(typeof(Loader_LockerRoom), Locker);
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();	// the character's camera, placed as it loads
			Named((Panel<Popup_Skill>(), "SkillPopup"));	// the club popups' skill view
		};
		Application.scenes["Scene_ProfileInfo"] = () => Lobby(typeof(Loader_ProfileInfo), Profile);
		Application.scenes["Scene_GameChoice"] = Map;
	}

	/// <summary>The shop's panels and popups.</summary>
	static void Shop(Component c)
	{
		var l = (Loader_ShopGlobal)c;
		l.pfMainPanel = Panel<ShopGlobal_Main>(p => Add(p.Text_NpcDesc, typeof(DSTypewriterEffect), typeof(CheckDescriptor)));
		l.pfShopEquipPanel = Panel<Panel_ShopEquipment>(p =>
		{
			Clear(ref p.parent);	// the loader hands over the shop's main panel
			Add(p.GameObject_Club, typeof(Panel_ShopEquipment_Club));	// its club, ball and bag pages with their product rows
			Add(p.GameObject_Ball, typeof(Panel_ShopEquipment_Ball));
			Add(p.GameObject_Bag, typeof(Panel_ShopEquipment_ClubBag));
			Rows<ContentCell_Club>(p.GameObject_Club.GetComponent<Panel_ShopEquipment_Club>().WrapContent_Club);
			Rows<ContentCell_Ball>(p.GameObject_Ball.GetComponent<Panel_ShopEquipment_Ball>().WrapContent_Ball);
			Rows<ContentCell_ClubBag>(p.GameObject_Bag.GetComponent<Panel_ShopEquipment_ClubBag>().WrapContent_ClubBag);
		});
		l.pfShopCostumePanel = Panel<Panel_ShopCostume>(p =>
		{
			Clear(ref p.parent);
			foreach (GameObject tab in new[] { p.ShopCostume_RandomPick.gameObject, p.GameObject_Mix, p.ShopCostume_Package.gameObject })
				tab.SetActive(false);	// its tabs hidden until the shop opens one
		});
		l.pfPopupBuyItemInfo = Panel<Popup_BuyItemInfo>();
		l.pfPopupCostumeList = Panel<Popup_CostumeList>(p =>
		{
			Rows<Container_CostumeCard>(p.Wrap_CostumeList, r =>	// the costumes, four cards a row down the list, a card's tap opening its detail
			{
				Fill(r, 4);
				foreach (var slot in r.Slot_CostumeCard) slot.Card.Button.onClick.Add(new EventDelegate(slot, "ShowDetailCard"));
			});
			p.Wrap_CostumeList.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		});
		l.pfPopupCostumeResult = Panel<Popup_CostumeResult>();
		l.pfPopupCostumeInfo = Panel<Popup_CostumeInfo>();
		l.pfPopupCostumeClassUp = Panel<Popup_CostumeClassUp>();
		l.pfPopupMiniProfile = Panel<Popup_MiniProfile>();
		l.pfMailBox = MailBox();
		l.Prefab_Popup_BaseClubInfo = Panel<Popup_BaseClubInfo>();
		l.Prefab_Popup_ChangeClub = Panel<Popup_ChangeClub>();
		l.Prefab_Popup_ClubDiff = Panel<Popup_ClubDiff>();
		l.pfPanelEventList = EventList();
		l.pfPanel_ShopPackage = Panel<Panel_ShopNew>(p =>
		{
			p.Category = ShopPages();
			p.Button_ShopNewCategory = Prefab(typeof(UIDragScrollView), typeof(UIButton), typeof(Btn_ShopNewCategory));	// its button on itself, as the group selects it
			p.ButtonGroup_Category.buttons = new UIButton[0];	// a button a product page, added as the pages are made: none selected at the start
			p.ButtonGroup_Category.startingState = false;
		});
		l.pfPopup_CardPackResult = CardPackResult();
		l.pfPopupRewardDetail = Panel<Popup_RewardDetail>();
		l.pfPanelTotalHelp = TotalHelp();
		l.pfPopupShopNew = ShopNew();
	}

	/// <summary>The profile's panels and popups.</summary>
	static void Profile(Component c)
	{
		var l = (Loader_ProfileInfo)c;
		l.pfInfoMain = Panel<Panel_ProfileInfo>(p =>
		{
			Array.Resize(ref p.myInfo_Record.labelTexts, 3);	// its three record slots
			Rows<UIWrapContent_MyRecordItem>(p.myInfo_Record.Wrap_Record);
			p.myInfo_Record.Wrap_Record.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		});
		l.pfInfo_Popup_Stat = TotalHelp();
		l.pfInfo_Popup_Cloth = Panel<Popup_CostumeInfo>();
		l.pfInfo_Popup_Help = Popup<Popup_RecoreHelp>(p => Rows<UIWrapContent_RecoreHelpItem>(p.grid));
		l.pfPopupViewRanking = ViewRanking();
	}

	/// <summary>The locker room's panels and popups.</summary>
	static void Locker(Component c)
	{
		var l = (Loader_LockerRoom)c;
		l.pfMainPanel = Panel<Panel_MainLockerRoom>(p =>
		{
			Add(p.GameObject_MainCostume, typeof(Panel_MainCostume));
			Rows<Slot_CostumeManage>(p.GameObject_MainCostume.GetComponent<Panel_MainCostume>().WC_CostumeManage);
			p.GameObject_MainCostume.GetComponent<Panel_MainCostume>().WC_CostumeManage.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;	// four cards a row down the list
			Rows<Slot_ClubList>(p.GameObject_MainEquip.WrapContent_ClubList);
			p.GameObject_MainEquip.gameObject.SetActive(false);	// it opens on costumes
		});
		l.pfCostumeInfoPopup = Panel<Popup_CostumeInfo>();
		l.pfCostumeManagePanel = Panel<ShopCostume_Manage>();
		l.pfCostumeEnchantPanel = Panel<ShopCostume_Enchant>(p =>
		{
			Rows<Container_EnchantCostume>(p.Wrap_EnchantCostume, r => Fill(r, 4));	// the costumes to pick, four cards a row down the list
			p.Wrap_EnchantCostume.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		});
		l.pfPopupCostumeClassUp = Panel<Popup_CostumeClassUp>();
		l.pfPopupMiniProfile = Panel<Popup_MiniProfile>();
		l.pfPopupEquipItemList = Panel<Popup_EquipItemList>();
		l.pfPopupBaseClubInfo = Panel<Popup_BaseClubInfo>();
		l.pfPopupBallInfo = Panel<Popup_BallInfo>();
		l.pfPanelClubSkinChange = ClubSkinChange();
		l.pfPopupClubSkinSkillInfo = Panel<Popup_ClubSkinSkillInfo>();
		l.pfPopupClubSkinSkillUpgrade = Panel<Popup_ClubSkinSkillUpgrade>();
		l.pfPopupBuyClubSkin = Panel<Popup_BuyClubSkin>();
		l.pfPopupBaseClubUpgrade = Panel<Popup_BaseClubUpgrade>();
		l.pfPopupPassiveOptionInfo = Panel<Popup_PassiveOptionInfo>(p =>
		{
			Rows<Slot_PassiveList>(p.WrapContent_Passive);	// the club's passive options, a row each down the list
			p.WrapContent_Passive.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		});
		l.pfPanelEventList = EventList();
		l.pfPanelTotalHelp = TotalHelp();
	}

	/// <summary>A scene without a loader of its own: a plain Loader sets the cameras, then its panels are registered by the
	/// names the code looks them up with (the first one shown, the rest hidden), with the top menu if given.</summary>
	static void Scene(Action menu, params (GameObject pf, string name)[] panels)
	{
		Root(typeof(Loader), null);
		Named(panels);
		PanelManager.ShowPanel(panels[0].name, true);
		menu?.Invoke();
	}

	/// <summary>Panels of the scene file that the code looks up by these names, registered hidden.</summary>
	static void Named(params (GameObject pf, string name)[] panels)
	{
		foreach (var (pf, name) in panels)
		{
			PanelManager.CreatePanel(pf, name);
			PanelManager.ShowPanel(name, false);
		}
	}

	/// <summary>The stage map: its holes, the step panel, the licence and download popups and the panels it opens by name.</summary>
	static void Map()
	{
		Scene(TopMenu,
			(Panel<StageGlobal_Main>(p => Add(p.Hole_Item.sprite_HoleImg, typeof(UIButton), typeof(BoxCollider))), "Panel_StageGlobal_Main"),
			(Panel<Panel_SelectStep>(p =>
			{
				Add(p.Btn_Step, typeof(Btn_Step), typeof(UIButton), typeof(UIDragCamera));	// the step button template
				Add(p.Obj_ViewCamera, typeof(UIDraggableCamera));
				Add(p.Btn_StartStep.Btn_Go, typeof(UIButton));	// the step's start button
				p.Btn_StartStep.Btn_Go.GetComponent<UIButton>().onClick.Add(new EventDelegate(p, "OnBtn_GameStart"));
				p.ButtonGroup.buttons = new UIButton[0];	// a button a step, added as the steps are made: none selected at the start
				p.ButtonGroup.startingState = false;
				Group(p.Mission.ButtonGroup, p.Mission.Btns_Mission);
				p.PopUp_InputBotSeq.pfBotInfoItem = Prefab(typeof(BotInfoDescItem)).GetComponent<BotInfoDescItem>();
			}), "Panel_ClassicMode"),
			(Popup<Popup_License>(p =>
			{
				p.pf_Bling_Effect = Child(p, "Bling_Effect");	// the popup's own effects, despite their names
				p.pf_Hit_Effect = Child(p, "Hit_Effect");
				p.pf_Get_Effect = Child(p, "Get_Effect");
			}), "Popup_License"),
			(Panel<Popup_GetLicense>(), "Popup_GetLicense"),
			(Popup<Popup_ViewLicense>(), "Popup_ViewLicense"),
			(Popup<Popup_ResourceDownload>(), "Panel_ResourceDownload"),
			(Popup<Panel_ThemePopup>(), "Panel_ThemePopup"),
			(MailBox(), "Panel_MailBox"),
			(ClubSkinChange(), "Panel_ClubSkinChange"),
			(Panel<Popup_ClubSkinSkillInfo>(), "Popup_ClubSkinSkillInfo"),
			(Panel<Popup_ClubSkinSkillUpgrade>(), "Popup_ClubSkinSkillUpgrade"),
			(Panel<Panel_ChallengeMode>(), "Panel_ChallengeMode"),
			(Panel<Panel_ChallengeModeLevel>(p => Group(p.ButtonGroup, p.Slot_Levels)), "Panel_ChallengeModeLevel"),
			(Panel<Panel_ChallengeBetting>(p =>
			{
				Size(p, ref p.Slot_Betting, 3);	// three stakes, their rewards in a column 76 apart
				Size(p, ref p.Slot_Reward, 3);
				for (int i = 0; i < 3; i++) p.Slot_Reward[i].transform.localPosition = new Vector3(0f, -76f * i, 0f);
				p.popup_confirm.gameObject.SetActive(false);
			}), "Panel_ChallengeBetting"),
			(Panel<Panel_ChallengeResult>(), "Panel_ChallengeResult"),
			(ShopNew(), "Popup_ShopNew"),
			(Panel<Popup_RewardDetail>(), "Popup_RewardDetail"),
			(TotalHelp(), "Panel_TotalHelp"),
			(Popup<Panel_CashShop>(), "CashShopPopup"));
	}

	/// <summary>
	/// A round's scene (the stage round's and the AI match's): the loader with its panels and the one UI it hands to the round's
	/// GameManager, the GameManager with the pieces its code fetches, and the ball, hole cup, effect and course object managers
	/// under InGameObjects.
	/// </summary>
	static void Round(Type loader, Type gm, Type ui, string camera, Type balls, Type cup)
	{
		Root(loader, c =>
		{
			new GameObject("ResourceManager").AddComponent<ResourceManager>();	// each scene's own: it takes over from the last one
			var hud = Prefab(typeof(UIPanel), ui).GetComponent(ui);
			if (hud is InGameUIGlobal_AI ai)
			{
				Clear(ref ai.cameraController);	// the AI round's camera is dragged by its CameraDrag_AI
				ai.popupResult.SetActive(false);	// its loss popup, shown by the result
			}
			Hold(Part(hud, "Btn_Hit"), hud, "OnPress_Btn_Hit", "OnRelease_Btn_Hit");	// the hit button, held while the gauge runs
			if (hud is InGameUIGlobal)
				Add(Child(hud, "CameraDrag"), typeof(CameraDrag));	// the screen behind the HUD, tapped to change the view and dragged to aim or move the landing area
			foreach (var (path, types) in new[] {	// the components the UI's code fetches from its widgets (the AI match's UI has no skills)
				("ClubChanger.item", new[] { typeof(UIWidget) }), ("ClubChanger.selected_club", new[] { typeof(UIWidget) }),
				("ShotGauge.Sprite_NiceShotZone", new[] { typeof(UISlider) }), ("ShotGauge.Sprite_GoodShotZone", new[] { typeof(UISlider) }),
				("ShotGauge.Penalty_Bar", new[] { typeof(UISprite) }), ("SKillChanger.effectObject", new[] { typeof(MeshRenderer) }),
				("WindMeter", new[] { typeof(MeshRenderer) }), ("WindMeter.wind_arrow", new[] { typeof(MeshRenderer), typeof(TweenPosition), typeof(TweenScale) }),
				("WindMeter.Effect_Blur", new[] { typeof(TweenAlpha) }), ("WindMeter.sprite_bg", new[] { typeof(TweenRotation) }) })
				if (Part(hud, path) != null) Add(Part(hud, path), types);
			if (Part(hud, "Effect_SlowMotion") is Component slowMotion)	// the screen effect of a putt's slow motion near the cup
			{
				var effect = slowMotion.gameObject.AddComponent<InGameUI_SlowEffect>();
				Fill(effect, 2);
				Add(effect.effectObject, typeof(MeshRenderer));
			}
			var gauge = (UISlider)Part(hud, "ShotGauge.Penalty_Bar");	// the penalty bar's fill and marker
			gauge.foregroundWidget = gauge.GetComponent<UISprite>();
			gauge.thumb = Child(gauge, "thumb").AddComponent<UISprite>().transform;	// its marker, in the sprite of a bunker or rough lie
			var meter = Part(hud, "WindMeter");
			var band = Part(meter, "sprite_bg").GetComponent<TweenRotation>();	// the band turns a full turn clockwise, over and over (the meter times a turn by the wind)
			band.to = new Vector3(0f, 0f, -360f);
			band.style = UITweener.Style.Loop;
			if (meter is InGameUI_WindMiter_AI)	// the AI round's wind blur, shown as the round opens, ends with its fade (the bot's shot waits for it)
			{
				var blur = Part(meter, "Effect_Blur").GetComponent<TweenAlpha>();
				blur.eventReceiver = meter.gameObject;	// kept by Instantiate
				blur.callWhenFinished = "OnFinished_Effect";
			}
			meter.GetType().GetField("arrow_material").SetValue(meter, new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) });	// a colour a wind band
			loader.GetField(gm.Name).SetValue(c, Wake(gm, g =>
			{
				gm.GetField("InGameUI").SetValue(g, hud);	// the loader's UI, handed over as the loader wakes
				gm.GetField("PMaterial_Green").SetValue(g, Enumerable.Range(0, 4).Select(i => new PhysicMaterial(((Shared.eGreenLevel)i).ToString())).ToArray());	// a green a level
				gm.GetField("BallTrailMat")?.SetValue(g, Enumerable.Range(0, 4).Select(i => new Material((Shader)null)).ToArray());	// a replayed shot's trail a slot
				Fill(g, 8);
				Add(Part(g, "splash_EF"), typeof(EnableThisTimed));	// the turn's effect, which hides itself after its time
				Add(Part(g, "BallTrailObjPvp"), typeof(TrailRenderer));	// the trail of a replayed PVP shot
				Add(Part(g, camera), typeof(Camera), typeof(Animation));
				Part(g, camera).gameObject.tag = "MainCamera";	// the round's view (Camera.main)
				var clips = Part(g, camera).GetComponent<Animation>();	// its blank clips: the nice shots' (the first plays by default) and the podium's
				foreach (string clip in new[] { "Camera", "Camera2", "Camera3", "PVP_award" }) clips.AddClip(new AnimationClip { name = clip }, clip);
				clips.clip = clips.GetClip("Camera");
				Add(Part(g, "PuttingBallPredictor"), typeof(TrailRenderer), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer));	// the putting guide ball
				Add(Part(g, "BallTrailObj"), typeof(TrailRenderer));	// the putt's trail behind the ball
				foreach (string grid in new[] { "PuttingGrid", "PuttingGrid.lineObject", "PuttingGrid.quadsObject" }) Add(Part(g, grid), typeof(MeshFilter), typeof(MeshRenderer));
				Part(g, "PuttingGrid").gameObject.SetActive(false);	// shown on the green
				((Renderer)Part(g, "ShotPredictor.lineRenderer")).sharedMaterial = new Material((Shader)null);
				var area = Part(g, "ShotPredictor.landingArea");	// the landing area: its collider and mesh, the marker and the arrow over it
				Add(area, typeof(MeshRenderer), typeof(BoxCollider));
				Add(Child(area, "marker"), typeof(MeshRenderer), typeof(TweenScale));
				Child(area, "arrow");
				foreach (var effect in g.GetComponentsInChildren<PvpUserEffect>(true)) effect.gameObject.SetActive(false);	// shown in a PVP round
				var eventBall = Part(g, "eventObject");	// the event ball's effect with its animation, shown for that ball
				Add(Child(eventBall, "effect"), typeof(Animation));
				eventBall.gameObject.SetActive(false);
			}));
			loader.GetField("pfInGameUIGlobalPanel").SetValue(c, hud.gameObject);
			foreach (var (field, pf) in new[] {
				("pfItemAlarmPanel", Panel<Panel_ItemAlarm>()), ("pfGiftConfirmPopupPanel", Panel<Panel_GiftConfirmPopup>()),
				("pfGiftBoxPopupPanel", Popup<Panel_GiftBoxPopup>(p =>
				{
					foreach (UISprite box in p.Sprite_GiftBoxes) Add(box, typeof(BoxCollider), typeof(TweenAlpha), typeof(TweenScale), typeof(UIButtonScale));
				})), ("pfBlackPanel", Panel<Panel_Black>()),
				("pfScoreBoard3Panel", Scoreboard(3)), ("pfScoreBoard9Panel", Scoreboard(9)),
				("pfPVPScoreboardPanel", Panel<Panel_PVPScoreTotal>(p => Size(p.ResultPoint, ref p.ResultPoint.Img_TotalScore, 6))),	// six digits
				("pfStageResult", Panel<InGameUI_StageResult>(p =>
				{
					Array.Resize(ref p.labelTexts, 2);	// again, exit
					p.savePlayDataBox.pfBotInfoDescItem = Prefab(typeof(BotInfoDescItem)).GetComponent<BotInfoDescItem>();	// the bot-editing round's row a hole
					foreach (GameObject button in p.btnObj) Add(button, typeof(UIButton));
					Message(p.btnObj[0].transform, p, "OnClick_Replay");	// its Replay, the step again
					Message(p.btnObj[1].transform, p, "OnClick_OK");	// its OK, back to the map
					for (int i = 0; i < p.missionInfo.Slot_Mission.Length; i++)	// each mission slot at its place (slot 0 the required mission), its clear box, stamp and effect shown by its state
					{
						Slot_SimpleMission slot = p.missionInfo.Slot_Mission[i];
						slot.slotIndex = i;
						foreach (GameObject shown in new[] { slot.sprite_ClearBox.gameObject, slot.sprite_Clear.gameObject, slot.successEffectObj }) shown.SetActive(false);
					}
				})),
				("pfPVPResult", Panel<InGameUI_PVPResult>(p =>
				{
					foreach (var rank in p.ranks) foreach (GameObject scale in rank.scaleObjs) Add(scale, typeof(TweenScale));
					p.text_DetailRecords = Enumerable.Range(0, 6).Select(i => Child(p, "record" + i).AddComponent<UILabel>()).ToArray();	// the match's six rates
				})), ("pfPVPRewardPanel", Panel<Popup_PVPReward>()),
				("pfPVPOrderDraw", Panel<InGameUI_PVPOrderDraw>(p => Array.ForEach(p.effectRenderers, r => r.sharedMaterial = new Material((Shader)null)))),	// its effects faded once drawn
				("pfPopup_Item", Popup<InGame_Popup_Item>(p => Add(p.label_ItemName, typeof(TweenAlpha)))),
				("pfPopup_MissionInfo", Popup<InGameUI_Popup_MissionInfo>(p => Unparent(p.MissionSlot))), ("pfPopup_Loading", Panel<InGame_Popup_Loading>()),
				("pfPopup_Equip", Panel<InGame_Popup_Equip>()), ("pfPopupViewMission", ViewMission()),
				("pfPopupExitGameGlobal", Popup<InGame_Popup_ExitGame>()), ("pfPopupAdvice", Panel<InGame_Popup_Advice>()),
				("pfPopupWind", Popup<InGame_Popup_Wind>()), ("pfPopup_PVPProgress", Panel<InGame_Popup_PVPProgress>(p =>
				{
					foreach (var row in p.ranking_items) Add(row.Sprite_Bg, typeof(UIButton));
				})),
				("pfPopup_Feedback", Popup<InGame_Popup_FailFeedBack>(p => Add(p.item_grid, typeof(UICenterOnChild)))), ("pfPopup_Cheat", Panel<CheatWorld>()),
				("pfPopup_EventReward", Panel<Popup_EventReward>()) })
				loader.GetField(field)?.SetValue(c, pf);
		});
		var objects = new GameObject("InGameObjects").transform;	// the round's world objects, found by this name, awake once set up
		objects.gameObject.SetActive(false);
		foreach (var type in new[] { balls, cup, typeof(EffectGenerator), typeof(Flying_ItemManager) })
		{
			var go = new GameObject(type.Name);
			go.transform.SetParent(objects, false);
			if (type == cup) go.AddComponent<MeshRenderer>();	// the beam over the cup
			Fill(go.AddComponent(type), 8);
		}
		var items = objects.GetComponentInChildren<Flying_ItemManager>(true);
		foreach (var warp in new[] { items.Warpin_Object, items.Warpin_Stop_Object })
		{
			Add(warp, typeof(SphereCollider));	// the sphere it sizes, off: the WarpCollider child alone takes the ball in
			warp.collider.enabled = false;
			var mouth = Child(warp, "WarpCollider").AddComponent<WarpCollider>();	// the trigger that sends a ball in, 3 m round
			mouth.warp_in = warp;
			var inside = mouth.gameObject.AddComponent<SphereCollider>();
			inside.isTrigger = true;
			inside.radius = 3f;
		}
		items.Check_Point = As<Flying_CheckPoint>(items.Check_Point);	// the ring a ball passes through
		var target = (Target_Object)(items.Target_Horizon = As<Target_Object>(items.Target_Horizon, t => t.BoxColl_mine = t.gameObject.AddComponent<BoxCollider>()));	// the target a ball flies through, its ring 10 armed as the ball enters
		target.BoxColl_mine.isTrigger = true;
		target.checkCollider.AddComponent<BoxCollider>().isTrigger = true;
		target.checkCollider.AddComponent<CheckTarget>().parant = target;
		target.checkCollider.tag = "Ring_10";
		target.checkCollider.SetActive(false);
		foreach (Flying_Object trigger in new Flying_Object[] { items.PipeIn_Object, items.gold_coin, items.silver_coin, items.bronze_coin, items.Skill_box, items.Item_box,
			items.Ball_Positive, items.Ball_Negative, items.Mark_Question, items.Check_Point })
			trigger.gameObject.AddComponent<SphereCollider>().isTrigger = true;	// a pipe's mouth, a coin, a box, a ball or mark and a check point, passed through by the ball
		items.PipeIn_Object.speed = items.PipeOut_Object.speed = 0f;	// the pipes stand still
		foreach (var fan in new[] { items.fan_Object, items.fan_Two_Object, items.fan_Two_Effect_Object })
		{
			Add(fan, typeof(BoxCollider));	// the air they blow, passed through
			fan.collider.isTrigger = true;
		}
		foreach (Flying_Object solid in new[] { items.Pudding, items.ballon }) solid.gameObject.AddComponent<SphereCollider>();	// a pudding and a balloon, which the ball bounces off
		items.Pudding.Bounce_EF.SetActive(false);	// shown as the ball bounces
		var hand = (RobotHand)(items.robotHand_Object = As<RobotHand>(items.robotHand_Object, h => h.handCollider = h.gameObject.AddComponent<MeshCollider>()));	// the robot hand that catches the ball, with its machine's catch-and-drop clip
		Clear(ref hand.ball);
		hand.handCollider.sharedMesh = new Mesh { vertices = new[] { new Vector3(-2f, -1f, -3f), new Vector3(2f, 1f, 3f) } };	// 4 m wide, 2 m high, 6 m long
		var catchClip = new AnimationClip();
		catchClip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, 8f, 0f));
		hand.parent.AddComponent<Animation>().AddClip(catchClip, "Machin_01");
		foreach (var coin in new[] { items.gold_coin, items.silver_coin, items.bronze_coin }) Add(coin, typeof(MeshRenderer));	// the coins, faded by the camera
		foreach (Transform template in items.transform.Cast<Transform>().ToList())
			template.SetParent(prefabs.transform, false);	// the course objects it places are prefabs
		objects.gameObject.SetActive(true);
	}

	/// <summary>A course object's prefab holding its own script in place of the plain one.</summary>
	static T As<T>(Flying_Object plain, Action<T> set = null) where T : Flying_Object
	{
		var go = plain.gameObject;
		UnityEngine.Object.DestroyImmediate(plain);
		var own = go.AddComponent<T>();
		set?.Invoke(own);
		Fill(own, 2);
		return own;
	}

	/// <summary>The widget at a path of fields below a script ("ShotGauge.Penalty_Bar"), or null where a field is missing.</summary>
	static Component Part(Component root, string path)
	{
		object at = root;
		foreach (var name in path.Split('.')) at = at?.GetType().GetField(name)?.GetValue(at);
		return at as Component ?? (at as GameObject)?.transform;
	}

	/// <summary>The PVP lobby: Loader_PVPMainGlobal's panels and popups, with the tour list and its popups by name.</summary>
	static void PVPLobby()
	{
		Root(typeof(Loader_PVPMainGlobal), c =>
		{
			var l = (Loader_PVPMainGlobal)c;
			l.pfPvpMain = Panel<PVP_MainGlobal>(p =>
			{
				for (int i = 0; i < p.startObjects.Length; i++) p.startObjects[i].slot = i;	// the 3-hole, 9-hole and friendly starts
			});
			l.pfPvpFriendly = Panel<PVP_Friendly>(p =>
			{
				p.pfFriendItem = Prefab(typeof(PVP_FriendItem)).GetComponent<PVP_FriendItem>();
				Add(p.pfFriendItem.sprite_InviteButton, typeof(UIButton));
				Add(p.sprite_selectedTheme, typeof(UIButton));
				foreach (GameObject invite in p.inviteObjs) Add(invite, typeof(UIButton));
			});
			l.pfPopupPVPReward = Panel<Popup_PVPReward>();
			l.pfPopupViewRanking = ViewRanking();
			l.pfpopupViewResult = Panel<PVP_Popup_ViewResult>(p =>
			{
				p.pfResultItem = Prefab(typeof(PVP_ResultListItem)).GetComponent<PVP_ResultListItem>();
				Array.Resize(ref p.labelTexts, 3);	// title, remaining time, close
				Clear(ref p.pvpMain);	// the PVP lobby hands itself over as it opens the popup
				Clear(ref p.pfResultItem.pvpMain);
			});
			l.pfPopupViewMission = ViewMission();
			l.pfScoreBoard3Panel = Scoreboard(3);
			l.pfScoreBoard9Panel = Scoreboard(9);
			l.pfPVPRanking = Ranking();
			l.pfPopupMatch = Panel<PVP_Popup_Match>();
			l.pfPopupThemeChange = Panel<PVP_Popup_Theme>(p => Size(p, ref p.sprite_Themes, 5));	// a carousel of five themes
			l.pfPopupUpdateNotice = Panel<Popup_UpdateNotice>();
			});
		Named((Panel<Popup_TourGameList>(p => Rows<Slot_TourGame>(p.WrapContent_GameList)), "Popup_TourGameList"),
			(Panel<Popup_PVPTourGameInfo>(), "Popup_PVPTourGameInfo"),
			(Panel<Popup_PVPTourGameRankingInfo>(), "Popup_PVPTourGameRankingInfo"),
			(Panel<Popup_PVPTourGameRewardInfo>(), "Popup_PVPTourGameRewardInfo"),
			(Panel<Popup_PVPTourGameDetail>(), "Popup_PVPTourGameDetail"),
			(Panel<Popup_PVPTourGameHelp>(), "Popup_PVPTourGameHelp"));
	}

	/// <summary>The login scene: Loader_Login's panels, and the managers that live on through the scenes.</summary>
	static void Login()
	{
		Root(typeof(Loader_Login), c =>
		{
			var l = (Loader_Login)c;
			l.pfLoginPanel = Prefab(typeof(UIPanel), typeof(Login_Main));
			l.pfLogoPanel = Panel<StartLogo>(p => p.m_Fenreto1.m_spriteNames = new[] { "BI_0" });	// the logo's frames (scene data)
			l.pfAgreementPanel = Prefab(typeof(UIPanel), typeof(Panel_Agreement));
			l.pfUpdateNoticePanel = Prefab(typeof(UIPanel), typeof(Panel_Notice));
		});
		// the scene's own managers, started before Login_Main's first Update
		new GameObject("Social_Manager").AddComponent<Social_Manager>();
		new GameObject("ResourceManager").AddComponent<ResourceManager>();
		UnityEngine.Object.DontDestroyOnLoad(Wake(typeof(SoundManager), c =>	// kept from the first, as its Start keeps it
		{
			var m = (SoundManager)c;	// blank clips, each its own: the music and background of each theme (StageModeProcessor: 11), the lobby's, the map's, the logos'
			m.bgm = Enumerable.Range(0, 11).Select(i => Clip("bgm" + i)).ToArray();
			m.bg = Enumerable.Range(0, 11).Select(i => Clip("bg" + i)).ToArray();
			(m.bgmLobby, m.bgmStageMain, m.audio_JalmeTec, m.audio_FenretoBI) = (Clip("bgmLobby"), Clip("bgmStageMain"), Clip("audio_JalmeTec"), Clip("audio_FenretoBI"));
		}).gameObject);
		Wake(typeof(StoryScriptManager), c => ((StoryScriptManager)c).pStoryScript = Panel<Panel_StoryScript>(p =>
		{
			foreach (StoryScriptUI ui in new[] { p.CharacterSmall, p.CharacterLeft, p.CharacterRight })
				Add(ui.Text_Desc, typeof(CheckDescriptor));	// the text box's "more" mark
			foreach (var (list, handler) in new[] { (p.EditUI.WrapCotent_ShowType, "ChangeStoryType"), (p.EditUI.WrapCotent_Index, "ChangeStoryIndex") })
			{
				list.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;	// the rows run down a clipped view
				list.transform.parent.GetComponent<UIPanel>().clipping = UIPanel.Clipping.SoftClip;
				Rows<UILabel>(list, r =>	// the editor's pickers: each label row's tap hands its label to the picker's handler
				{
					var pick = new EventDelegate(p.EditUI, handler);
					pick.parameters[0] = new EventDelegate.Parameter(r, null);
					r.gameObject.AddComponent<UIButton>().onClick.Add(pick);
				});
			}
		}));
		((LabelManager)Wake(typeof(LabelManager), null)).Text_Origin.enabled = false;	// its label template, shown in each copy
		Wake(typeof(Tutorial_Manager), c => ((Tutorial_Manager)c).obTutorial = Panel<Tutorial_Processor>(p =>
		{
			foreach (UILabel label in p.obCaddy.label_text) Add(label, typeof(DSTypewriterEffect), typeof(CheckDescriptor));
			Add(p.point_drag, typeof(Tutorial_BtnDrag));
			var bar = p.step3_gauge.Penalty_Bar;	// the bunker lesson's gauge: its penalty bar's fill and marker
			bar.foregroundWidget = bar.gameObject.AddComponent<UISprite>();
			bar.thumb.gameObject.AddComponent<UISprite>();
			Add(p.obBtn.sprite_hand, typeof(TweenPosition));
			Hold(p.obBtn, p.obBtn, "OnBtn_Press", "OnBtn_Release");	// the lit hotspot, held where a lesson holds a button
			Message(p.obBtn, p.obBtn, "OnBtn_Click");	// and tapped where it is a button
			Message(p.blur, p, "OnBtn_Blur");	// the screen behind, tapped on to the next line
			p.obBackground.tutorialRects.AddRange(new Rect[48]);	// a target rect per tutorial view (Tutorial_Background's indices 0 to 47)
		}));
		Assets();	// what the CDN stand-in's bundles hold (start/Assets.cs)
		// The log of the states: the scene, AppManager's state, Login_Main's and Panel_MainGlobal's, each time one changes.
		System.Collections.IEnumerator Trace()
		{
			var state = typeof(Login_Main).GetField("_loginState", BindingFlags.Instance | BindingFlags.NonPublic);
			string last = null;
			while (true)
			{
				var login = UnityEngine.Object.FindObjectOfType<Login_Main>();
				var lobby = UnityEngine.Object.FindObjectOfType<Panel_MainGlobal>();
				string now = Application.loadedLevelName + ": AppManager " + AppManager.Instance.GetState() + (login != null ? ", Login_Main " + state.GetValue(login) : "")
					+ (lobby != null ? ", Panel_MainGlobal " + typeof(Panel_MainGlobal).GetField("_MainGlobalState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lobby) : "");
				if (now != last) Debug.Log("[state] " + (last = now));
				yield return null;
			}
		}
		AppManager.Instance.StartCoroutine(Trace());
	}

	/// <summary>A lobby scene (the lobby, shop, locker room, profile): its loader, and the top menu whose charge buttons open
	/// the loader's cash shop.</summary>
	static void Lobby(Type loader, Action<Component> set)
	{
		Root(loader, set);
		TopMenu();
	}

	/// <summary>The lobby's panels and popups.</summary>
	static void MainLobby(Component c)
	{
		var l = (Loader_MainGlobal)c;
		l.pfMainMenuPanel = Panel<Panel_MainGlobal>();
		l.pfPopupLobbyChat = Popup<Panel_LobbyChat>();
		l.pfPopupAchievement = Popup<Panel_AchievementList>(p =>
		{
			Rows<UIWrapContentCell_Achievement>(p.WrapContent_Achievement, r => r.parent = p.gameObject);
			p.WrapContent_Achievement.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;	// the rows run down
		});
		l.pfMainSettingPanel = Panel<Panel_MainSetting>(p =>
		{
			Add(p.mainSetting_Game.Slider_BGM, typeof(BoxCollider));
			Add(p.mainSetting_Game.Slider_EffectSound, typeof(BoxCollider));
		});
		l.pfMailBox = MailBox();
		l.pfPVPRanking = Ranking();
		l.pfPopupFriendsInfo = Popup<Popup_FriendsInfo>(p =>
		{
			Rows<Slot_FriendList_Normal>(p.Info_FriendsList.WC_FriendList, r => r.parent = p.Info_FriendsList.gameObject);
			Rows<Slot_FriendWaiting>(p.Info_AddFriends.WC_WaitingFriend);	// the add tab's requests and search results, under their tab
			Rows<Slot_FriendSearch>(p.Info_AddFriends.WC_SearchFriend, r => r.parent = p.Info_AddFriends);
		});
		l.pfDailyBonus = Panel<Panel_DailyBonus>(p =>
		{
			Add(p.rouletteObj, typeof(TweenRotation));
			Add(p.sprite_TouchHand, typeof(TweenPosition), typeof(TweenScale));
		});
		l.pfAttendanceReward = Panel<Panel_AttendanceReward>();
		l.pfPanelEventList = EventList();
		l.pfPopupCostumeResult = Panel<Popup_CostumeResult>();
		l.pfPopupBuyItemInfo = Panel<Popup_BuyItemInfo>();
		l.pfPopup_CardPackResult = CardPackResult();
		l.pfPopupRewardDetail = Panel<Popup_RewardDetail>();
		l.pfPopupInviteSocialFriends = Popup<Popup_InviteSocialFriends>();
		l.pfPanelCredit = Panel<Panel_Credit>();
		l.pfPopupCostumeInfo = Panel<Popup_CostumeInfo>();
		l.pfPanelTotalHelp = TotalHelp();
		l.pfPopupShopNew = ShopNew();
	}

	/// <summary>A panel prefab with its script, the script's own pieces set up as the scene file holds them.</summary>
	static GameObject Panel<T>(Action<T> set = null) where T : Component
	{
		var pf = Prefab(typeof(UIPanel), typeof(T));
		set?.Invoke(pf.GetComponent<T>());
		return pf;
	}

	/// <summary>A popup's prefab: a panel whose script plays its own scale and alpha tweens as it opens and closes, the scale's
	/// end sent to the script's FinishTweenScale where it has one (its close ends there).</summary>
	static GameObject Popup<T>(Action<T> set = null) where T : Component
	{
		var pf = Panel(set);
		var scale = pf.AddComponent<TweenScale>();
		if (typeof(T).GetMethod("FinishTweenScale") != null) (scale.eventReceiver, scale.callWhenFinished) = (pf, "FinishTweenScale");	// kept by Instantiate
		pf.AddComponent<TweenAlpha>();
		return pf;
	}

	/// <summary>The PVP ranking popup (the lobby's and the PVP lobby's): its five tabs and fourteen labels, its row prefabs and vertical lists.</summary>
	static GameObject Ranking()
	{
		return Popup<Panel_PVPRanking>(p =>
		{
			Size(p, ref p.btnRankingKinds, 5);
			Size(p, ref p.labelTexts, 14);
			p.pfRankingListItem = Prefab(typeof(RankingItem)).GetComponent<RankingItem>();
			p.pfRankingFriendListItem = Prefab(typeof(RankingItem)).GetComponent<RankingItem>();
			foreach (var row in new[] { p.pfRankingListItem, p.pfRankingFriendListItem, p.myRanking }) Add(row.sprite_Info, typeof(UIButton));	// its info button
			foreach (var list in new[] { p.wrapContentOther, p.wrapContentFriends }) list.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;	// the rows run down
		});
	}

	/// <summary>The help popup, its tips centred in their grid.</summary>
	static GameObject TotalHelp() => Popup<Panel_TotalHelp>(p => Add(p.item_grid, typeof(UICenterOnChild)));

	/// <summary>The card pack result (the lobby's and the shop's): each card's button sprite and its animation controller a state
	/// (blank: missing art).</summary>
	static GameObject CardPackResult() => Panel<Popup_CardPackResult>(p =>
	{
		foreach (var card in p.Slot_CardPacks.Append(p.Slot_CardPack))	// the five-card pack's and the single card's
		{
			Add(card.Button_CardPack, typeof(UISprite));
			card.Controller_CardPack = Enumerable.Range(0, (int)eStateCardPackAnimation.MAX).Select(_ => new RuntimeAnimatorController()).ToArray();
		}
	});

	/// <summary>The mailbox (the lobby's, the shop's and the map's) with its rows.</summary>
	static GameObject MailBox() => Popup<Panel_MailBox>(p =>
	{
		Rows<MailBoxItem>(p.WrapContent_MailBox);
		p.WrapContent_MailBox.transform.parent.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;	// the rows run down
	});

	/// <summary>The events popup, whose banners scroll its banner list.</summary>
	static GameObject EventList() => Popup<Panel_EventList>(p => Add(p.Banner, typeof(UIDragScrollView)));

	/// <summary>A product page prefab for each package category (eCategoryShopPackage's order).</summary>
	static ShopNew_Base[] ShopPages() => new[] { typeof(ShopNew_Premium), typeof(ShopNew_CostumePack), typeof(ShopNew_EnchantStone), typeof(ShopNew_Package), typeof(ShopNew_Package) }
		.Select(t => (ShopNew_Base)Prefab(t).GetComponent(t)).ToArray();

	/// <summary>The package offer popup, with its product pages.</summary>
	static GameObject ShopNew() => Panel<Popup_ShopNew>(p => p.Category = ShopPages());

	/// <summary>The club skin changer, with its skin card prefab.</summary>
	static GameObject ClubSkinChange() => Panel<Panel_ClubSkinChange>(p =>
	{
		p.Prefab_ClubSkinCard = Prefab(typeof(ClubSkinCard));
		Add(p.Prefab_ClubSkinCard.GetComponent<ClubSkinCard>().Sprite_Blur, typeof(UIButton));
	});

	/// <summary>The grade ranking popup (the profile's and the PVP lobby's), with its row prefab.</summary>
	static GameObject ViewRanking() => Panel<PVP_Popup_ViewRanking>(p => p.pfGradeListItem = Prefab(typeof(PVP_GradeListItem)).GetComponent<PVP_GradeListItem>());

	/// <summary>The PVP missions popup (the PVP lobby's and the round's): the title, four missions' texts, four reward buttons'.</summary>
	static GameObject ViewMission() => Panel<PVP_Popup_ViewMission>(p =>
	{
		Size(p, ref p.labelTexts, 9);
		foreach (UIButton reward in p.btn_Rwards) Add(reward, typeof(UISprite));
	});

	/// <summary>The scoreboard of 3 or 9 holes (the round's and the PVP lobby's), its mission rows outside a stage result: a par
	/// a hole and their total, and on each player's row a score a hole, the total and points, and a hole's current mark.</summary>
	static GameObject Scoreboard(int holes) => Panel<Panel_Scoreboard>(p =>
	{
		Unparent(p.MissionInfo.Slot_Mission);
		Size(p, ref p.label_HolePars, holes + 1);
		foreach (var row in p.UserRanks)
		{
			Size(row, ref row.label_Holes, holes + 2);
			Size(row, ref row.sprite_CurrentHoles, holes);
			Add(row.scoreboard_gloss02_EF, typeof(RenderQueueModifier));	// the current hole's gloss, drawn over its cell
			UnityEngine.Object.DestroyImmediate(row.parent);
			row.parent = p.gameObject;	// the board, told of each row's reveal's end to start the next row's
		}
	});

	/// <summary>Mission rows outside the stage result: they have no result to hand their turn on to.</summary>
	static void Unparent(Slot_SimpleMission[] slots)
	{
		foreach (var slot in slots) Clear(ref slot.parent);
	}

	/// <summary>A reference the scene file leaves empty (the code sets it, or the widget sits where it has none): no stand-in.</summary>
	static void Clear<T>(ref T field) where T : Component
	{
		UnityEngine.Object.DestroyImmediate(field.gameObject);
		field = null;
	}

	/// <summary>A button held as a finger holds it: its press and its release each sent to the target's handler (a UIButtonMessage each,
	/// whose target and name Instantiate keeps).</summary>
	static void Hold(Component button, Component target, string press, string release)
	{
		Message(button, target, press, UIButtonMessage.Trigger.OnPress);
		Message(button, target, release, UIButtonMessage.Trigger.OnRelease);
	}

	/// <summary>A button's tap (or press, or release) sent to the target's handler, as a UIButtonMessage that Instantiate keeps.</summary>
	static void Message(Component button, Component target, string handler, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
	{
		var message = button.gameObject.AddComponent<UIButtonMessage>();
		(message.target, message.functionName, message.trigger) = (target.gameObject, handler, trigger);
	}

	/// <summary>A radio group whose buttons are the given members' own.</summary>
	static void Group(RadioButton group, Component[] members)
	{
		group.buttons = members.Select(m => m.GetComponent<UIButton>() ?? m.gameObject.AddComponent<UIButton>()).ToArray();
	}

	/// <summary>A child object of the widget, under the given name.</summary>
	static GameObject Child(Component parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Components the code fetches from a widget's object (a label's typewriter, a sprite's button...).</summary>
	static void Add(Component widget, params Type[] types)
	{
		foreach (var t in types)
		{
			var c = widget.gameObject.AddComponent(t);
			if (c is Renderer r) r.sharedMaterial = new Material((Shader)null);	// missing art: a blank material
			Fill(c, 2);
		}
	}

	static void Add(GameObject widget, params Type[] types) => Add(widget.transform, types);

	/// <summary>A widget array as long as the code indexes it, filled.</summary>
	static void Size<T>(Component owner, ref T[] array, int length)
	{
		Array.Resize(ref array, length);
		Fill(owner, 2);
	}

	/// <summary>A list's row objects under its wrap content (or grid), as the scene file holds them.</summary>
	static void Rows<T>(Component list, Action<T> set = null, int count = 4) where T : Component
	{
		for (int i = 0; i < count; i++)
		{
			var go = new GameObject(typeof(T).Name + i);
			go.transform.SetParent(list.transform, false);
			var row = go.AddComponent<T>();
			set?.Invoke(row);
			Fill(row, 2);
		}
	}

	/// <summary>The top menu (tee pegs, gems, gold, the gift popup, the PVP invitations) of the lobby scenes, found by its name.</summary>
	static void TopMenu()
	{
		var menu = (CommonTopMenuGlobal)Wake(typeof(CommonTopMenuGlobal), null);
		menu.name = "CommonTopMenu";
		menu.popup_SendGift.friendsList.listItemPrefab = Prefab(typeof(Popup_SendGift_FriendsListItem));	// the gift popup's friend row
		menu.popup_SendGift.gameObject.SetActive(false);	// hidden until the present button shows it
	}

	/// <summary>A scene's UI camera (PanelManager puts panels under it) and its root object, set up before it wakes.</summary>
	public static void Root(Type type, Action<Component> set)
	{
		new GameObject("UI Camera") { tag = "CAMERA_UI" }.AddComponent<Camera>();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefabs);	// prefabs are assets: they outlive the scene
		var pm = new GameObject("PopupManager").AddComponent<PopupManager>();	// the popups each scene file holds
		pm.pfPopupType1 = pm.pfBluePopupType1 = Prefab(typeof(UIPanel), typeof(Popup1));
		pm.pfPopupType2 = pm.pfBluePopupType2 = Prefab(typeof(UIPanel), typeof(Popup2));
		pm.pfPopupAgreeAlarm = Prefab(typeof(UIPanel), typeof(Popup_AgreeAlarm));
		pm.pfPopupAskTutorial = Prefab(typeof(UIPanel), typeof(Popup_AskTutorial));
		pm.pfInvitePopup = Panel<Popup_PVPInvite>();
		pm.pfCommonBlindPanel = Panel<Panel_CommonBlindTop>();
		pm.pfNoticePopup = Panel<Popup_Notice>();
		pm.pfInGameNotify = Panel<Popup_InGameNotify>(p => Add(p.notifyLabel, typeof(TweenPosition)));
		pm.pfPopupUseGold = Panel<Popup_UseGold>();
		pm.pfPopupUseWealth = Panel<Popup_UseWealth>();
		pm.pfPopupTextBox = Panel<Popup_TextBox>();
		pm.pfPopupChannelOption = Panel<Popup_SelectChannelOption>();
		pm.pfPopupChallengeRecharge = Panel<Popup_ChallengeRecharge>();
		var loading = Prefab(typeof(LoadingPanelManager)).GetComponent<LoadingPanelManager>();	// the loaders' shared one, with its loading screens
		loading.pfLoadingTipPanel = Panel<LoadingUI>();
		loading.pfLoadingCostumePanel = Panel<LoadingUI_Costume>();
		loading.pfLoadingResultTipPanel = Panel<LoadingUI_ResultTip>();
		loading.pfLoadingSkillTipPanel = Panel<LoadingUI_SkillTip>();
		loading.pfLoadingMiniPanel = Prefab(typeof(UIPanel));
		Wake(type, c =>
		{
			c.GetType().GetField("pfLoadingPanelManager")?.SetValue(c, loading.gameObject);
			if (c is Loader l) l.pfCashShopPopup = Popup<Panel_CashShop>();	// the cash shop a loader loads (Loader.LoadCashShopPopup)
			set?.Invoke(c);
		});
	}

	/// <summary>A root object of the scene with its component, set and filled before it wakes.</summary>
	static Component Wake(Type type, Action<Component> set)
	{
		var go = new GameObject(type.Name);
		go.SetActive(false);
		var c = go.AddComponent(type);
		set?.Invoke(c);
		Fill(c, 8);
		go.SetActive(true);
		return c;
	}

	/// <summary>A prefab: an object kept asleep under the inactive holder until the code instantiates it.</summary>
	public static GameObject Prefab(params Type[] types)
	{
		var go = new GameObject(types[types.Length - 1].Name);
		go.transform.SetParent(prefabs.transform, false);
		foreach (var t in types) Fill(go.AddComponent(t), 8);
		return go;
	}

	/// <summary>
	/// Stands in for the scene file's references: each empty serialized widget field (a GameObject or a component,
	/// not a pf* prefab) gets the object above it holding one, or else a child object holding it; so does each empty
	/// slot of a widget array (an empty array gets four), down to the given depth; an NGUI list sits in a scroll view. An array
	/// of plain serializable records is never null in a scene file: it gets an empty one.
	/// </summary>
	public static void Fill(Component c, int depth)
	{
		for (var t = c.GetType(); depth > 0 && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				var v = f.GetValue(c) as Array;
				if (v == null && f.FieldType.IsArray && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(string).Assembly && f.IsPublic) f.SetValue(c, Array.CreateInstance(ft, 0));	// a list of plain records: empty
				if (!(f.GetValue(c) == null || v != null && (v.Length == 0 || Array.IndexOf(v, null) >= 0)) || f.IsInitOnly || f.Name.StartsWith("pf") || ft.IsAbstract
					|| !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
				var up = f.FieldType == ft && typeof(MonoBehaviour).IsAssignableFrom(ft) ? c.gameObject.GetComponentsInParent(ft, true).FirstOrDefault() : null;
				if (up != null) { f.SetValue(c, up); continue; }	// a reference back up the tree (m_parent...)
				var a = v != null && v.Length > 0 ? v : Array.CreateInstance(ft, f.FieldType.IsArray ? 4 : 1);
				for (int i = 0; i < a.Length; i++)
				{
					if (a.GetValue(i) != null) continue;
					var child = new GameObject(f.Name + (f.FieldType.IsArray ? i.ToString() : ""));
					var parent = c.transform;
					if (typeof(UIWrapContent).IsAssignableFrom(ft))
					{
						parent = new GameObject("ScrollView").transform;
						parent.SetParent(c.transform, false);
						parent.gameObject.AddComponent<UIPanel>();
						parent.gameObject.AddComponent<UIScrollView>();
					}
					child.transform.SetParent(parent, false);
					a.SetValue(ft == typeof(GameObject) ? child : child.AddComponent(ft), i);
					if (ft != typeof(GameObject)) Fill((Component)a.GetValue(i), depth - 1);
				}
				f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
			}
	}
}
