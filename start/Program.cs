// The start: does the engine's part and no more. It builds the Login scene's root objects with their real
// components, registers the builders of the scenes that Application.LoadLevel names, and runs the frame loop;
// the game's log goes to the console.
// Run: dotnet run --project start -- [frames]   (no frames: runs until Application.Quit)
// Setting: GAME_SERVER=host:port, the game server stand-in (stubs/GameServer), default 127.0.0.1:8580.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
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
				l.pfLoadingPanelManager = Prefab(typeof(LoadingPanelManager));
				l.pfLoginPanel = Prefab(typeof(UIPanel), typeof(Login_Main));
				l.pfLogoPanel = Prefab(typeof(UIPanel), typeof(StartLogo));
				l.pfLogoPanel.GetComponent<StartLogo>().m_Fenreto1.m_spriteNames = new[] { "BI_0" };	// the logo's frames (scene data)
				l.pfAgreementPanel = Prefab(typeof(UIPanel), typeof(Panel_Agreement));
				l.pfUpdateNoticePanel = Prefab(typeof(UIPanel), typeof(Panel_Notice));
			});
			// the scene's own managers, started before Login_Main's first Update
			new GameObject("Social_Manager").AddComponent<Social_Manager>();
			new GameObject("ResourceManager").AddComponent<ResourceManager>();
			// the sound bundle's one prefab (the CDN stand-in's bundles carry no assets)
			var sound = Prefab(typeof(SoundBundle));
			sound.name = SoundLoader.LOADING_OBJ_NAME;
			sound.GetComponent<SoundBundle>().clips = new AudioClip[0];
			AssetBundle.loader = (bytes, name, type) => name == sound.name && type == typeof(GameObject) ? sound : null;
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
		foreach (var (scene, loader) in new[] {
			("Scene_InGameGlobal", typeof(Loader_InGame)), ("Scene_InGameGlobal_AI", typeof(Loader_InGame_AI)),
			("Scene_PVPMainGlobal", typeof(Loader_PVPMainGlobal)), ("Scene_ShopGlobal", typeof(Loader_ShopGlobal)),
			("Scene_LockerRoom", typeof(Loader_LockerRoom)), ("Scene_ProfileInfo", typeof(Loader_ProfileInfo)),
			("Scene_GameChoice", typeof(StageGlobal_Main)) })
			Application.scenes[scene] = () => Root(loader, null);
		Application.scenes["Scene_CreateCharacterGlobal"] = () => Root(typeof(Loader_CreateCharacterGlobal), c =>
		{
			var l = (Loader_CreateCharacterGlobal)c;
			l.pfLoadingPanelManager = Prefab(typeof(LoadingPanelManager));
			l.pfMainPanel = Prefab(typeof(UIPanel), typeof(CreateCharacterGlobal_Main));
		});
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
		var pm = new GameObject("PopupManager").AddComponent<PopupManager>();	// the popups each scene file holds
		pm.pfPopupType1 = pm.pfBluePopupType1 = Prefab(typeof(UIPanel), typeof(Popup1));
		pm.pfPopupType2 = pm.pfBluePopupType2 = Prefab(typeof(UIPanel), typeof(Popup2));
		pm.pfPopupAgreeAlarm = Prefab(typeof(UIPanel), typeof(Popup_AgreeAlarm));
		var go = new GameObject(type.Name);
		go.SetActive(false);
		var c = go.AddComponent(type);
		set?.Invoke(c);
		Fill(c, 2);
		go.SetActive(true);
	}

	/// <summary>A prefab: an object kept asleep under the inactive holder until the code instantiates it.</summary>
	public static GameObject Prefab(params Type[] types)
	{
		var go = new GameObject(types[types.Length - 1].Name);
		go.transform.SetParent(prefabs.transform, false);
		foreach (var t in types) Fill(go.AddComponent(t), 2);
		return go;
	}

	/// <summary>
	/// Stands in for the scene file's references: each empty serialized widget field (a GameObject or a component,
	/// not a pf* prefab) gets a child object holding it, down to the given depth.
	/// </summary>
	public static void Fill(Component c, int depth)
	{
		for (var t = c.GetType(); depth > 0 && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var ft = f.FieldType;
				if (f.GetValue(c) != null || f.IsInitOnly || f.Name.StartsWith("pf") || ft.IsAbstract || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))
					|| !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
				var child = new GameObject(f.Name);
				child.transform.SetParent(c.transform, false);
				if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
				var w = child.AddComponent(ft);
				f.SetValue(c, w);
				Fill(w, depth - 1);
			}
	}
}
