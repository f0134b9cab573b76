/*
 * Fills the challenge result rows for shot count, score and mission progress, each with a current
 * and a target label. SetChallengeResult first reloads the localized formats, then runs the three
 * row setters. Each setter walks the current essential missions from MissionDataCenter and uses
 * the packet's mission progress only as a presence check. Within a row a later matching mission
 * overwrites an earlier one, and a row with no matching mission shows "-". Current values are
 * tinted by GetProgressColor.
 */
using Shared;
using System;
using UnityEngine;

public class Slot_ChallengeResult : MonoBehaviour
{
    public UILabel Text_CurShotCount;
    public UILabel Text_TargetShotCount;
    public UILabel Text_CurScore;
    public UILabel Text_TargetScore;
    public UILabel Text_CurProgress;
    public UILabel Text_TargetProgress;

    /// <summary>
    /// The shot-count and putting formats are replaced by localized strings on each
    /// SetChallengeResult; the point and distance formats stay as written.
    /// </summary>
    private string strFormatShotCount = "{0} 타";
    private string strFormatPoint = "{0} pt";
    private string strFormatDistance = "{0} [m]";
    private string strFormatPutting = "{0} 회";

    /// <summary>
    /// Colours for a first value above, below and equal to the second in GetProgressColor.
    /// </summary>
    private Color colorProgress_Over = new Color(0.000000f, 0.839215f, 0.039215f);
    private Color colorProgress_Under = new Color(1.000000f, 0.258823f, 0.258823f);
    private Color colorProgress_Equal = Color.white;

    #region public
    public void SetChallengeResult(GARVEDEX.SC_StageModeShotResult _packet) {
        // A null packet leaves every label unchanged.
        if (_packet == null) { return; }
        // Must run before the setters so their labels use the localized formats.
        OnLocalize();
        SetShotCount(_packet.missionProgress);
        SetScore(_packet.globalScore, _packet.missionProgress);
        SetProgress(_packet.missionProgress);
    }

    private void OnLocalize() {
        strFormatShotCount = Localization.Get("CHALLENGE_RESULT_TAR_FORMAT");
        strFormatPutting = Localization.Get("CHALLENGE_MISSION_PUTTING_FORMAT");
    }

    /// <summary>
    /// Iterates every essential mission. A non-shot mission only fills "-" when no shot target was
    /// written yet, so an earlier shot mission survives a later unrelated one.
    /// </summary>
    private void SetShotCount(StageMissionProgressList missionProgress) {
        // The current shot count comes from GameManager, not the packet, and is written even when
        // there are no missions.
        int curShotCount = GameManager.shot_count;
        Text_CurShotCount.text = string.Format(strFormatShotCount, curShotCount);
        if (missionProgress != null && missionProgress.missions != null) {
            var emission = MissionDataCenter.GetCurrentEssentialMission();
            Text_TargetShotCount.text = string.Empty;
            for (int i = 0; i < emission.mission.Count; i++) {
                var mission = emission.mission[i];
                var progress = MissionDataCenter.GetMissionMinUnitProgress(emission, mission.missionCode);
                int targetNum = MissionDataCenter.MissionTargetNum(mission);
                switch (mission.missionCode) {
                    case eStageMissionCode.RESULT:
                    case eStageMissionCode.RESULT_UPPER:
                    case eStageMissionCode.RESULT_SUM_UPPER:
                    // Arguments are target first: with target 5 and 4 shots, 5 > 4 returns
                    // colorProgress_Over, while 6 shots returns colorProgress_Under.
                    Text_CurShotCount.color = GetProgressColor(targetNum, curShotCount);
                    Text_TargetShotCount.text = string.Format(strFormatShotCount, targetNum);
                    break;
                    default:
                    if (Text_TargetShotCount.text.Equals(string.Empty)) {
                        Text_CurShotCount.color = GetProgressColor(0, 0);
                        Text_TargetShotCount.text = "-";
                    }
                    break;
                }
            }
        }
    }
    
