/*
 * Runs the login scene in the engine harness against GameServerFixture's server and checks the
 * ways the start can go: a normal run to character creation, a restricted account, outdated,
 * missing, garbled or maintenance server info, failed table downloads, the language choice, the
 * agreement panel and the update notice popup. Most tests call ScreenRig.Reset, load Scene_Login,
 * then poll with Engine.RunUntil under a time limit and assert on the requests and popup texts
 * ScreenRig recorded. InfoFolder, Request and LoginWithServerInfo feed GameServerInfo an edited
 * copy of the served server info by pointing its BasePath at a temporary folder, and they put the
 * previous path back in a finally. Several tests restore other shared static state the same way,
 * such as the build target, client type, culture and system language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Start and login (Scene_Login): Loader_Login, StartLogo, Login_Main, AppManager with its AppProcessor,
// GameServerInfo, Panel_Agreement, Popup_UpdateNotice and the language choice.
public class LoginTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void LoginSceneAsTheStartBuildsItRunsToTheLoginWaitAgainstTheServer()
    {
        // Reset comes before the scene loads so that Requests.Take(2) below sees this run's first
        // two requests.
        ScreenRig.Reset();
        Application.LoadLevel("Scene_Login");
        // the sign-in and the login screen's own steps (language file, server check) go on side by side: both done
        Assert.True(Engine.RunUntil(() => AppManager.Instance.GetState() == eAppState.LOGINWAIT
            && UnityEngine.Object.FindObjectOfType<Login_Main>()?.Label_VersionInfo.text.Length > 0, 20f));
        Assert.Equal(GameServerFixture.Url, GameServerInfo.ServerAddress);     // the server info it downloaded names the servers
        Assert.Equal("Getting language file", Localization.Get("LOGIN_MSG_LANG_FILE_DOWN_ENTER"));  // the language file merged
        Assert.Equal(GameServerInfo.clientInfo.ToString(), UnityEngine.Object.FindObjectOfType<Login_Main>().Label_VersionInfo.text);
        // tables and resources in, it logs in to the game server and leaves for character creation (the data file's player has none)
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_CreateCharacterGlobal", 20f));
        // Authentication must come before the game login, and Take(2) checks only the first two
        // recorded requests, whatever follows them.
        Assert.Equal(new[] { "LOGIN/Authentification", "LOGIN/Login" }, ScreenRig.Requests.Take(2));
        // True means the saved character animation resources already match their version, so a
        // later start does not download them again.
        Assert.True(ResourceManager.RequestVersionMatch("MaleCharacterAni", Shared.eResourceGroup.CharacterAni));   // saved: not fetched again
    }

    [Fact]
    public void ARestrictedPlayerIsRefusedAtTheLoginWithTheRestrictionsEnd()
    {
        ScreenRig.Reset();
        // The status and expiry are set on the current player before the scene loads, so the login
        // answer carries them.
        GameServerStandIn.Player.Current.account = Shared.AccountStatCode.RESTRICTED;   // as the data file restricts it
        GameServerStandIn.Player.Current.restrictedExpireTime = new DateTime(2099, 1, 1);
        Application.LoadLevel("Scene_Login");
        Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Length > 0, 20f));
        // Removing "{0}" from the POPUP1_6 text leaves the words before the expiry, so the popup
        // must begin with them; the next check shows the expiry's year was filled in.
        Assert.StartsWith(Localization.Get("POPUP1_6").Replace("{0}", ""), ScreenRig.PopupTexts().Single());
        Assert.Contains("2099", ScreenRig.PopupTexts().Single());
        // Thirty more frames show the refusal holds: the scene stays on Scene_Login instead of
        // moving on.
        Engine.RunFrames(30);
        Assert.Equal("Scene_Login", Application.loadedLevelName);
    }

    /// <summary>A second of the girl's tops (item <paramref name="index"/>) given to the lobby's player, held by the next login
    /// and put on in the locker through its costume info, which is returned.</summary>
    internal static Popup_CostumeInfo PutOnASecondTop(int index, out Shared.ItemInstance top)
    {
        // The first login sets up the lobby's player, and the client only sees the given item
        // after the second PVPTests.Login call below.
        PVPTests.LoginToLobby();
        top = GameServerStandIn.Player.Current.Give(index, 1);
        PVPTests.Login();
        Application.LoadLevel("Scene_LockerRoom");
        // Three frames let the locker scene build its panels before Popup_CostumeInfo is looked
        // up.
        Engine.RunFrames(3);
        var info = PanelManager.GetPanel("Popup_CostumeInfo").GetComponent<Popup_CostumeInfo>();
        info.ShowPopup(top.item_seq);   // as its card in the locker's list opens it
        Assert.True(ScreenRig.Tap(info, "OnButton_Equip"));
        // Await confirms the PutOnItem request went out; the returned popup lets callers go on
        // from the worn state.
        Assert.True(ScreenRig.Await("ITEM/PutOnItem"));
        return info;
    }

    [Fact]
    public void ACostumePutOnInTheLockerIsWornAtTheNextLoginAndTakenOffThere()
    {
        // 12001 is the top the character already wears, as the last assert shows, so this gives a
        // second copy with its own item_seq.
        PutOnASecondTop(12001, out Shared.ItemInstance top);

        // Logging in again shows the wear change came back from the server: the worn top's seq is
        // the new copy's.
        PVPTests.Login();
        Assert.Equal(top.item_seq, CommonDataCenter.m_currentCharacterInstance.cloth_up.seq);
        Application.LoadLevel("Scene_LockerRoom");
        Engine.RunFrames(3);
        var info = PanelManager.GetPanel("Popup_CostumeInfo").GetComponent<Popup_CostumeInfo>();
        // The second argument opens the popup in its worn state, so the same Equip button now
        // takes the item off.
        info.ShowPopup(top.item_seq, true);   // as its card opens it, worn
        Assert.True(ScreenRig.Tap(info, "OnButton_Equip"));   // taken off
        Assert.True(ScreenRig.Await("ITEM/TakeOffItem"));
        // After the copy is taken off, cloth_up still has index 12001 but a different seq, so the
        // first top is worn again.
        Assert.Equal((12001, false), (CommonDataCenter.m_currentCharacterInstance.cloth_up.index, CommonDataCenter.m_currentCharacterInstance.cloth_up.seq == top.item_seq));   // the first top back on
        GameServerStandIn.Player.Load();
    }

    /// <summary>A folder serving the stand-in's server info with values changed, as the base path of GameServerInfo.</summary>
    static string InfoFolder(params (string from, string to)[] changes)
    {
        // A new Guid in the folder name keeps each call's files apart, so one test can build
        // several folders without overwriting.
        string dir = Path.Combine(Path.GetTempPath(), "t2-info-" + Guid.NewGuid().ToString("N"));
        // Decrypting the served info to JSON text lets each change be a plain string replacement.
        string json = Encoding.UTF8.GetString(ServerInfoCryptoGraphy.Decrypt(GameServerStandIn.ServedFiles.ServerInfo()));
        foreach (var (from, to) in changes)
        {
            // Each from-text must be present before it is replaced, so a change that matches
            // nothing fails the test instead of leaving the info as served.
            Assert.Contains(from, json);
            json = json.Replace(from, to);
        }
        Directory.CreateDirectory(Path.Combine(dir, "Dev"));
        File.WriteAllBytes(Path.Combine(dir, "Dev", "serverinfo.json"), ServerInfoCryptoGraphy.Encrypt(Encoding.UTF8.GetBytes(json)));
        // A file URI ending in a slash; appending "nowhere/" to it, as one test does, names a
        // folder that has no serverinfo.json.
        return new Uri(dir).AbsoluteUri + "/";
    }

    static List<eGameServerInfoRequestResult> Request(string basePath = null)
    {
        // The current base path is kept and restored in finally even if the request throws, so
        // later tests read the served info again.
        string own = GameServerInfo.BasePath;
        var results = new List<eGameServerInfoRequestResult>();
        ScreenRig.Reset();
        GameServerInfo.BasePath = basePath ?? own;
        try
        {
            GameServerInfo.ParseClientInfo();       // client version 1
            GameServerInfo.DoRequest(results.Add);
            // Waits up to ten seconds for a first result, then three more frames so a second
            // callback would also land in the list; callers compare the whole list, which catches
            // a failure followed by a success.
            Engine.RunUntil(() => results.Count > 0, 10f);
            Engine.RunFrames(3);
        }
        finally { GameServerInfo.BasePath = own; }
        return results;
    }

    [Fact]
    public void ServerInfoDecidesTheUpdateStateFromTheClientVersion()
    {
        var succeed = new[] { eGameServerInfoRequestResult.SUCCEED };
        BuildInfoTarget target = BuildInfo.BUILD_TARGET;
        try
        {
            BuildInfo.BUILD_TARGET = BuildInfoTarget.android;
            // With client version 1 and the served newest version 0, the client counts as newest.
            Assert.Equal(succeed, Request());       // the stand-in's: not-supported and newest versions 0 on both stores
            Assert.Equal(eClientUpdateState.NEWEST, GameServerInfo.CurrentUpdateState);
            // A newest version of 2 is above the client's 1, giving an optional update.
            Assert.Equal(succeed, Request(InfoFolder(("\"googleNewestVersion\": 0", "\"googleNewestVersion\": 2"))));
            Assert.Equal(eClientUpdateState.EXIST_UPDATE, GameServerInfo.CurrentUpdateState);
            // A not-supported version of 1 equals the client's version and still forces the
            // update, so the client at that version must update.
            Request(InfoFolder(("\"googleNotSupportVersion\": 0", "\"googleNotSupportVersion\": 1")));
            Assert.Equal(eClientUpdateState.EXIST_FORCE_UPDATE, GameServerInfo.CurrentUpdateState);
            // On iOS the served values give INREVIEW instead of NEWEST, because the client's 1 is
            // above the store's newest 0.
            BuildInfo.BUILD_TARGET = BuildInfoTarget.ios;
            Request();
            Assert.Equal(eClientUpdateState.INREVIEW, GameServerInfo.CurrentUpdateState);     // above the store's newest
        }
        finally { BuildInfo.BUILD_TARGET = target; }
    }

    [Fact]
    public void ServerInfoThatIsMissingOrUnreadableFailsTheRequestOnce()
    {
        // The folder exists but holds no Dev/serverinfo.json beneath "nowhere/", so nothing
        // answers.
        Assert.Equal(new[] { eGameServerInfoRequestResult.FAILED_NO_RESPONSE }, Request(InfoFolder() + "nowhere/"));
        string address = GameServerInfo.ServerAddress;
        Assert.Equal(new[] { eGameServerInfoRequestResult.FAILED_INCORRECT_DATA },     // not followed by a success
            Request(InfoFolder(("\"serverAddress\": \"", "\"serverAddress\": \"elsewhere/"), ("\"googleNotSupportVersion\": 0", "\"googleNotSupportVersion\": "))));
        Assert.Equal(address, GameServerInfo.ServerAddress);
        string garbled = InfoFolder();      // a file that does not decrypt
        // Plain bytes where the encrypted file belongs fail the same way as invalid JSON.
        File.WriteAllBytes(Path.Combine(new Uri(garbled).LocalPath, "Dev", "serverinfo.json"), Encoding.UTF8.GetBytes("not encrypted"));
        Assert.Equal(new[] { eGameServerInfoRequestResult.FAILED_INCORRECT_DATA }, Request(garbled));
    }

    [Fact]
    public void AMissingTableVersionIsAskedForAgainThenTheLoginStopsWithTheTableError()
    {
        ScreenRig.Reset();
        // Clearing m_bFinished lets LoadTableStart run the table load anew under the rooted
        // Loader.
        TableLoader.m_bFinished = false;
        Program.Root(typeof(Loader), null);
        new GameObject("Social_Manager").AddComponent<Social_Manager>();
        string type = GameServerInfo.clientInfo.ClientType;
        GameServerInfo.clientInfo.ClientType = "Release";      // a release build first asks the CDN for table_version.txt
        try
        {
            // Heard returns the log text written while the load runs, which is searched below.
            string heard = TableTests.Heard(() =>
            {
                TableLoader.Instance.LoadTableStart();
                Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Contains(Localization.Get("ERR_TABLE_NETWORK_FAIL")), 20f));
            });
            // More than three 404s for table_version.txt show the request was retried before the
            // error popup appeared.
            Assert.True(System.Text.RegularExpressions.Regex.Matches(heard, "table_version.txt -> 404").Count > 3);
        }
        finally { GameServerInfo.clientInfo.ClientType = type; }
        Assert.False(TableLoader.IsInitialized());
    }

    [Fact]
    public void TheLanguageTheLoginSendsIsKeptForCharacterCreationAndChatWithTheServersNotices()
    {
        ScreenRig.Reset();
        // A code no language maps to, so the last assert of this part proves the login overwrote
        // it.
        CommonDataCenter.m_LangCd = "xx_xx";
        // With INIT_PUSH_INFO at 1 no ChangeGameSetting request is sent, so the code must come
        // from Localization.language.
        DataManager.PutData_Int("INIT_PUSH_INFO", 1);      // a later start: the push settings were sent before
        Application.LoadLevel("Scene_Login");
        Assert.True(Engine.RunUntil(() => new[] { "Scene_CreateCharacterGlobal", "Scene_MainGlobal" }.Contains(Application.loadedLevelName), 20f));
        Assert.DoesNotContain("LOBBY/ChangeGameSetting", ScreenRig.Requests);
        Assert.Equal(NSUtils.GetLanguageCode(Localization.language), CommonDataCenter.m_LangCd);

        // the first start sends them, and keeps the language and notices the server answers
        ScreenRig.Reset();
        ScreenRig.Server();
        var answer = new GARVEDEX.SC_ChangeGameSetting { langCd = "ja_jp" };
        answer.notices.Add(new Shared.NoticeInfo { seqNoticeID = 5, contents = "Maintenance" });
        // The fixture answers that request with language ja_jp and one notice with seq 5.
        GameServerFixture.Answers(("LOBBY/ChangeGameSetting", answer));
        var login = Program.Prefab(typeof(UIPanel), typeof(Login_Main)).GetComponent<Login_Main>();
        // InitPushSetting is private, so it is called by reflection, passing true.
        typeof(Login_Main).GetMethod("InitPushSetting", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(login, new object[] { true });
        Assert.True(ScreenRig.Await("LOBBY/ChangeGameSetting"));
        // The server's answer wins over the client's language, and the notice list holds just the
        // one notice.
        Assert.Equal("ja_jp", CommonDataCenter.m_LangCd);
        Assert.Equal(new[] { 5 }, CommonDataCenter.m_NoticeList.Select(n => n.seqNoticeID));
    }

    /// <summary>Runs the login scene (after ScreenRig.Reset) until the condition holds, on the stand-in's server info with values changed.</summary>
    static void LoginWithServerInfo(Func<bool> until, params (string from, string to)[] changes)
    {
        string own = GameServerInfo.BasePath;
        // The folder is built before the scene loads, so the login's server info request reads the
        // edited copy.
        GameServerInfo.BasePath = InfoFolder(changes);
        try
        {
            Application.LoadLevel("Scene_Login");
            // Fails the test if the condition does not hold within 20 seconds; the base path is
            // restored either way.
            Assert.True(Engine.RunUntil(until, 20f));
        }
        finally { GameServerInfo.BasePath = own; }
    }

    [Fact]
    public void ServerUnderMaintenanceStopsTheLoginUnlessThePlayerIsWhitelisted()
    {
        // STAGE in place of SERVICE, the served status.
        var stage = ("\"serverStatus\": \"SERVICE\"", "\"serverStatus\": \"STAGE\"");
        ScreenRig.Reset();
        LoginWithServerInfo(() => Array.IndexOf(ScreenRig.PopupTexts(), Localization.Get("SERVER_DOWN_MESSAGE_KEY")) >= 0, stage);
        // Thirty more frames show no authentication request goes out after the message.
        Engine.RunFrames(30);
        Assert.DoesNotContain("LOGIN/Authentification", ScreenRig.Requests);

        ScreenRig.Reset();
        // The session is made before the login so its player ID can be put on the whitelist in the
        // edited info.
        NMSession.CreateSession();      // this device's player, as the sign-in will find it
        string id = NMSession.GetInstance().GetPlayerID();
        LoginWithServerInfo(() => ScreenRig.Requests.Length > 0, stage, ("\"whitelist\": []", "\"whitelist\": [\"" + id + "\"]"));
        // With the ID whitelisted the STAGE status is passed over: authentication is the only
        // request so far and no popup shows.
        Assert.Equal(new[] { "LOGIN/Authentification" }, ScreenRig.Requests);
        Assert.Empty(ScreenRig.PopupTexts());
    }

    [Fact]
    public void ServerInfoWithNoStatusStopsTheLoginWithTheServerDownMessage()
    {
        ScreenRig.Reset();
        // A null status stops the login with the same message as STAGE.
        LoginWithServerInfo(() => Array.IndexOf(ScreenRig.PopupTexts(), Localization.Get("SERVER_DOWN_MESSAGE_KEY")) >= 0,
            ("\"serverStatus\": \"SERVICE\"", "\"serverStatus\": null"));
        Assert.DoesNotContain("LOGIN/Authentification", ScreenRig.Requests);
    }

    [Fact]
    public void NewerClientNoticeLetsThePlayerGoOnUnlessTheUpdateIsForced()
    {
        // With these keys the notice text can be predicted: "Update: {0}" filled with UPDATE_TEXT
        // gives "Update: new clubs".
        Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English\nLOGIN_UPDATE_NOTICE_FORMAT,Update: {0}\nUPDATE_TEXT,new clubs"), true);
        Panel_Notice notice = null;
        // The lambda also stores the found panel in notice, which the asserts after each login
        // use.
        Func<bool> shown = () => (notice = UnityEngine.Object.FindObjectOfType<Panel_Notice>()) != null;
        var text = ("\"updateContentsStringKey\": \"\"", "\"updateContentsStringKey\": \"UPDATE_TEXT\"");
        ScreenRig.Reset();
        // Newest version 5 is above the client's, so the notice appears as an optional update.
        LoginWithServerInfo(shown, text, ("\"googleNewestVersion\": 0", "\"googleNewestVersion\": 5"));
        Assert.Equal("Update: new clubs", notice.Text_Contents.text);
        notice.OnBtn_Close();
        Assert.True(Engine.RunUntil(() => ScreenRig.Requests.Length > 0, 20f));   // posted: the login goes on
        Assert.Equal(new[] { "LOGIN/Authentification" }, ScreenRig.Requests);

        ScreenRig.Reset();
        // Not-supported version 5 forces the update: closing the notice asks the engine to quit
        // and no authentication follows.
        LoginWithServerInfo(shown, text, ("\"googleNotSupportVersion\": 0", "\"googleNotSupportVersion\": 5"));
        notice.OnBtn_Close();
        Assert.True(Engine.QuitRequested);
        Assert.DoesNotContain("LOGIN/Authentification", ScreenRig.Requests);
    }

    [Fact]
    public void FirstStartTakesTheDeviceLanguageOnlyWhenTheGameKnowsItAndKeepsTheChoiceAfter()
    {
        SystemLanguage device = Application.systemLanguage;
        string language = Localization.language;
        try
        {
            // The table has English and Korean columns only, so a Thai device falls back to
            // English and a Korean one gets Korean.
            Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English,Korean\nOK,OK,확인"), true);
            foreach (var (lang, chosen) in new[] { (SystemLanguage.Thai, "English"), (SystemLanguage.Korean, "Korean") })
            {
                ScreenRig.Reset();
                Application.systemLanguage = lang;
                Application.LoadLevel("Scene_Login");
                // One step after the load is enough for the language to be chosen and saved.
                Engine.Step();
                Assert.Equal(chosen, Localization.language);
                Assert.Equal(chosen, DataManager.GetData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE));
            }
            // No Reset here, so the Korean choice saved by the last loop pass is still stored and
            // wins over the Thai device.
            Application.systemLanguage = SystemLanguage.Thai;       // a later start keeps the saved choice
            Application.LoadLevel("Scene_Login");
            Engine.Step();
            Assert.Equal("Korean", Localization.language);
        }
        finally { Application.systemLanguage = device; Localization.language = language; }
    }

    [Fact]
    public void KoreanPlayersMustTickBothAgreementBoxesBeforeTheLoginGoesOn()
    {
        ScreenRig.Reset();
        DataManager.PutData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE, "Korean");
        Application.LoadLevel("Scene_Login");
        var panel = PanelManager.GetPanel("Login_Agreement").GetComponent<Panel_Agreement>();
        Assert.True(Engine.RunUntil(() => panel.gameObject.activeSelf, 10f));
        // With only the left box ticked, OK shows POPUP_NEED_AGREEMENT and the panel stays open.
        panel.OnButton_CheckboxLeft();
        panel.OnButton_OK();
        Engine.RunFrames(3);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Contains(Localization.Get("POPUP_NEED_AGREEMENT"), ScreenRig.PopupTexts());
        // The state is still NONE, so the login waits on the panel before asking for server info.
        Assert.Equal(eAppState.NONE, AppManager.Instance.GetState());      // no server info asked for yet
        panel.OnButton_CheckboxRight();
        panel.OnButton_OK();
        Assert.False(panel.Checkbox_Left.value || panel.Checkbox_Right.value);   // unticked for a next showing
        Assert.True(Engine.RunUntil(() => AppManager.Instance.GetState() == eAppState.LOGINWAIT, 20f));
        // Agreeing to both boxes stores Agreement as byte 1.
        Assert.Equal(1, DataManager.GetData_Byte("Agreement"));
        // The saved Korean setting changed the language, so English is put back for later tests.
        Localization.language = "English";
    }

    [Fact]
    public void UpdateNoticesLabelSitsWhereItsRowSaysOnADeviceWritingDecimalsWithAComma()
    {
        ScreenRig.Reset();
        // A copy of the invariant culture with a comma for decimals and a period for groups.
        var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        var own = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = comma;   // the device's language, as a German one
        try
        {
            // Under this culture a float parse using the current culture would read "12.5" as 125,
            // with "." taken as a group separator; the label row's 12.5 and -40.5 must come
            // through as written.
            Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<Global_LabelTable>.Instance, "DATAROW\t7\t0\tSHOP_PRODUCT_501\t24\t12.5\t-40.5\t0\tCenter\t200\t10\t255\t255\t255\tNone\t0\t0\t0\t0\t0"));
            Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<Global_UpdateNoticeTable>.Instance, "DATAROW\t1\t7\t0\t\t0\t0\t1"));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = own; }
        // The culture is already restored here, so the position checked below depends only on how
        // the tables were read.
        Program.Root(typeof(Loader), null);
        PanelManager.CreatePanel(Program.Prefab(typeof(UIPanel), typeof(Popup_UpdateNotice)), "Popup_UpdateNotice");
        var notice = PanelManager.GetPanel("Popup_UpdateNotice").GetComponent<Popup_UpdateNotice>();
        Popup_UpdateNotice.ShowPopup();
        // The label's local position is the x 12.5 and y -40.5 from the label row.
        Assert.Equal(new Vector3(12.5f, -40.5f, 0), notice.Text_Parent.GetComponentInChildren<UILabel>().transform.localPosition);
    }

    [Fact]
    public void UpdateNoticeTickedNotTodayStaysHiddenUntilTheNextDay()
    {
        ScreenRig.Reset();
        Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<Global_UpdateNoticeTable>.Instance, "DATAROW\t1\t0\t0\t\t0\t0\t1"));
        Program.Root(typeof(Loader), null);
        PanelManager.CreatePanel(Program.Prefab(typeof(UIPanel), typeof(Popup_UpdateNotice)), "Popup_UpdateNotice");
        var notice = PanelManager.GetPanel("Popup_UpdateNotice").GetComponent<Popup_UpdateNotice>();
        // With a notice row loaded and nothing stored for today, the popup shows.
        Popup_UpdateNotice.ShowPopup();
        Assert.True(notice.gameObject.activeSelf);
        notice.OnBtn_Close();
        Popup_UpdateNotice.ShowPopup();
        Assert.True(notice.gameObject.activeSelf);                      // closed without the tick: shown again
        // Ticking the box before closing marks the notice as not to be shown today.
        notice.Button_Check.SetButton(true);
        notice.OnBtn_Close();
        Popup_UpdateNotice.ShowPopup();
        Assert.False(notice.gameObject.activeSelf);
        // Today's UTC date as yyyyMMdd is stored, which is the value in place when the last
        // ShowPopup kept the popup hidden.
        Assert.Equal(DateTime.UtcNow.ToString("yyyyMMdd"), DataManager.GetData_String("NOT_TODAY_UPDATE_NOTICE"));
    }
}
