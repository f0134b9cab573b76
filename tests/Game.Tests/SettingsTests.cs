using UnityEngine;
using Xunit;

// The settings: Panel_MainSetting and MainSetting_*, options saved through DataManager and sent to the game
// server on close, channel linking through AppManager/AppProcessor.ConnectToChannel, and the licence view (Popup_License
// on the stage map), whose licence check stays in force.
public class SettingsTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby with its settings panel, opened as the lobby's settings button does, for a logged-in player past the
    /// lobby's intro tutorial.</summary>
    static Panel_MainSetting OpenSettings(bool fresh = true)
    {
        // With fresh false nothing is reset: the login, player data and options saved by the
        // earlier call carry over.
        if (fresh)
        {
            GameServerFixture.LoggedIn();
            ScreenRig.LoginData();
            CommonDataCenter.m_userInfo.gameNick = "Golfer";
            // Written to the save file before the scene loads, so the lobby can read this byte,
            // keyed by the nickname set just above, as it starts.
            DataManager.PutData_Byte("Golfer", 1);
            DataManager.Save();
        }
        Application.LoadLevel("Scene_MainGlobal");
        // Three frames let the lobby build its panels, because Main_Main must exist before its
        // settings button can be tapped.
        Engine.RunFrames(3);
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>(), "OnBtn_Setting"));
        Engine.RunFrames(2);
        return PanelManager.GetPanel("Panel_MainSetting").GetComponent<Panel_MainSetting>();
    }

    [Fact]
    public void TurningPushOffIsSavedAndTheServersAnswerOnCloseClosesThePanel()
    {
        Panel_MainSetting settings = OpenSettings();
        MainSetting_Game game = settings.mainSetting_Game;
        Assert.Equal(Localization.Get("MAIN_SETTING_OPTION_ACCEPT"), game.Text_PushMsg.text);   // never saved: allowed

        Assert.True(ScreenRig.Tap(game, "OnButton_Push", game.Btn_PushMsg));
        // A stored 1 is the off state, as the label switching to REJECT below shows.
        Assert.Equal(1, DataManager.GetData_Byte(MainSetting_Game.KEY_SETTING_ALLOW_NOTICE_PUSH));
        Assert.Equal(1, DataManager.GetData_Byte(MainSetting_Game.KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH));   // follows push outside Korea
        Assert.Equal(Localization.Get("MAIN_SETTING_OPTION_REJECT"), game.Text_PushMsg.text);
        Assert.False(game.Btn_NightPushMsg.isEnabled);

        // Set to true first, so the false read after the close can only come from the close's
        // handling of the push choice.
        CommonDataCenter.m_AllowPush = true;
        Assert.True(ScreenRig.Tap(settings, "OnBtn_Close"));
        Assert.True(PanelManager.PanelVisible("Panel_MainSetting"));   // stays up until the server has the settings
        Assert.True(ScreenRig.Await("LOBBY/ChangeGameSetting"));
        Assert.False(PanelManager.PanelVisible("Panel_MainSetting"));
        Assert.False(CommonDataCenter.m_AllowPush);
        Assert.Equal(Localization.language, DataManager.GetData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE));
    }

    [Fact]
    public void SoundOptionsSavedOnCloseAreReadBackByTheNextLobby()
    {
        Panel_MainSetting settings = OpenSettings();
        MainSetting_Game game = settings.mainSetting_Game;
        Assert.Equal(Localization.Get("ALL_TITLE_BUTTON_ON"), game.Text_BGM.text);
        Assert.Equal(1f, game.Slider_BGM.value);

        // Toggling from on stores 1, the off state, which the reopened lobby shows as OFF.
        Assert.True(ScreenRig.Tap(game, "OnToggle_BGM", game.Btn_BGM));
        Assert.Equal(1, DataManager.GetData_Byte(MainSetting_Game.KEY_SETTING_BGM));
        Assert.False(game.Slider_BGM.collider.enabled);   // no volume while the music is off
        game.Slider_EffectSound.value = 0.25f;
        // The handler is called after the value is set so that it stores 0.25, which the reopened
        // lobby must show exactly.
        game.OnSlider_EffectSound();
        ScreenRig.Tap(settings, "OnBtn_Close");
        Assert.True(ScreenRig.Await("LOBBY/ChangeGameSetting"));
        // Reopened on the same save file and login, so the values shown come from what the close
        // saved.
        game = OpenSettings(false).mainSetting_Game;
        Assert.Equal(Localization.Get("ALL_TITLE_BUTTON_OFF"), game.Text_BGM.text);
        Assert.False(game.Slider_BGM.collider.enabled);
        Assert.Equal(0.25f, game.Slider_EffectSound.value);
    }

    [Fact]
    public void FacebookLinksAndUnlinksFromTheInfoTabAndStrayResultsAreIgnored()
    {
        Panel_MainSetting settings = OpenSettings();
        ScreenRig.Tap(settings, "OnBtn_Info");
        MainSetting_Info info = settings.mainSetting_Info;
        Assert.True(info.gameObject.activeSelf);
        Assert.False(settings.mainSetting_Game.gameObject.activeSelf);
        // fb_press marks an unlinked channel and fb_normal a linked one, as the sprite changes
        // after each tap show.
        Assert.Equal("fb_press", info.Btn_Facebook.normalSprite);

        Assert.True(ScreenRig.Tap(info, "OnBtn_Facebook", info.Btn_Facebook));
        Engine.RunFrames(3);
        Assert.True(AppManager.Instance.IsSignedFacebook);
        Assert.Equal("fb_normal", info.Btn_Facebook.normalSprite);
        Assert.Equal(new[] { Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE_NO_RESTART") }, ScreenRig.PopupTexts());
        // The success popup is confirmed so that the stray result below can be checked against no
        // popup at all.
        Object.FindObjectOfType<Popup1>().OnButton_Confirm();

        info.OnSuccessed_ConnectChannel();   // a result for a request made elsewhere
        Assert.Empty(ScreenRig.PopupTexts());

        // A second tap on the now linked channel unlinks it.
        Assert.True(ScreenRig.Tap(info, "OnBtn_Facebook", info.Btn_Facebook));
        Engine.RunFrames(3);
        Assert.False(AppManager.Instance.IsSignedFacebook);
        Assert.Equal("fb_press", info.Btn_Facebook.normalSprite);
        Assert.Equal(new[] { Localization.Get("POPUP_SUCCESS_DISCONNECT_CHANNEL") }, ScreenRig.PopupTexts());
    }

    [Fact]
    public void OnIPhoneTheGameCenterBoardsShowWithoutLinkingGooglePlay()
    {
        // Set before the lobby opens, so the info tab builds its iPhone buttons; finally puts
        // Android back for the tests after.
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            OpenSettings();
            // Linked between the two openings, so the reopened info tab already finds Game Center
            // linked.
            NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, (r, o) => { });   // linked at an earlier sign-in
            Panel_MainSetting settings = OpenSettings(false);
            ScreenRig.Tap(settings, "OnBtn_Info");
            MainSetting_Info info = settings.mainSetting_Info;
            Assert.Equal("apple_normal", info.Btn_GameCenter.normalSprite);
            Assert.True(info.Btn_Achievement.activeSelf);

            Assert.True(ScreenRig.Tap(info, "OnBtn_Achievement"));
            Assert.True(ScreenRig.Await("MISSION/ProgressMissionInfoGet"));
            Assert.True(ScreenRig.Tap(info, "OnBtn_Leaderboard"));
            Assert.True(ScreenRig.Await("RANKING/GetLeaderBoardInfo"));
            Assert.False(AppManager.Instance.IsSignedGooglePlay);
        }
        finally { Application.platform = RuntimePlatform.Android; }
    }

    static StageGlobal_Main OpenMapWithLicenceView(int licences)
    {
        GameServerFixture.LoggedIn();
        ScreenRig.LoginData();
        var stage = CommonDataCenter.m_GlobalStageModeData;
        stage.aquired_license = licences;
        stage.reward_max = 1000;
        // The charge is measured against server time, so the clock is fixed before the standard
        // time is set from it.
        Time_Handler.ServerTime = System.DateTime.UtcNow;
        stage.reward_standard_time = Time_Handler.ServerTime.AddHours(-13);   // longer than the 12 hours a full charge takes
        Application.LoadLevel("Scene_GameChoice");
        Engine.RunFrames(3);
        Assert.True(ScreenRig.Tap(StageGlobal_Main.instance, "OnBtn_License"));
        return StageGlobal_Main.instance;
    }

    [Fact]
    public void LicenceGoldChargesOnlyForALicenceHolderAndAnEmptyChargeCannotBeClaimed()
    {
        StageGlobal_Main map = OpenMapWithLicenceView(1);
        var view = PanelManager.GetPanel("Popup_License").GetComponent<Popup_License>();
        // A full charge shows reward_max, formatted with N0 so that the check follows the running
        // culture's digit grouping.
        Assert.Equal(string.Format("{0:N0}", 1000), map.label_Goldbox.text);
        Assert.True(map.sprite_GoldNoti.activeSelf);
        view.OnBtn_GetLicenseReward();
        Assert.True(ScreenRig.Await("GAME/GiveLicenceReward"));
        Assert.True(ScreenRig.Tap(view, "OnBtn_ViewLicense"));
        var licences = PanelManager.GetPanel("Popup_ViewLicense").GetComponent<Popup_ViewLicense>();
        Assert.True(licences.gameObject.activeSelf);
        Assert.Equal("[FFFF00]1[FFFFFF] / 3", licences.Text_ClearLicenseTotal.text);   // of the three shipped licences

        // A fresh login with no licence, so the box holds no gold.
        map = OpenMapWithLicenceView(0);
        view = PanelManager.GetPanel("Popup_License").GetComponent<Popup_License>();
        Assert.Equal("0", map.label_Goldbox.text);
        Assert.False(map.sprite_GoldNoti.activeSelf);
        Assert.False(view.Btn_Reward.isEnabled);
        // Called directly because the reward button is disabled; the handler itself must refuse,
        // showing a popup and sending no request.
        view.OnBtn_GetLicenseReward();
        Engine.RunFrames(3);
        Assert.Equal(new[] { Localization.Get("STAGE_LICENSE_ERROR_NOT_EXIST") }, ScreenRig.PopupTexts());
        Assert.DoesNotContain("GAME/GiveLicenceReward", ScreenRig.Requests);
    }
}
