/*
 * Drives the story-script flow end to end. Tables are parsed from tab-separated text through a
 * context that hands back one row string. The manager and its panel are built by rooting the
 * loader, and tests then step through pages with next taps and frame runs. The sequencer tests
 * build a sequencer by hand, with a timeline container under it and events under that, then
 * advance frames to check fire times and the auto-play delay. The tests share the global game
 * mode, the story manager singleton and the engine clock, so each resets the rig or engine first.
 */
using System;
using Shared;
using UnityEngine;
using Xunit;

// Story scripts: Global_StoryScriptTable, StoryScriptManager opening Panel_StoryScript (from a licence's hole on the
// map), StoryScriptUI pages, and the US* sequencer events a cut-scene fires (started by AutoPlaySequence, as in the AI match).
public class StoryTests
{
    /// <summary>
    /// LoadFile ignores the names asked for and returns the whole Text as a single row, so one
    /// string can serve as any table file. IsCompleted always reports success with no failures, and
    /// the other members do nothing.
    /// </summary>
    internal class StoryFile : IScriptContext   // a table file's text, as TableLoader hands it over (the course objects' tests load their course with it)
    {
        public string Text;
        public string PhysicalPath => "";
        public bool LoadFile(string[] sourceName, out string[] rows) { rows = new[] { Text }; return true; }
        public bool IsCompleted(out string[] failed) { failed = new string[0]; return true; }
        public void Regist(IScriptTable table) { }
        public void WriteLog(string msg) { }
    }

    /// <summary>
    /// Twelve tab-separated columns. The first cell is the row marker, then show type, index and
    /// page sequence, so every DATAROW must keep this count and order.
    /// </summary>
    const string Header = "HEAD\tshow\tindex\tseq\tdraw\tname\tdesc\timg\tflip\tanim\tanimName\tvib\n";
    /// <summary>
    /// Story START_GAME 5 with two pages: page 1 is SMALL and page 2 is BIG_LEFT with flip 1, both
    /// without animation.
    /// </summary>
    const string TwoPages = Header
        + "DATAROW\tSTART_GAME\t5\t1\tSMALL\tCADDIE\tSTORY_HELLO\t\t0\tNONE\t\t0\n"
        + "DATAROW\tSTART_GAME\t5\t2\tBIG_LEFT\tCADDIE\tSTORY_BYE\t\t1\tNONE\t\t0\n";

    /// <summary>
    /// Callers must still call OnReload to read the rows. Its result tells whether every row
    /// parsed.
    /// </summary>
    static Global_StoryScriptTable Load(string text)
    {
        var table = new Global_StoryScriptTable();
        table.SetContext(new StoryFile { Text = text });
        return table;
    }

    /// <summary>The login's story manager with its story panel prefab, in a scene with its UI camera, as the start builds them.</summary>
    static StoryScriptManager Manager(eGameModeGlobal mode)
    {
        // Resetting first drops the manager and panel left by an earlier test.
        ScreenRig.Reset();
        // The mode is global state that InitStory checks, and the PVP test relies on it, so it is
        // set before the manager is used.
        CommonDataCenter.GameModeGlobal = mode;
        Assert.True(Load(TwoPages).OnReload());
        // Rooting the loader builds the manager singleton and its panel, which Instance returns
        // next.
        Program.Root(typeof(Loader), null);
        return StoryScriptManager.Instance;
    }

    [Fact]
    public void ALicencesFirstVisitFromItsHoleTellsItsStoryPageByPageAndIsMarked()
    {
        StageTests.OpenLicence(3);   // licence 111000, whose shipped story has a small and a big page
        StoryScriptManager m = StoryScriptManager.Instance;
        Panel_StoryScript panel = m.GetStoryPanel();
        Assert.True(m.IsStoryActive());
        Assert.True(panel.CharacterSmall.gameObject.activeSelf);
        Assert.False(panel.CharacterLeft.gameObject.activeSelf);
        Assert.Equal("STORY_111000_1", panel.CharacterSmall.Text_Desc.text);
        // The first-visit flag is already saved as 1 while the first page shows, so it is set when
        // the story opens, not when it ends.
        Assert.Equal(1, DataManager.GetData_Byte("Golfer_FIRST_VISIT_LICENSE_111000"));

        panel.CharacterSmall.OnBtn_Next();   // the first tap finishes the typing
        Assert.True(panel.CharacterSmall.gameObject.activeSelf);
        // The second tap on a fully typed page moves on. The next page uses the left character, so
        // the small one hides.
        panel.CharacterSmall.OnBtn_Next();
        Assert.False(panel.CharacterSmall.gameObject.activeSelf);
        Assert.Equal("STORY_111000_2", panel.CharacterLeft.Text_Desc.text);
        Engine.RunFrames(60);   // typed out
        // With the text fully typed, one tap is enough, and on the last page it closes the story.
        panel.CharacterLeft.OnBtn_Next();
        Assert.False(m.IsStoryActive());
    }

