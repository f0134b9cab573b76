/*
 * Builds a stage's mission progress tree. Init looks up the stage's step info in the global stage
 * table and creates one progress entry per mission, each holding one entry per sub-condition.
 */
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 스테이지의 진행중인 미션 정보
    /// </summary>
    public class StageMissionProgressList
    {
        // 미션의 진행중인 목표별 내역
        // list : StageStepInfo.mission 의 count 만큼 동일하다.
        public List<StageMissionUnitProgress> missions = new List<StageMissionUnitProgress>();

        /// <summary>
        /// 생성자
        /// </summary>
        public StageMissionProgressList()
        {
        }

        public void Init(int gameId)
        {
            // Clearing first means a second Init discards all earlier progress.
            missions.Clear();

            // 스테이지의 미션 정보 획득
            StageStepInfo missionInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(gameId);
            foreach (StageMissionInfo info in missionInfo.mission)
            {
                StageMissionUnitProgress req = new StageMissionUnitProgress();
                req.id = info.index;
                req.isEssential = info.is_Essential;
                req.isClear = false;
                // Every entry starts uncleared, and star is copied from the mission info's level.
                req.star = info.level;
                // 하위 조건들
                foreach(StageMission stageMission in info.mission )
                {
                    // progressCnt starts at 0, and the entry refers to the table's own
                    // StageMission object.
                    StageMissionMinUnitProgress p = new StageMissionMinUnitProgress();
                    p.isClear = false;
                    p.mission = stageMission;
                    req.missions.Add(p);
                }
                this.missions.Add(req);
            }

        }
    }
}
