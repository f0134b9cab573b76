using UnityEngine;
using Xunit;

// Job 18: the tutorial: Tutorial_Manager opening the "Global_Tutorial" panel, Tutorial_Processor's steps, and the
// Popup_AskTutorial offer that PopupManager opens.
public class Job18TutorialTests
{
    /// <summary>The login's tutorial manager with its tutorial prefab, in a scene with its UI camera and popups, as the start
    /// builds them, for a player with this nickname and stars.</summary>
    static Tutorial_Manager Manager(string nick, int stars)
    {
        ScreenRig.Reset();
        CommonDataCenter.m_userInfo.gameNick = nick;
        CommonDataCenter.m_GlobalStageModeData.aquired_star = stars;
        Program.Root(typeof(Loader), null);
        return Tutorial_Manager.Instance;
    }

    [Fact]
    public void ANewPlayerGetsTheIntroOnceAndStepsThroughItUntilStopped()
    {
        Tutorial_Manager m = Manager("rookie", 0);
        Assert.True(m.TutorialCheck());
        m.Start_Tutorial();
        Engine.Step();
        Tutorial_Processor proc = PanelManager.GetPanel("Global_Tutorial").GetComponent<Tutorial_Processor>();
        Assert.Equal(eTutorialState_Global.INTRO_MAIN_INTRO, proc.GetState());
        Assert.Equal(1, DataManager.GetData_Byte("rookie"));   // marked before the intro plays

        proc.Process_Step();
        Engine.Step();   // each step is entered on the processor's next update
        Assert.Equal(eTutorialState_Global.INTRO_MAIN_STARTBTN, proc.GetState());
        m.Stop_Tutorial();
        Engine.Step();
        Assert.False(m.is_tutorial);
        Assert.False(proc.gameObject.activeSelf);
        Assert.False(m.TutorialCheck());
    }

    [Fact]
    public void AReturningPlayerResumesTheStepOfTheStageAndAnEndingStepClosesTheTutorial()
    {
        Tutorial_Manager m = Manager("veteran", 3);
        Assert.False(m.TutorialCheck());
        CommonDataCenter.m_GlobalStageModeData.game_idx = 110030;   // step 3 of the first licence
        m.Start_Tutorial();
        Engine.Step();
        Tutorial_Processor proc = Tutorial_Processor.instance;
        Assert.Equal(eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING, proc.GetState());

        proc.Activate(eTutorialState_Global.INGAME_STEP2_ONGREEN);
        Engine.Step();
        proc.Process_Step();   // the last step of a segment ends the run
        Engine.Step();
        Assert.False(proc.gameObject.activeSelf);
        Assert.False(m.is_tutorial);
    }

    [Fact]
    public void TheTutorialOfferAnswersOnceAndCloses()
    {
        Manager("asker", 3);
        string answer = null;
        PopupManager.ViewAskTutorial("POPUP_ASKTUTORIAL_CLUB_UPGRADE", () => answer = "yes", () => answer = "no");
        Popup_AskTutorial ask = UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>();
        Assert.Equal("POPUP_ASKTUTORIAL_CLUB_UPGRADE", ask.contentLabel.text);
        ask.OnButton_Cancel();
        Engine.Step();
        Assert.Equal("no", answer);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>());
    }
}
