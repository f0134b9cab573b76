using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Job 1: start and login (Scene_Login): Loader_Login, StartLogo, Login_Main, AppManager with its AppProcessor,
// GameServerInfo, Panel_Agreement, Popup_UpdateNotice and the language choice.
public class Job01LoginTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void LoginSceneAsTheStartBuildsItRunsToTheLoginWaitAgainstTheServer()
    {
        ScreenRig.Reset();
        Application.LoadLevel("Scene_Login");
        Assert.True(Engine.RunUntil(() => AppManager.Instance.GetState() == eAppState.LOGINWAIT, 20f));
        Assert.Equal(GameServerFixture.Url, GameServerInfo.ServerAddress);     // the server info it downloaded names the servers
        Assert.Equal("Getting language file", Localization.Get("LOGIN_MSG_LANG_FILE_DOWN_ENTER"));  // the language file merged
        Assert.Equal(GameServerInfo.clientInfo.ToString(), UnityEngine.Object.FindObjectOfType<Login_Main>().Label_VersionInfo.text);
    }

    static eGameServerInfoRequestResult? Request(string basePath = null)
    {
        string own = GameServerInfo.BasePath;
        eGameServerInfoRequestResult? result = null;
        ScreenRig.Reset();
        GameServerInfo.BasePath = basePath ?? own;
        try
        {
            GameServerInfo.ParseClientInfo();
            GameServerInfo.DoRequest(r => result = r);
            Engine.RunUntil(() => result != null, 10f);
        }
        finally { GameServerInfo.BasePath = own; }
        return result;
    }

    [Fact]
    public void ServerInfoDecidesTheUpdateStateFromTheClientVersion()
    {
        BuildInfoTarget target = BuildInfo.BUILD_TARGET;
        try
        {
            // the stand-in's server info: not-supported and newest versions 0 on both stores
            BuildInfo.BUILD_TARGET = BuildInfoTarget.android;
            Assert.Equal(eGameServerInfoRequestResult.SUCCEED, Request());
            Assert.Equal(eClientUpdateState.NEWEST, GameServerInfo.CurrentUpdateState);       // version 1 from ClientInfo
            BuildInfo.BUILD_TARGET = BuildInfoTarget.ios;
            Request();
            Assert.Equal(eClientUpdateState.INREVIEW, GameServerInfo.CurrentUpdateState);     // above the store's newest
            BuildInfo.CLIENT_VERSION = 0;
            GameServerInfo.DoRequest();
            Engine.RunUntil(() => GameServerInfo.CurrentUpdateState != eClientUpdateState.INREVIEW, 10f);
            Assert.Equal(eClientUpdateState.EXIST_FORCE_UPDATE, GameServerInfo.CurrentUpdateState);  // at the not-supported one
        }
        finally { BuildInfo.BUILD_TARGET = target; GameServerInfo.ParseClientInfo(); }
    }

    [Fact]
    public void ServerInfoThatIsMissingOrUnreadableFailsTheRequestOnce()
    {
        string dir = Path.Combine(Path.GetTempPath(), "t2-info-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Dev"));
        Assert.Equal(eGameServerInfoRequestResult.FAILED_NO_RESPONSE, Request(new Uri(dir).AbsoluteUri + "/nowhere/"));

        File.WriteAllBytes(Path.Combine(dir, "Dev", "serverinfo.json"), ServerInfoCryptoGraphy.Encrypt(Encoding.UTF8.GetBytes("{\"serverAddress\":")));
        var results = new System.Collections.Generic.List<eGameServerInfoRequestResult>();
        string own = GameServerInfo.BasePath;
        GameServerInfo.BasePath = new Uri(dir).AbsoluteUri + "/";
        try
        {
            GameServerInfo.DoRequest(results.Add);
            Engine.RunUntil(() => results.Count > 0, 10f);
            Engine.RunFrames(3);
        }
        finally { GameServerInfo.BasePath = own; }
        Assert.Equal(new[] { eGameServerInfoRequestResult.FAILED_INCORRECT_DATA }, results);   // not followed by a success
    }

    [Fact]
    public void FirstStartTakesTheDeviceLanguageOnlyWhenTheGameKnowsItAndKeepsTheChoiceAfter()
    {
        SystemLanguage device = Application.systemLanguage;
        string language = Localization.language;
        try
        {
            Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English,Korean\nOK,OK,확인"), true);
            foreach (var (lang, chosen) in new[] { (SystemLanguage.Thai, "English"), (SystemLanguage.Korean, "Korean") })
            {
                ScreenRig.Reset();
                Application.systemLanguage = lang;
                Program.Root(typeof(StartLogo), null);
                Engine.Step();
                Assert.Equal(chosen, Localization.language);
                Assert.Equal(chosen, DataManager.GetData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE));
            }
            Application.systemLanguage = SystemLanguage.Thai;       // a later start keeps the saved choice
            Program.Root(typeof(StartLogo), null);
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
        panel.OnButton_CheckboxLeft();
        panel.OnButton_OK();
        Engine.RunFrames(3);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Contains(Localization.Get("POPUP_NEED_AGREEMENT"), ScreenRig.PopupTexts());
        Assert.Equal(eAppState.NONE, AppManager.Instance.GetState());      // no server info asked for yet
        panel.OnButton_CheckboxRight();
        panel.OnButton_OK();
        Assert.False(panel.Checkbox_Left.value || panel.Checkbox_Right.value);   // unticked for a next showing
        Assert.True(Engine.RunUntil(() => AppManager.Instance.GetState() == eAppState.LOGINWAIT, 20f));
        Assert.Equal(1, DataManager.GetData_Byte("Agreement"));
        Localization.language = "English";
    }

    [Fact]
    public void UpdateNoticeTickedNotTodayStaysHiddenUntilTheNextDay()
    {
        ScreenRig.Reset();
        Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<Global_UpdateNoticeTable>.Instance, "DATAROW\t1\t0\t0\t\t0\t0\t1"));
        Program.Root(typeof(Loader), null);
        PanelManager.CreatePanel(Program.Prefab(typeof(UIPanel), typeof(Popup_UpdateNotice)), "Popup_UpdateNotice");
        var notice = PanelManager.GetPanel("Popup_UpdateNotice").GetComponent<Popup_UpdateNotice>();
        Popup_UpdateNotice.ShowPopup();
        Assert.True(notice.gameObject.activeSelf);
        notice.OnBtn_Close();
        Popup_UpdateNotice.ShowPopup();
        Assert.True(notice.gameObject.activeSelf);                      // closed without the tick: shown again
        notice.Button_Check.SetButton(true);
        notice.OnBtn_Close();
        Popup_UpdateNotice.ShowPopup();
        Assert.False(notice.gameObject.activeSelf);
        Assert.Equal(DateTime.UtcNow.ToString("yyyyMMdd"), DataManager.GetData_String("NOT_TODAY_UPDATE_NOTICE"));
    }
}
