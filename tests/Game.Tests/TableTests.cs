using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Shared;
using UnityEngine;
using Xunit;

// Tables and resources: TableLoader (with TableCryptoGraphy), ResourceDownloadManager, ResourceManager, CDNImageDrawer and
// DataManager, as the login (Login_Main) runs them against the game server stand-in's CDN.
public class TableTests : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// The login state is a private field, so it is read through reflection; State compares enum
    /// values numerically, so `&gt;=` means "reached at least this stage".
    /// </summary>
    static readonly FieldInfo loginState = typeof(Login_Main).GetField("_loginState", BindingFlags.Instance | BindingFlags.NonPublic);

    static eLoginMainState State()
    {
        // With no Login_Main in the scene, for example after the login has moved on, State reports
        // NONE instead of failing.
        var login = UnityEngine.Object.FindObjectOfType<Login_Main>();
        return login == null ? eLoginMainState.NONE : (eLoginMainState)loginState.GetValue(login);
    }

    /// <summary>What the stand-in logged (its requests) while the code ran.</summary>
    internal static string Heard(Action run)
    {
        // The old writer is kept so the finally block can restore it even when an assertion inside
        // run throws; the synchronized wrapper lets writers on other threads share the buffer.
        TextWriter console = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(heard));
        try { run(); }
        finally { Console.SetOut(console); }
        return heard.ToString();
    }

    /// <summary>The login scene started as a fresh process starts it (tables not loaded yet), run for a while.</summary>
    static bool Start(Func<bool> until, float seconds = 20f)
    {
        // Without this reset, a loader left finished by an earlier test would skip the table fetch
        // that the tests count.
        TableLoader.m_bFinished = false;
        Application.LoadLevel("Scene_Login");
        return Engine.RunUntil(until, seconds);
    }

    /// <summary>The stand-in serving a changed copy of its files for the time of the run; what it logged.</summary>
    internal static string Served(Action<string> change, Action run)
    {
        string own = GameServerStandIn.Program.Files;
        // The "N" format gives 32 hex digits with no dashes, so each call gets its own folder and
        // runs never share a copy.
        string copy = Path.Combine(Path.GetTempPath(), "t5-files-" + Guid.NewGuid().ToString("N"));
        // Every file is copied recursively with its relative path kept, and each target directory
        // is created first, because File.Copy does not create it.
        foreach (string f in Directory.GetFiles(own, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(copy, Path.GetRelativePath(own, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        change(copy);
        GameServerStandIn.Program.Files = copy;
        try { return Heard(run); }
        finally { GameServerStandIn.Program.Files = own; }
    }

    static string Without(string file, Action run)
    {
        // Single throws unless the name matches exactly one file, so a wrong name fails the setup
        // instead of serving an unchanged copy.
        return Served(dir => File.Delete(Directory.GetFiles(dir, file, SearchOption.AllDirectories).Single()), run);
    }

    [Fact]
    public void FirstStartLoadsTheTableBundleAndSavesTheResourcesASecondStartUsesTheSavedOnes()
    {
        ScreenRig.Reset();
        string first = Heard(() => Assert.True(Start(() => State() >= eLoginMainState.WEB_VIEW_ENTER)));
        Assert.True(TableLoader.IsInitialized());
        Assert.NotNull(ResourceVersionTable.GetResourceVersionInfo("SoundBundle", eResourceTarget.Android, eResourceGroup.Sound));
        Assert.True(SoundBundle.isLoaded());
        Assert.Contains("/table/table_bundle.bytes", first);
        // The CDN path has an "android" folder, but the saved name has none, so the saved file is
        // looked up without the platform folder.
        string served = Path.Combine(GameServerStandIn.Program.Files, "game", "Dev", "resource", "sound", "android", "SoundBundle.khs");
        Assert.True(DataManager.LoadFile("resource/sound/SoundBundle.khs", out byte[] saved));
        Assert.Equal(File.ReadAllBytes(served), saved);
        Assert.True(DataManager.LoadFile("resource/characterani/MaleCharacterAni.bmj", out _));
        Assert.True(DataManager.LoadFile("resource/character/Char_Arang.ara", out _));      // a model and a costume of each table row
        Assert.True(DataManager.LoadFile("resource/costume/Hair_B02.psw", out _));

        // Engine.Reset would change the root folder; putting it back makes DataManager.Load read
        // the files saved by the first start.
        string root = Application.rootFolder;
        Engine.Reset();
        Application.rootFolder = root;   // the same device
        DataManager.Load();
        string second = Heard(() => Assert.True(Start(() => State() >= eLoginMainState.WEB_VIEW_ENTER)));
        Assert.Contains("/table/table_bundle.bytes", second);          // the tables each start (no table version in Dev)
        Assert.DoesNotContain("/game/Dev/resource/", second);                // the resources from the saved files
        Assert.True(SoundBundle.isLoaded());
    }

    [Fact]
    public void ABundleLackingATableIsFetchedAgainThenTheLoginStopsWithTheTableError()
    {
        ScreenRig.Reset();
        string heard = Without("Global_UpdateNotice.txt", () =>
            Assert.True(Start(() => ScreenRig.PopupTexts().Contains(Localization.Get("ERR_TABLE_NETWORK_FAIL")))));
        // Two bundle requests means the first download plus one refetch after a table turns out to
        // be missing, and no third before the error.
        Assert.Equal(2, Regex.Matches(heard, "table_bundle.bytes -> ").Count);
        // Running extra frames shows the login stays in its table state while the popup is up,
        // instead of going on.
        Engine.RunFrames(10);
        Assert.Equal(eLoginMainState.RESOURCE_TABLE_DOWN, State());
        Assert.False(TableLoader.IsInitialized());
    }

    [Fact]
    public void AReloadOfABundleLackingATableKeepsTheRowsTheGameHadOfIt()
    {
        ScreenRig.Reset();
        StageTests.Lobby(3);
        // The row is taken before the reload so Assert.Same can check that the same object is
        // kept, not an equal copy.
        GlobalMapInfo map = Global_MapTable.GetGlobalMapInfo(701);
        Without("Global_Map.txt", () =>
        {
            TableLoader.Reload();   // as a resource of another version has it
            Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Contains(Localization.Get("ERR_TABLE_NETWORK_FAIL")), 20f));
        });
        Assert.Same(map, Global_MapTable.GetGlobalMapInfo(701));   // until the popup's login loads them again
    }

    [Fact]
    public void ALoginWhoseBundleLacksAStageTableKeepsTheStagesAnEarlierLoginLoaded()
    {
        ScreenRig.Reset();
        ScreenRig.Tables();   // an earlier login's tables
        Without("Global_StageStep.txt", () =>
            Assert.True(Start(() => ScreenRig.PopupTexts().Contains(Localization.Get("ERR_TABLE_NETWORK_FAIL")))));
        Assert.False(TableLoader.IsInitialized());
        Assert.NotNull(Global_StageTable.Instance.GetStepInfo(111010));   // not the failed reload's empty staging
        Assert.NotNull(Global_StageTable.Instance.GetThemeInfo(110000));
    }

    [Fact]
    public void AThemesWindGaugeOptionIsFoundBehindItsOwnAbility()
    {
        ScreenRig.Reset();
        // The run passed to Served is ScreenRig.Tables, so the tables load from the copy with the
        // extra row appended.
        Served(dir => File.AppendAllText(Path.Combine(dir, "table", "Global_StageTheme.txt"),   // a wind row merged into theme 110000
            "\nDATAROW\t110001\tWIND\tWIND\tWIND\tw\tw\tw\tw\t0\t0\tWIND\t0\t48\t23\t23\t23\t105\tw\n"), ScreenRig.Tables);
        StageThemeInfo theme = Global_StageTable.Instance.GetThemeInfo(110000);
        Assert.Equal(new[] { 2, 3 }, theme.WindOption(eThemeLevel.LICENCE_1));
        Assert.Equal(new[] { 10, 5 }, theme.WindOption(eThemeLevel.BATTLE));
        // One ability at LICENCE_1 shows the wind row gives options to theme 110000 without adding
        // another ability.
        Assert.Single(theme.GetThemeAbility(eThemeLevel.LICENCE_1));
    }

    [Fact]
    public void AResourceMissingOnTheCdnIsAskedForThreeTimesThenTheLoginStopsWithTheResourceError()
    {
        ScreenRig.Reset();
        string heard = Without("MaleCharacterAni.bmj", () =>
            Assert.True(Start(() => ScreenRig.PopupTexts().Contains(Localization.Get("POPUP1_39")))));
        // Exactly three 404 lines for the one missing file gives the retry count; the female
        // animation being saved shows the other downloads went through.
        Assert.Equal(3, Regex.Matches(heard, "MaleCharacterAni.bmj -> 404").Count);
        Assert.True(DataManager.LoadFile("resource/characterani/FemaleCharacterAni.bmj", out _));
        Assert.False(DataManager.LoadFile("resource/characterani/MaleCharacterAni.bmj", out _));
        Engine.RunFrames(10);
        Assert.Equal(eLoginMainState.RESOURCE_DOWN, State());          // no further until the popup sends it to login
    }

    [Fact]
    public void CdnImagesAreDrawnFromTheServedFileAndAMissingOneIsGivenUpQuietly()
    {
        // a 40x30 PNG's head after the 4-byte version the resource files start with
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 40, 0, 0, 0, 30, 8, 6, 0, 0, 0, 0, 0, 0, 0 };
        GameObject parent = null, drawn = null, missing = null;
        ScreenRig.Reset();
        string heard = Served(dir =>
        {
            // The row's size column is png.Length (33), the PNG bytes alone, while the file
            // written below is 37 bytes with its 4-byte version in front.
            File.AppendAllText(Path.Combine(dir, "table", "ResourceVersion.txt"), "\nHole7\t1\t0\t1\t" + png.Length + "\t3\t6\n");
            Directory.CreateDirectory(Path.Combine(dir, "game", "Dev", "resource", "image"));
            // BitConverter.GetBytes(1) gives the 4-byte version that goes in front of the PNG
            // head.
            File.WriteAllBytes(Path.Combine(dir, "game", "Dev", "resource", "image", "Hole7.moo"), BitConverter.GetBytes(1).Concat(png).ToArray());
        }, () =>
        {
            Program.Root(typeof(ResourceManager), null);
            ScreenRig.Tables();
            parent = new GameObject("Hole");
            // Depth 3 is passed here so it can be checked on the texture; the missing image is
            // drawn with the default.
            drawn = CDNImageDrawer.instance.MakeHoleImageObject("Hole7", CDNImageDrawer.eHoleImageDrawerType.WHOLE, parent, 3);
            missing = CDNImageDrawer.instance.MakeHoleImageObject("Hole8", CDNImageDrawer.eHoleImageDrawerType.WHOLE, parent);
            Assert.True(Engine.RunUntil(() => drawn.GetComponent<UITexture>() != null, 10f));
            // The condition is never true, so this runs a full second, giving Hole8's three
            // attempts time to be logged before the log is read.
            Engine.RunUntil(() => false, 1f);
        });
        UITexture t = drawn.GetComponent<UITexture>();
        // The 40×30 size is read from the width and height fields of the PNG header above.
        Assert.Equal((40, 30, 3), (t.mainTexture.width, t.mainTexture.height, t.depth));
        Assert.True(DataManager.LoadFile("resource/image/Hole7.moo", out _));
        Assert.Equal(3, Regex.Matches(heard, "Hole8.moo -> 404").Count);
        Assert.Null(missing.GetComponent<UITexture>());
        Assert.Empty(ScreenRig.PopupTexts());
    }

    /// <summary>
    /// Sets up the server and tables, opens the map choice scene, taps its map download button and
    /// returns the popup that opens.
    /// </summary>
    static Popup_ResourceDownload MapsDownloadOpened()
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        ScreenRig.Tables();
        Application.LoadLevel("Scene_GameChoice");
        Engine.RunFrames(3);
        Assert.True(ScreenRig.Tap(StageGlobal_Main.instance, "OnBtn_MapDownload"));
        return PanelManager.GetPanel("Panel_ResourceDownload").GetComponent<Popup_ResourceDownload>();
    }

    [Fact]
    public void TheMapsDownloadButtonFetchesAThemesMapsIntoTheSaveFolder()
    {
        ResourceDown_Item theme = MapsDownloadOpened().parent.GetComponentInChildren<ResourceDown_Item>();
        Assert.True(ScreenRig.Tap(theme, "OnBtn_Download"));   // theme 110000's three maps, with the disk's room checked
        Popup2 ask = UnityEngine.Object.FindObjectOfType<Popup2>();
        Assert.NotNull(ask);   // asks, not refuses for want of room
        Assert.True(ScreenRig.Tap(ask, "OnButton_Confirm"));
        // The test waits for the theme's last map, 703, then checks that the first one, 701, was
        // saved too.
        Assert.True(Engine.RunUntil(() => DataManager.LoadFile("resource/ground/map703.hsd", out _, false), 10f));
        Assert.True(DataManager.LoadFile("resource/ground/map701.hsd", out _, false));
    }

    [Fact]
    public void ClosingTheMapsDownloadOnItsLastMapAndGoingOnFinishesIt()
    {
        var popup = MapsDownloadOpened();
        Assert.True(ScreenRig.Tap(popup.parent.GetComponentInChildren<ResourceDown_Item>(), "OnBtn_Download"));
        Assert.True(ScreenRig.Tap(UnityEngine.Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
        // The remaining count reaches 0 as soon as the last map is taken, so the finish popup must
        // not show until that map has arrived.
        Assert.True(Engine.RunUntil(() => popup.get_remained_map_num() == 0, 10f));   // the theme's last map on its way
        Assert.DoesNotContain(Localization.Get("STAGE_RESOURCE_FINISH"), ScreenRig.PopupTexts());
        Assert.True(ScreenRig.Tap(popup, "OnBtn_Close"));
        Popup2 ask = UnityEngine.Object.FindObjectOfType<Popup2>();
        Assert.Equal(Localization.Get("STAGE_RESOURCE_CANCLE"), ask.contentLabel.text);
        Assert.True(ScreenRig.Tap(ask, "OnButton_Cancel"));   // go on
        Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Contains(Localization.Get("STAGE_RESOURCE_FINISH")), 10f));
        Assert.True(DataManager.LoadFile("resource/ground/map703.hsd", out _, false));
    }

    [Fact]
    public void GoingOnWithTheMapsDownloadWhileAMapIsOnItsWayFetchesEachMapAndFinishes()
    {
        var popup = MapsDownloadOpened();
        Assert.True(ScreenRig.Tap(popup.parent.GetComponentInChildren<ResourceDown_Item>(), "OnBtn_Download"));
        Assert.True(ScreenRig.Tap(UnityEngine.Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
        Assert.True(ScreenRig.Tap(popup, "OnBtn_Close"));   // map 701 on its way
        Assert.True(ScreenRig.Tap(UnityEngine.Object.FindObjectOfType<Popup2>(), "OnButton_Cancel"));   // go on: map 702 asked for beside it
        Assert.True(Engine.RunUntil(() => new[] { 701, 702, 703 }.All(m => DataManager.LoadFile("resource/ground/map" + m + ".hsd", out _, false)), 10f));
        Assert.Contains(Localization.Get("STAGE_RESOURCE_FINISH"), ScreenRig.PopupTexts());
    }

    [Fact]
    public void TheNextLobbyReadsTheCharactersClubFromTheSavedFile()
    {
        // The first lobby fetches the club from the CDN and saves it, so the next start has a file
        // to read it from.
        string first = Heard(() => ShopTests.NewPlayerInLobby());   // the first lobby fetches the club the character holds
        Assert.Contains("/resource/club/android/M_Basic_wd.kkr", first);
        Assert.True(DataManager.LoadFile("resource/club/M_Basic_wd.kkr", out _, false));
        string root = Application.rootFolder;
        Engine.Reset();
        Application.rootFolder = root;   // the same device, started again
        DataManager.Load();
        string next = Heard(() =>
        {
            Assert.True(Start(() => Application.loadedLevelName == "Scene_MainGlobal"));
            Engine.RunFrames(30);   // the lobby's character takes its club
        });
        // No club request after the restart shows the lobby read the saved file.
        Assert.DoesNotContain("/resource/club/", next);
    }

    [Fact]
    public void AMapDownloadRefusesASecondOneAndClosingItAsksThenCancels()
    {
        ScreenRig.Reset();
        Program.Root(typeof(ResourceManager), null);
        PanelManager.SetCamera();
        // The object stays inactive while its components are added; Unity does not run Awake on an
        // inactive object, so the popup's Awake runs only after its tweens are there.
        var go = new GameObject("Popup_ResourceDownload");
        go.SetActive(false);
        go.AddComponent<TweenScale>();
        go.AddComponent<TweenAlpha>();
        var popup = go.AddComponent<Popup_ResourceDownload>();
        go.SetActive(true);
        var maps = new System.Collections.Generic.Queue<int>(new[] { 101, 102, 103 });
        var more = new System.Collections.Generic.Queue<int>(new[] { 104 });
        // The first queue of three starts downloading and one map is taken off it, leaving 2
        // remaining; a second queue is refused while this one runs.
        Assert.True(popup.Download_Map(ref maps));
        Assert.False(popup.Download_Map(ref more));
        Assert.Equal(2, popup.get_remained_map_num());
        popup.OnBtn_Close();                        // while downloading: asks first
        Assert.True(go.activeSelf);
        // Both lists are sorted, so the two popups can be open in either order.
        Assert.Equal(new[] { Localization.Get("STAGE_RESOURCE_DOWNLOADING"), Localization.Get("STAGE_RESOURCE_CANCLE") }.OrderBy(t => t), ScreenRig.PopupTexts().OrderBy(t => t));
        // Confirming the cancel question clears the queue, which the count of 0 and the cancelled
        // popup show.
        UnityEngine.Object.FindObjectOfType<Popup2>().OnButton_Confirm();
        Assert.Equal(0, popup.get_remained_map_num());
        Assert.Contains(Localization.Get("STAGE_RESOURCE_CANCLED"), ScreenRig.PopupTexts());
    }
}
