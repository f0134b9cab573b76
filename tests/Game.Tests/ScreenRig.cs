using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: ScreenRig.NoGameException]

// For the screen tests: a fresh engine and save file with the managers of start's login scene, the shipped tables, what the
// game sent and showed, and no exception in the game's log.
static class ScreenRig
{
    static readonly List<string> log = new List<string>();
    static readonly Dictionary<string, int> awaited = new Dictionary<string, int>();
    static readonly List<string> exceptions = new List<string>();

    static ScreenRig()
    {
        Debug.logged += (message, stack, type) =>
        {
            lock (log) log.Add(message);
            if (type == LogType.Exception) lock (exceptions) exceptions.Add(message);
        };
    }

    /// <summary>Fails a test whose run put an exception in the game's log (the engine logs a script's exception and goes on);
    /// then tears down what the test left, which belongs to no test's run (a scene left before its first frame).</summary>
    public class NoGameException : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo test) { lock (exceptions) exceptions.Clear(); }
        public override void After(MethodInfo test)
        {
            string[] logged;
            lock (exceptions) logged = exceptions.ToArray();
            Engine.Reset();
            if (logged.Length > 0) throw new Xunit.Sdk.XunitException("The game logged an exception:\n" + string.Join("\n", logged));
        }
    }

    /// <summary>The routes the game posted to since the last Reset ("SHOP/BuyGameAsset"...).</summary>
    public static string[] Requests
    {
        get
        {
            lock (log)
                return log.Where(m => m.StartsWith("[PacketManager] request "))
                    .Select(m => m.Split(' ')[2].Replace(".aspx", "")).Select(u => string.Join("/", u.Split('/').Reverse().Take(2).Reverse())).ToArray();
        }
    }

    public static bool Logged(string part)
    {
        lock (log) return log.Any(m => m.Contains(part));
    }

    public static void Reset()
    {
        _ = GameServerFixture.Url;   // the game set up as start sets it up
        Engine.Reset();
        PanelManager.OnSceneChanging();
        Application.rootFolder = Path.Combine(Path.GetTempPath(), "t3-" + Guid.NewGuid().ToString("N"));
        DataManager.Load();
        GameServerInfo.ParseClientInfo();
        NMSession.CreateSession();   // the sign-in session the login opens
        CommonDataCenter.Clear();    // no player data of an earlier test, as the return to the login leaves it
        CommonDataCenter.GetCharacterDetail().club_skin_instance = new Shared.Global_ClubSkinItemInstance();   // and the player it loads
        foreach (string waiting in new[] { "_CharacterLoadState", "CharacterLoadCallback" })   // nor a screen waiting for its character
            typeof(CharacterManager).GetField(waiting, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (var queue in typeof(ResourceManager).GetFields(BindingFlags.Static | BindingFlags.Public).Concat(typeof(WebManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
            { (queue.GetValue(null) as System.Collections.IDictionary)?.Clear(); (queue.GetValue(null) as System.Collections.IList)?.Clear(); }   // nor a download of an earlier test
        GameServerStandIn.Player.Load();   // the server's player as its data file starts it
        Application.LoadLevel("Scene_Login");   // the managers of start's login scene, which live on through the scenes
        Application.LoadLevel("Scene_Empty");
        lock (log) log.Clear();
        awaited.Clear();
    }

    /// <summary>The shipped tables and the served language file, as the login leaves them (no rows an earlier test loaded of
    /// its own); run before the scene is loaded.</summary>
    public static void LoginData()
    {
        Localization.LoadCSV(File.ReadAllBytes(Path.Combine(GameServerStandIn.Program.Files, "lang-additional.csv")), true);
        Tables();
    }

    /// <summary>Points the game at the game server stand-in, with the packet key of its session, as the login leaves it.</summary>
    public static void Server()
    {
        string url = GameServerFixture.Url;
        GameServerInfo.ServerAddress = GameServerInfo.ServerLoginAddress = url;
        PacketManager.Instance.asy = GameServerStandIn.Session.Asy;
        PacketManager.Instance.compressCD = GameServerStandIn.Session.Compress;
    }

    /// <summary>The texts of the open one- and two-button popups.</summary>
    public static string[] PopupTexts()
    {
        return UnityEngine.Object.FindObjectsOfType<Popup1>().Select(p => p.contentLabel.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<Popup2>().Select(p => p.contentLabel.text)).ToArray();
    }

    /// <summary>Runs frames until the next answer on the route (one not awaited yet) has come, and a few more for it to be read.</summary>
    public static bool Await(string route)
    {
        Func<int> answers = () => { lock (log) return log.Count(m => m.StartsWith("[PacketManager] response ") && m.Contains(route + ".aspx")); };
        awaited.TryGetValue(route, out int seen);
        bool sent = Engine.RunUntil(() => answers() > seen, 10f);
        awaited[route] = seen + 1;
        Engine.RunFrames(5);
        return sent;
    }

    /// <summary>A button wired to the handler, as the scene file wires it, tapped.</summary>
    public static bool Tap(MonoBehaviour target, string handler, UIButton button = null)
    {
        if (button == null) button = new GameObject(handler).AddComponent<UIButton>();
        button.onClick.Clear();
        button.onClick.Add(new EventDelegate(target, handler));
        return UICamera.Click(button.gameObject);
    }

    /// <summary>A table's rows handed to the game's own table reader, as the table bundle's loader does.</summary>
    public static bool LoadTable(Shared.IScriptTable table, params string[] rows)
    {
        return Load(table, new Rows(rows));
    }

    /// <summary>The rows read by the table's own reader; its own source (TableLoader's) put back, so a later login reads the shipped rows.</summary>
    static bool Load(Shared.IScriptTable table, Rows rows)
    {
        Shared.IScriptContext own = table.GetContext();
        table.SetContext(rows);
        try { return table.OnReload(); }
        finally { table.SetContext(own); }
    }

    /// <summary>The shipped tables, through the game's own TableLoader as the login loads them (in place of any test's own rows).</summary>
    public static void Tables()
    {
        TableLoader.m_bFinished = false;
        TableLoader.Instance.LoadTableStart();
        Assert(Engine.RunUntil(TableLoader.IsInitialized, 10f));
    }

    static void Assert(bool loaded)
    {
        if (!loaded) throw new InvalidOperationException("the tables did not load");
    }

    class Rows : Shared.IScriptContext
    {
        readonly string[][] files;
        public Rows(params string[][] files) { this.files = files; }
        public string PhysicalPath => string.Empty;
        public bool LoadFile(string[] sourceName, out string[] tableRowData)
        {
            tableRowData = sourceName.Select((_, i) => string.Join("\n", new[] { "HEADER" }.Concat(files[Math.Min(i, files.Length - 1)]))).ToArray();
            return true;
        }
        public bool IsCompleted(out string[] failedFileList) { failedFileList = new string[0]; return true; }
        public void Regist(Shared.IScriptTable classInst) { }
        public void WriteLog(string msg) { }
    }
}
