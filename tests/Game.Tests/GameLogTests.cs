/*
 * Checks two outgoing logs. The first is a mailbox log sent through BelmeLiaManager: it is dropped
 * while the tutorial flag is set, and otherwise goes out once with a prefix and a JSON body. The
 * second is the crash-report setup that the app's start registers under the signed-in player's id.
 */
using BelmeLia;
using UnityEngine;
using Xunit;

// The game logs (BelmeLiaManager with the BelmeLia bodies), sent through the NMLog SDK stand-in.
public class GameLogTests
{
    [Fact]
    public void LogsGoOutWithTheirIdsAndFieldsButNotDuringTheTutorial()
    {
        Engine.Reset();
        NMLog.Sent.Clear();
        PacketManager.Instance.userCode.Set(1024);
        var mail = new LOG_MAIL_MAILBOX { MailType = 3, GetGold = 500, RStageResult = "CLEAR" };

        Tutorial_Manager.Instance.is_tutorial = true;
        BelmeLiaManager.Instance.SendLog_MAIL_MAILBOX(mail);
        Assert.Empty(NMLog.Sent);

        Tutorial_Manager.Instance.is_tutorial = false;
        BelmeLiaManager.Instance.SendLog_MAIL_MAILBOX(mail);
        string sent = Assert.Single(NMLog.Sent);
        // The 1024 in the prefix is the user code set at the start of this test, so each log
        // carries the player it came from.
        Assert.StartsWith("9/1/1024: {", sent);
        Assert.Contains("\"GetGold\":500", sent);
        Assert.Contains("\"RStageResult\":\"CLEAR\"", sent);
    }

    [Fact]
    public void TheAppsStartOpensTheCrashReportsUnderThePlayer()
    {
        ScreenRig.Reset();   // with the sign-in session the login opens
        AnalyticsLog.Reported.Clear();
        // Init starts the app, and the two frames let its start-up steps run before the reported
        // lines are read.
        AppManager.Instance.Init();
        Engine.RunFrames(2);
        Assert.Contains(AnalyticsLog.Reported, l => l.StartsWith("[Crittercism] init "));
        Assert.Contains("[Crittercism] user " + NMSession.GetInstance().GetPlayerID(), AnalyticsLog.Reported);
    }
}
