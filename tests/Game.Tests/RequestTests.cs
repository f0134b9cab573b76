using System;
using System.Linq;
using System.IO;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Game-server requests: PacketManager.SendMsgAndWaitResponse with the packet JSON (LitJson, PacketEncrypt,
// compression), the error reports and error popups, as the screens send through it.
public class RequestTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void TransitAfterLoginAsksForThePlayerItemListsAndEventsThenOpensTheSceneTheServerNames()
    {
        GameServerFixture.LoggedIn();
        UserInfo before = CommonDataCenter.m_userInfo;
        string heard = TableTests.Heard(() =>
        {
            CommonDataCenter.SendTransitScene();
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 20f));
        });
        string[] sent = ScreenRig.Requests;
        Assert.Equal("LOBBY/GetPlayerInfo", sent[0]);
        Assert.Equal(8, sent.Skip(1).TakeWhile(r => r.StartsWith("ITEM/GetUser")).Distinct().Count());
        Assert.Equal("LOBBY/TransitScene", sent[9]);
        Assert.Equal(new[] { "EVENT/GetEventList", "GAME/GetStageProgress" }, sent.Skip(10).Take(2));    // the lobby's events and the stages
        Assert.Contains("POST LOBBY/GetPlayerInfo <- CS_GetPlayerInfo {", heard);   // the server read the sealed request
        Assert.NotSame(before, CommonDataCenter.m_userInfo);                          // the answer read back
    }

    /// <summary>A scene with its UI camera and popup manager, as a loader leaves it.</summary>
    static void Popups()
    {
        Program.Root(typeof(UIPanel), null);
        PanelManager.SetCamera();
    }

    [Fact]
    public void AnErrorCodeInTheAnswerIsShownAndReportedAndTheTransitStops()
    {
        GameServerFixture.LoggedIn();
        Popups();
        var refused = new SC_GetPlayerInfo();
        refused.error_info.error_code = eErrorCode.ERR_NOT_EXISTS_USER_DATA;
        GameServerFixture.Answers(("LOBBY/GetPlayerInfo", refused));
        CommonDataCenter.SendTransitScene();
        Assert.True(ScreenRig.Await("LOBBY/GetPlayerInfo"));
        Assert.Equal(new[] { Localization.Get("ERR_NOT_EXISTS_USER_DATA") }, ScreenRig.PopupTexts());
        Assert.Equal(new[] { "LOBBY/GetPlayerInfo", "LOG/ClientReport" }, ScreenRig.Requests);
        Assert.True(ScreenRig.Logged("error report ERR_NOT_EXISTS_USER_DATA"));
    }

    [Fact]
    public void ADeadServerEndsTheRequestQuietlyAndFreesItsUrlForTheNextTry()
    {
        GameServerFixture.LoggedIn();
        Popups();
        // no server there (an http address would reach the stand-in through start's proxy setting)
        GameServerInfo.ServerAddress = new Uri(Path.Combine(Path.GetTempPath(), "t5-" + Guid.NewGuid().ToString("N"))).AbsoluteUri + "/";

        CommonDataCenter.SendTransitScene();
        var shop = UnityEngine.Object.Instantiate(Program.Prefab(typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha), typeof(Panel_CashShop))).GetComponent<Panel_CashShop>();
        shop.CheckMaxiumAsset(1, 1);
        shop.CheckMaxiumAsset(1, 1);   // the same page while the first waits: dropped
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Assert.Equal(new[] { "LOBBY/GetPlayerInfo", "ITEM/GetUserAsset" }, ScreenRig.Requests);
        Assert.True(ScreenRig.Logged("duplicate request dropped"));
        Assert.Empty(ScreenRig.PopupTexts());
        Assert.Equal("Scene_Empty", Application.loadedLevelName);   // as the login left it

        shop.CheckMaxiumAsset(1, 1);   // the failed one no longer holds the page
        Engine.RunFrames(3);
        Assert.Equal(2, ScreenRig.Requests.Count(r => r == "ITEM/GetUserAsset"));
    }
}