    [Fact]
    public void TheSettingsIntroAgainButtonPlaysTheIntroStory()
    {
        Panel_MainGlobal main = LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Setting"));
        // Two frames let the settings panel open before its game section is tapped.
        Engine.RunFrames(2);
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Panel_MainSetting").GetComponent<Panel_MainSetting>().mainSetting_Game, "OnBtn_IntroAgain"));
        Assert.True(StoryScriptManager.Instance.IsStoryActive());
        Assert.Equal("STORY_INTRO_1", StoryScriptManager.Instance.GetStoryPanel().CharacterSmall.Text_Desc.text);   // the shipped intro's page
    }

    [Fact]
    public void InGameStoriesPlayOnlyInStageModeAndAMissingStoryCallsBackAtOnce()
    {
        StoryScriptManager m = Manager(eGameModeGlobal.PVP);
        int calls = 0;
        // In PVP mode the START_GAME story is refused. InitStory returns false, the callback is
        // not run, and isStoryExist also reports false even though row 5 exists in the table.
        Assert.False(m.InitStory(eStoryScriptShowType.START_GAME, 5, () => calls++));
        Assert.Equal(0, calls);   // blocked, not missing
        Assert.False(m.isStoryExist(eStoryScriptShowType.START_GAME, 5));
        // CLEAR_GAME 5 has no rows, so InitStory returns false but calls back at once (calls goes
        // from 0 to 1), letting a caller carry on without waiting.
        Assert.False(m.InitStory(eStoryScriptShowType.CLEAR_GAME, 5, () => calls++));
        Assert.Equal(1, calls);
        Assert.False(m.IsStoryActive());
    }

    [Fact]
    public void ABadRowFailsTheReloadNamingItsLine()
    {
        // The extra row's index cell is the word five, not a number, so OnReload returns false and
        // LastError is set.
        Global_StoryScriptTable table = Load(TwoPages + "DATAROW\tSTART_GAME\tfive\t1\tSMALL\t\t\t\t0\tNONE\t\t0\n");
        Assert.False(table.OnReload());
        Assert.EndsWith("(4번째 줄)", table.LastError);   // the file's fourth line
    }

    [Fact]
    public void ACutSceneFiresItsEventsAtTheirTimesAfterTheAutoPlayDelay()
    {
        // Resetting clears the scene and clock so the frame counts below start from zero.
        Engine.Reset();
        // The look-at event is given no target, so the cup is reached only through its HoleCup
        // tag.
        var cup = new GameObject("cup") { tag = "HoleCup" };
        // From the camera at the origin, facing within one degree of +x toward a point over x 10
        // means that point lies within about 0.17 units of height 0.
        cup.transform.position = new Vector3(10f, -1f, 0f);
        var rig = new GameObject("rig");
        var cam = new GameObject("cam");
        var seq = new GameObject("seq").AddComponent<USSequencer>();
        var line = new GameObject("line").AddComponent<USTimelineContainer>();
        // The events are found through the hierarchy: the timeline sits under the sequencer and
        // the events sit under the timeline.
        line.transform.SetParent(seq.transform, false);
        // The timeline's affected object is what its events act on, so the camera is the object
        // attached and turned.
        line.AffectedObject = cam.transform;
        var attach = new GameObject("attach").AddComponent<USAttachDetachToParentEvent>();
        attach.transform.SetParent(line.transform, false);
        // The event fires 0.5 s into the sequence, which is 1.5 s after start once the 1 s
        // auto-play delay is added.
        attach.FireTime = 0.5f;
        attach.parentObject = rig.transform;
        var look = new GameObject("look").AddComponent<USLookAtMessage>();
        look.transform.SetParent(line.transform, false);
        // No fire time is set, so it starts with the sequence. It runs for 5 s, longer than the
        // test.
        look.Duration = 5f;
        var auto = new GameObject("auto").AddComponent<AutoPlaySequence>();
        auto.sequence = seq;
        auto.delay = 1f;

        Engine.RunFrames(20);   // 0.67 s: still waiting
        Assert.False(seq.IsPlaying);
        // After 40 frames (about 1.33 s at 30 frames a second) the 1 s delay has passed and the
        // sequence plays, but only about 0.33 s of it has run.
        Engine.RunFrames(20);
        Assert.True(seq.IsPlaying);
        Assert.Null(cam.transform.parent);   // its time is not yet up
        // At 70 frames, about 2.33 s, the sequence is about 1.33 s in, past the attach event's 0.5
        // s.
        Engine.RunFrames(30);
        Assert.Equal(rig.transform, cam.transform.parent);
        Assert.True(Vector3.Angle(cam.transform.forward, Vector3.right) < 1f);   // turned to the point above the cup
    }

