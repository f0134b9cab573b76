// The start: does the engine's part and no more. It builds the Login scene's root objects with their real
// components, registers the builders of the scenes that Application.LoadLevel names, and runs the frame loop;
// the game's log goes to the console.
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

		Application.scenes["Scene_Login"] = () =>
		{
			Root(typeof(Loader_Login), c =>
			{
				var l = (Loader_Login)c;
				l.pfLoginPanel = Prefab(typeof(UIPanel), typeof(Login_Main));
				l.pfLogoPanel = Prefab(typeof(UIPanel), typeof(StartLogo));
				l.pfLogoPanel.GetComponent<StartLogo>().m_Fenreto1.m_spriteNames = new[] { "BI_0" };	// the logo's frames (scene data)
				l.pfAgreementPanel = Prefab(typeof(UIPanel), typeof(Panel_Agreement));
				l.pfUpdateNoticePanel = Prefab(typeof(UIPanel), typeof(Panel_Notice));
			});
			// the scene's own managers, started before Login_Main's first Update
			new GameObject("Social_Manager").AddComponent<Social_Manager>();
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			new GameObject("Tutorial_Manager").AddComponent<Tutorial_Manager>().obTutorial = Prefab(typeof(UIPanel), typeof(Tutorial_Processor));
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
		};
		Application.scenes["Scene_Empty"] = () => { };
		Application.scenes["Scene_PVPMainGlobal"] = () => Root(typeof(Loader_PVPMainGlobal), c => ((Loader_PVPMainGlobal)c).pfPvpMain = Prefab(typeof(UIPanel), typeof(PVP_MainGlobal)));
		foreach (var (scene, loader, gm, ui) in new[] {
			("Scene_InGameGlobal", typeof(Loader_InGame), typeof(GameManager), typeof(InGameUIGlobal)),
			("Scene_InGameGlobal_AI", typeof(Loader_InGame_AI), typeof(GameManager_AI), typeof(InGameUIGlobal_AI)) })
			Application.scenes[scene] = () => Root(loader, c =>
			{
				new GameObject("ResourceManager").AddComponent<ResourceManager>();	// each scene's own: it takes over from the last one
				loader.GetField(gm.Name).SetValue(c, Wake(gm, null));	// the round's own root object, awake before the loader starts it
				loader.GetField("pfInGameUIGlobalPanel").SetValue(c, Prefab(typeof(UIPanel), ui));
			});
		Application.scenes["Scene_ShopGlobal"] = () => Root(typeof(Loader_ShopGlobal), c =>
		{
			var l = (Loader_ShopGlobal)c;
			l.pfMainPanel = Prefab(typeof(UIPanel), typeof(ShopGlobal_Main));
			l.pfPanel_ShopPackage = Prefab(typeof(UIPanel), typeof(Panel_ShopNew));
			l.pfCashShopPopup = Prefab(typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha), typeof(Panel_CashShop));
		});
		Application.scenes["Scene_LockerRoom"] = () => Root(typeof(Loader_LockerRoom), c =>
		{
			var l = (Loader_LockerRoom)c;
			l.pfMainPanel = Prefab(typeof(UIPanel), typeof(Panel_MainLockerRoom));
			l.pfMainPanel.GetComponent<Panel_MainLockerRoom>().GameObject_MainEquip.gameObject.SetActive(false);	// it opens on costumes
		});
		Application.scenes["Scene_ProfileInfo"] = () => Root(typeof(Loader_ProfileInfo), c =>
		{
			var l = (Loader_ProfileInfo)c;
			l.pfInfoMain = Prefab(typeof(UIPanel), typeof(Panel_ProfileInfo));
			Array.Resize(ref l.pfInfoMain.GetComponent<Panel_ProfileInfo>().myInfo_Record.labelTexts, 3);	// its three record slots
		});
		// The stage map's scene: a plain Loader sets the cameras, the step panel is registered for the map's holes.
		Application.scenes["Scene_GameChoice"] = () => Root(typeof(StageGlobal_Main), c =>
		{
			new GameObject("Loader").AddComponent<Loader>();
			PanelManager.CreatePanel(Prefab(typeof(UIPanel), typeof(Panel_SelectStep)), "Panel_ClassicMode");
		});
		Application.scenes["Scene_CreateCharacterGlobal"] = () => Root(typeof(Loader_CreateCharacterGlobal), c =>
			((Loader_CreateCharacterGlobal)c).pfMainPanel = Prefab(typeof(UIPanel), typeof(CreateCharacterGlobal_Main)));
		Application.scenes["Scene_MainGlobal"] = () => Root(typeof(Loader_MainGlobal), c =>
		{
			var l = (Loader_MainGlobal)c;
			l.pfMainMenuPanel = Prefab(typeof(UIPanel), typeof(Panel_MainGlobal));
			l.pfMailBox = Prefab(typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha), typeof(Panel_MailBox));
			l.pfPopupFriendsInfo = Prefab(typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha), typeof(Popup_FriendsInfo));
		});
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
		Wake(type, c =>
		{
			c.GetType().GetField("pfLoadingPanelManager")?.SetValue(c, Prefab(typeof(LoadingPanelManager)));	// the loaders' shared one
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
	/// slot of a widget array (an empty array gets four), down to the given depth; an NGUI list sits in a scroll view.
	/// </summary>
	public static void Fill(Component c, int depth)
	{
		for (var t = c.GetType(); depth > 0 && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				var v = f.GetValue(c) as Array;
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
