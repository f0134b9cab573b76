using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// One step of a stage licence, as Global_StageTable reads it from the step table: its maps,
    /// the bots played against (vsMode of them), the winds per map and the missions.
    /// </summary>
    public class StageStepInfo
    {
        public int index = 0;
        public byte vsMode = 0;                         // 같이 치는 봇 수
        public bool isPromotion = false;
        public List<int> map = new List<int>();         // 홀마다 맵 index
        public string desc;
        public byte playToken = 0;                      // 입장에 드는 티
        public bool isTutorial = false;
        public string img;
        public eGreenLevel greenLv;

        public List<int> namedBotInfo = new List<int>();                    // 봇코드 (0 보다 큰 것만)
        public List<StageBotLoadInfo> botDataInfo = new List<StageBotLoadInfo>();
        public Dictionary<int, List<StageWindInfo>> winds = new Dictionary<int, List<StageWindInfo>>();   // 맵 index 별 바람
        public List<StageMissionInfo> mission = new List<StageMissionInfo>();

        public StageStepInfo()
        {
        }
    }
}