    [Fact]
    public void TheLobbysEditButtonPicksAStoryFromTheEditorsRowsAndPlaysIt()
    {
        Assert.True(ScreenRig.Tap(LobbyTests.Open(), "OnBtn_ShowEditUI"));
        // One step lets the edit panel build its lists.
        Engine.Step();
        Panel_StoryScript panel = StoryScriptManager.Instance.GetStoryPanel();
        StoryEditUI edit = panel.EditUI;
        // No page shows until a story is picked and played.
        Assert.False(panel.CharacterSmall.gameObject.activeSelf);
        Assert.Equal("FIRST_VISIT_LICENSE-111000", edit.Text_Info.text);   // the first type and its first story picked
        edit.WrapCotent_ShowType.transform.parent.GetComponent<UIScrollView>().MoveRelative(new Vector3(0f, 600f, 0f));   // the types dragged up six rows
        // A wrap list keeps labels only for rows in view, so the drag above is what lets Row find
        // CREATE_CHARACTER.
        Assert.True(UICamera.Click(Row(edit.WrapCotent_ShowType, "CREATE_CHARACTER")));
        Assert.True(UICamera.Click(Row(edit.WrapCotent_Index, "0")));
        Assert.Equal("CREATE_CHARACTER-0", edit.Text_Info.text);
        // Playing hides the editor and opens the picked story's first page.
        Assert.True(ScreenRig.Tap(edit, "ShowStory"));
        Assert.False(edit.gameObject.activeSelf);
        Assert.Equal("STORY_INTRO_1", panel.CharacterSmall.Text_Desc.text);   // the shipped story of the type and index picked
    }

    /// <summary>
    /// Returns the object of the first label whose text equals label, or null when no visible row
    /// carries it, which makes UICamera.Click fail the assert.
    /// </summary>
    static GameObject Row(UIWrapContent list, string label) => Array.Find(list.GetComponentsInChildren<UILabel>(), r => r.text == label)?.gameObject;

    [Fact]
    public void AnIntroPageEndingInAnOutroPlaysItBeforeTheNextPage()
    {
        StoryScriptManager m = Manager(eGameModeGlobal.STAGE);
        // Page 1's anim column is END with animName outro, so leaving that page plays the outro
        // first. Page 2 has no animation.
        Assert.True(Load(Header
            + "DATAROW\tSTART_GAME\t6\t1\tINTRO_STORY\t\tSTORY_ONCE\t\t0\tEND\toutro\t0\n"
            + "DATAROW\tSTART_GAME\t6\t2\tINTRO_STORY\t\tSTORY_AFTER\t\t0\tNONE\t\t0\n").OnReload());
        StoryScriptIntro intro = m.GetStoryPanel().IntroStory;
        // A half-second clip that moves localPosition.x from 0 to 1 is added under the name the
        // row gives.
        var outro = new AnimationClip();
        outro.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 0.5f, 1f));
        intro.m_animation.AddClip(outro, "outro");
        // STAGE mode lets InitStory prepare the rows before ShowStory opens the first page.
        m.InitStory(eStoryScriptShowType.START_GAME, 6);
        m.ShowStory(eStoryScriptShowType.START_GAME, 6);
        Assert.Equal("STORY_ONCE", intro.Text_IntroStory.text);

        intro.OnBtn_Next();
        Assert.True(intro.m_animation.isPlaying);
        Assert.Equal("STORY_ONCE", intro.Text_IntroStory.text);   // the page stays while its outro plays
        // 40 frames, about 1.33 s, outlast the 0.5 s clip, after which the next page shows.
        Engine.RunFrames(40);
        Assert.Equal("STORY_AFTER", intro.Text_IntroStory.text);
    }

    [Fact]
    public void ALogMessageEventWritesItsMessageWhenItsTimeComes()
    {
        Engine.Reset();
        var seq = new GameObject("seq").AddComponent<USSequencer>();
        var line = new GameObject("line").AddComponent<USTimelineContainer>();
        line.transform.SetParent(seq.transform, false);
        var log = new GameObject("log").AddComponent<USMessageEvent>();
        log.transform.SetParent(line.transform, false);
        // A fire time of 0.2 s falls well within the 20 frames run below, about 0.67 s.
        log.FireTime = 0.2f;
        log.message = "cut-scene marker 7";
        // The message event's text goes to the console, which Heard captures.
        string heard = TableTests.Heard(() =>
        {
            seq.Play();
            Engine.RunFrames(20);
        });
        Assert.Contains("cut-scene marker 7", heard);
    }
}