    private void SetScore(Global_StageStep globalScore, StageMissionProgressList missionProgress) {
        int score = 0;
        // The score label is written only when scores exist; score stays 0 otherwise and is still
        // used for the colour below.
        if (globalScore != null && globalScore.scores != null) {
            for (int i = 0; i < globalScore.scores.Count; i++) {
                score += globalScore.scores[i].point;
            }
            Text_CurScore.text = string.Format(strFormatPoint, score);
        }

        if (missionProgress != null && missionProgress.missions != null) {
            var emission = MissionDataCenter.GetCurrentEssentialMission();
            Text_TargetScore.text = string.Empty;
            for (int i = 0; i < emission.mission.Count; i++) {
                var mission = emission.mission[i];
                var progress = MissionDataCenter.GetMissionMinUnitProgress(emission, mission.missionCode);
                int targetNum = MissionDataCenter.MissionTargetNum(mission);
                switch (mission.missionCode) {
                    case eStageMissionCode.SCORE_UPPER:
                    case eStageMissionCode.SCORE:
                    // Here the current value comes first: 1200 points against a target of 1000
                    // returns colorProgress_Over.
                    Text_CurScore.color = GetProgressColor(score, targetNum);
                    Text_TargetScore.text = string.Format(strFormatPoint, targetNum);
                    break;
                    default:
                    if (Text_TargetScore.text.Equals(string.Empty)) {
                        Text_CurScore.color = GetProgressColor(0, 0);
                        Text_TargetScore.text = "-";
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Like the other rows, the default case only fills "-" when nothing was written yet, so an
    /// earlier matching mission survives a later unrelated one.
    /// </summary>
    private void SetProgress(StageMissionProgressList missionProgress) {
        if (missionProgress != null && missionProgress.missions != null) {
            var emission = MissionDataCenter.GetCurrentEssentialMission();
            Text_CurProgress.text = string.Empty;
            Text_TargetProgress.text = string.Empty;
            for (int i = 0; i < emission.mission.Count; i++) {
                var mission = emission.mission[i];
                var progress = MissionDataCenter.GetMissionMinUnitProgress(emission, mission.missionCode);
                switch (mission.missionCode) {
                    case eStageMissionCode.DISTANCE_UPPER:
                    case eStageMissionCode.DISTANCE_MUST:
                    case eStageMissionCode.DISTANCE_SUM:
                    case eStageMissionCode.DISTANCE_COMPARE:
                    // Distance and target rows take the target from arg1, while putting rows ask
                    // MissionDataCenter; progress 120 against arg1 150 prints 120 [m] in
                    // colorProgress_Under.
                    int targetNum1 = mission.arg1;
                    int progressCnt1 = progress.progressCnt;
                    Text_CurProgress.text = string.Format(strFormatDistance, progressCnt1);
                    Text_CurProgress.color = GetProgressColor(progressCnt1, targetNum1);
                    Text_TargetProgress.text = string.Format(strFormatDistance, targetNum1);
                    break;
                    case eStageMissionCode.TARGET:
                    int targetNum2 = mission.arg1;
                    int progressCnt2 = progress.progressCnt;
                    // TARGET missions reuse the point format for both values.
                    Text_CurProgress.text = string.Format(strFormatPoint, progressCnt2);
                    Text_CurProgress.color = GetProgressColor(progressCnt2, targetNum2);
                    Text_TargetProgress.text = string.Format(strFormatPoint, targetNum2);
                    break;
                    case eStageMissionCode.PUTTING_CONTINUE:
                    case eStageMissionCode.PUTTING_UPPER:
                    case eStageMissionCode.PUTTING_LIMIT:
                    int targetNum3 = MissionDataCenter.MissionTargetNum(mission);
                    int progressCnt3 = progress.progressCnt;
                    Text_CurProgress.text = string.Format(strFormatPutting, progressCnt3);
                    Text_CurProgress.color = GetProgressColor(progressCnt3, targetNum3);
                    Text_TargetProgress.text = string.Format(strFormatPutting, targetNum3);
                    break;
                    default:
                    // A "_" left in a label is treated like an empty one and replaced with "-".
                    if (Text_CurProgress.text.Equals(string.Empty) || Text_CurProgress.text.Equals("_")) {
                        Text_CurProgress.text = "-";
                        Text_CurProgress.color = GetProgressColor(0, 0);
                    }
                    if (Text_TargetProgress.text.Equals(string.Empty) || Text_TargetProgress.text.Equals("_")) {
                        Text_TargetProgress.text = "-";
                    }
                    break;
                }
            }
        }
    }

    private Color GetProgressColor(int cur, int target) {
        // Returns the first colour when cur > target, the second when cur < target, and white
        // otherwise; 0, 0 gives white for the "-" rows.
        if (cur > target) {
            return colorProgress_Over;
        } else if (cur < target) {
            return colorProgress_Under;
        } else {
            return colorProgress_Equal;
        }
    }
    #endregion
}
