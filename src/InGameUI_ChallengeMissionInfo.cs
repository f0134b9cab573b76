/*
 * Shows the mission panel for challenge-mode stages. It reads the current essential mission from
 * MissionDataCenter and sends each listed mission to one of two slots: a time-limit slot, or a
 * common slot shared by the score, target, distance and putting kinds. InitMissionInfo and
 * SetMissionInfo walk the list the same way. The first uses the slots' Init* calls and passes the
 * time limit, while the second uses the Set* calls and passes no limit. Show turns the panel on
 * only in stage mode with the challenge flag set, and the two timer calls go straight to
 * MissionDataCenter.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 챌린지모드 미션정보 UI
/// </summary>
public class InGameUI_ChallengeMissionInfo : MonoBehaviour 
{
    //-- Attribute
    public ChallengeMissionInfo_Common Slot_Common;
    public ChallengeMissionInfo_TimeLimit Slot_TimeLimit;

    /// <summary>
    /// 챌린지모드 미션정보 초기화
    /// </summary>
    public void InitMissionInfo()
    {
        Shared.StageMissionInfo missionInfo = MissionDataCenter.GetCurrentEssentialMission();

        // Both slots start hidden, so only the kinds present in the list end up visible; a list
        // without TIME_LIMIT leaves the time slot off.
        Slot_Common.Hide();
        Slot_TimeLimit.Hide();

        // Counts missions whose code has no case below. Only those reached before the TIME_LIMIT
        // entry are counted, because the position check reads the value at that point in the loop.
        int horizontal_pass = 0;
        for (int i = 0; i < missionInfo.mission.Count; ++i)
        {
            Shared.StageMission mission = missionInfo.mission[i];
            // The entry is looked up by mission code within the current mission info. The
            // TIME_LIMIT case reads its limit from this entry's arg1 rather than from mission
            // itself.
            Shared.StageMissionMinUnitProgress missionProgressInfo = MissionDataCenter.GetMissionMinUnitProgress(missionInfo, mission.missionCode);

            switch(mission.missionCode)
            {
                case Shared.eStageMissionCode.TIME_LIMIT:
                Slot_TimeLimit.Show();
                // The second argument is true only on the first map of the stage list, where
                // maplist_idx is 0.
                Slot_TimeLimit.SetTimeLimit(missionProgressInfo.mission.arg1, CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0);
                // Moves the time slot down 93 units when another handled mission shares the panel.
                // Example: [TIME_LIMIT, SCORE_UPPER] gives 2 - 0 = 2, so -93. [unhandled code,
                // TIME_LIMIT] gives 2 - 1 = 1, so the slot stays at the origin.
                if (missionInfo.mission.Count - horizontal_pass > 1)
                    Slot_TimeLimit.gameObject.transform.localPosition = new Vector3(0, -93, 0);
                else
                    Slot_TimeLimit.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                
                break;

                case Shared.eStageMissionCode.SCORE_UPPER:
                // Every non-time kind goes to the same Slot_Common, so when the list holds several
                // of them each one is applied to that one slot in list order.
                Slot_Common.Show();
                Slot_Common.InitScoreUpper(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.TARGET:
                Slot_Common.Show();
                Slot_Common.InitScoreTarget(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.DISTANCE_UPPER:
                case Shared.eStageMissionCode.DISTANCE_MUST:
                case Shared.eStageMissionCode.DISTANCE_SUM:
                case Shared.eStageMissionCode.DISTANCE_COMPARE:
                Slot_Common.Show();
                Slot_Common.InitScoreDistanceCompare(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.PUTTING_CONTINUE:
                case Shared.eStageMissionCode.PUTTING_UPPER:
                case Shared.eStageMissionCode.PUTTING_LIMIT:
                Slot_Common.Show();
                Slot_Common.InitScorePutting(missionProgressInfo);
                break;

                // Codes without a slot are skipped and only count toward the time slot's position.
                default:
                ++horizontal_pass;
                break;
            }
        }
    }

    /// <summary>
    /// 챌린지모드 미션정보 세팅(캐릭터 소환 등등으로 초기화 된 경우 사용)
    /// </summary>
    public void SetMissionInfo()
    {
        // The traversal and positioning match InitMissionInfo; only the slot calls differ.
        Shared.StageMissionInfo missionInfo = MissionDataCenter.GetCurrentEssentialMission();

        Slot_Common.Hide();
        Slot_TimeLimit.Hide();

        int horizontal_pass = 0;
        for (int i = 0; i < missionInfo.mission.Count; ++i)
        {
            Shared.StageMission mission = missionInfo.mission[i];
            Shared.StageMissionMinUnitProgress missionProgressInfo = MissionDataCenter.GetMissionMinUnitProgress(missionInfo, mission.missionCode);

            switch (mission.missionCode)
            {
                case Shared.eStageMissionCode.TIME_LIMIT:
                // Unlike InitMissionInfo, no SetTimeLimit call is made here, so no new limit value
                // reaches the slot.
                Slot_TimeLimit.Show();
                if (missionInfo.mission.Count - horizontal_pass > 1)
                    Slot_TimeLimit.gameObject.transform.localPosition = new Vector3(0, -93, 0);
                else
                    Slot_TimeLimit.gameObject.transform.localPosition = new Vector3(0, 0, 0);

                break;

                case Shared.eStageMissionCode.SCORE_UPPER:
                Slot_Common.Show();
                Slot_Common.SetScoreUpper(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.TARGET:
                Slot_Common.Show();
                Slot_Common.SetScoreTarget(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.DISTANCE_UPPER:
                case Shared.eStageMissionCode.DISTANCE_MUST:
                case Shared.eStageMissionCode.DISTANCE_SUM:
                case Shared.eStageMissionCode.DISTANCE_COMPARE:
                Slot_Common.Show();
                Slot_Common.SetScoreDistanceCompare(missionProgressInfo);
                break;

                case Shared.eStageMissionCode.PUTTING_CONTINUE:
                case Shared.eStageMissionCode.PUTTING_UPPER:
                case Shared.eStageMissionCode.PUTTING_LIMIT:
                Slot_Common.Show();
                Slot_Common.SetScorePutting(missionProgressInfo);
                break;

                default:
                ++horizontal_pass;
                break;
            }
        }
    }

    /// <summary>
    /// 챌린지모드 미션정보 시간 정지
    /// </summary>
    public void StopTime()
    {
        // Timer state lives in MissionDataCenter; this call and CheckTime only forward to it.
        MissionDataCenter.StopTime();
    }

    /// <summary>
    /// 챌린지모드 미션정보 시간 체크
    /// </summary>
    public void CheckTime()
    {
        MissionDataCenter.CheckTime();
    }

    /// <summary>
    /// 출력 처리
    /// </summary>
    public void Show()
    {
        // The panel is turned off first, so it ends up hidden in every mode other than a challenge
        // stage, even if it was showing before.
        this.gameObject.SetActive(false);

        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
        {
            if (CommonDataCenter.m_GlobalStageModeData.isChallengeMode)
                this.gameObject.SetActive(true);
        }  
    }

    /// <summary>
    /// 숨김 처리
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }    
}
