using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// Indexes progress missions three ways: by seq, by step, and by group.
    /// </summary>
    public class ProgressMissionTable : ThreadSafeSingleton<ProgressMissionTable>, IScriptTable
    {
        protected bool initialized;

        protected IScriptContext scriptContext;

        private readonly string[] sourceName = new string[] { "Global_InfiniteMission.txt" };

        #region 저장소
        private static Dictionary<int, ProgressMissionBase> m_dicProgressMission = new Dictionary<int, ProgressMissionBase>();
        private static Dictionary<int, List<ProgressMissionBase>> m_dicProgressMissionPerLevel = new Dictionary<int, List<ProgressMissionBase>>();
        private static Dictionary<int, List<ProgressMissionBase>> m_dicProgressMissionPerGroup = new Dictionary<int, List<ProgressMissionBase>>();           // 미션의 종류로 분류(진행 중, 완료된 미션 정보 제공 시 사용)

        private static Dictionary<int, ProgressMissionBase> m_dicProgressMissionMock = new Dictionary<int, ProgressMissionBase>();
        private static Dictionary<int, List<ProgressMissionBase>> m_dicProgressMissionPerLevelMock = new Dictionary<int, List<ProgressMissionBase>>();
        private static Dictionary<int, List<ProgressMissionBase>> m_dicProgressMissionPerGroupMock = new Dictionary<int, List<ProgressMissionBase>>();
        #endregion

        #region IScriptTable
        public string LastError { get; set; }

        public string ClassName
        {
            get { return this.GetType().ToString(); }
        }

        public string[] SourceName
        {
            get { return sourceName; }
        }

        public bool IsInitialized()
        {
            return this.initialized;
        }

        public IScriptContext GetContext()
        {
            return this.scriptContext;
        }

        public void SetContext(IScriptContext context)
        {
            this.scriptContext = context;
        }

        public void ApplyTable()
        {
            lock (m_dicProgressMission)
            {
                m_dicProgressMission = m_dicProgressMissionMock;
            }
            lock (m_dicProgressMissionPerLevel)
            {
                m_dicProgressMissionPerLevel = m_dicProgressMissionPerLevelMock;
            }
            lock (m_dicProgressMissionPerGroup)
            {
                m_dicProgressMissionPerGroup = m_dicProgressMissionPerGroupMock;
            }
        }

        /// <summary>
		/// 데이터를 읽어들여 메타데이터에 저장한다
		/// </summary>
        public bool OnReload()
        {
            this.initialized = false;

            // All three indexes are reset together and must stay in step, since each mission is
            // added to all of them.
            m_dicProgressMissionMock = new Dictionary<int, ProgressMissionBase>();                                       // seq를 key값으로 미션의 데이터 정보(주의 - ProgressMissionBase 스크립트 파일과 동일하게 관리)
            m_dicProgressMissionPerLevelMock = new Dictionary<int, List<ProgressMissionBase>>();                               // Step(레벨)을 key값으로 동일 레벨에 해당하는 미션의 데이터 정보(주의 - ProgressMissionBase 스크립트 파일과 동일하게 관리)
            m_dicProgressMissionPerGroupMock = new Dictionary<int, List<ProgressMissionBase>>();                               // Group(미션의 종류)을 key값으로 해당 미션의 데이터 정보(주의 - ProgressMissionBase 스크립트 파일과 동일하게 관리)

            // 파일 로드
            string[] srcData;
            if (!this.GetContext().LoadFile(this.sourceName, out srcData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(LastError);
                return false;
            }

			// 유효성 체크
			int i = 0;
			try
			{
				// 행단위 분리
				string[] stringSeparators = new string[] { "\r\n", "\n" };
				string[] lines = srcData[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

				// 1행 : 컬럼 설명
				// 2행 : 빈 행
				// 3행 : 기본값 행
				for (i = 0; i < lines.Length; i++)
				{
					string[] values = lines[i].Split('\t');
                    if (!values[0].Equals("DATAROW"))
                        continue;

                    // Columns 0 and 1 are skipped. Data starts at column 2, and column order must
                    // match the reads below.
                    int c = 2;

                    ProgressMissionBase l_mission = new ProgressMissionBase();
                    l_mission.mission_group = int.Parse(values[c++]);                   // 미션의 종류(Step 별 미션 내용 제공)
                    l_mission.mission_type = int.Parse(values[c++]);                    // 레벨별 미션의 종류(데일리 미션의 완료 상황 알림에 사용)
                    l_mission.name = values[c++];                                       // 미션 분류 명칭
                    l_mission.name_detail = values[c++];                                // 미션 내용
                    l_mission.seq = int.Parse(values[c++]);                             // 미션 일련번호(DB 적재 순번)
                    l_mission.step = int.Parse(values[c++]);                            // 숫자키값(1, 2, 3...)
                    l_mission.goalCount = int.Parse(values[c++]);                       // 목표 값(클리어 분류 방법 참조)
                    l_mission.rewardItemIdx = int.Parse(values[c++]);                   // 미션 달성 보상 종류
                    l_mission.rewardItemQty = int.Parse(values[c++]);                   // 미션 달성 보상 수량
                    // The cell must be exactly one character or char.Parse throws and the reload
                    // fails.
                    l_mission.archievement = char.Parse(values[c++]);                   // 판단 방법 분류
                    l_mission.icon_name = values[c++];                                  // 아이콘 이미지 파일 명칭
                    l_mission.achievementID = values[c++];                              // SSO에서 발급 받은 업적 Id와 연관
                    l_mission.dispPriority = int.Parse(values[c++]);                    // Stage 내에 nStep에 대해 nMissionType(보여줄 Mission 인덱스)와 같은 type을 Level 조건에 맞게 보여줌

                    // A duplicate seq throws from Add, which fails the whole reload.
                    m_dicProgressMissionMock.Add(l_mission.seq, l_mission);

                    if(!m_dicProgressMissionPerLevelMock.ContainsKey(l_mission.step))
                    {
                        m_dicProgressMissionPerLevelMock.Add(l_mission.step, new List<ProgressMissionBase>());
                    }
                    // Missions within a step keep file order.
                    m_dicProgressMissionPerLevelMock[l_mission.step].Add(l_mission);

                    if(!m_dicProgressMissionPerGroupMock.ContainsKey(l_mission.mission_group))
                    {
                        m_dicProgressMissionPerGroupMock.Add(l_mission.mission_group, new List<ProgressMissionBase>());
                    }
                    // Group lists keep file order, which GetNextStep relies on.
                    m_dicProgressMissionPerGroupMock[l_mission.mission_group].Add(l_mission);                   // Step 정보를 포함하지 않음(상용구)
                }
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

            this.initialized = true;
            this.ApplyTable();

            return true;
        }
        #endregion

        #region Public 기능 메소드
        public static Dictionary<int, ProgressMissionBase> GetProgressMissionDictionary()
        {
            // Returns the live dictionary itself, not a copy.
            return m_dicProgressMission;
        }

        public static List<ProgressMissionBase> GetProgressMissionList()
        {
            return m_dicProgressMission.Values.ToList();
        }

        public static List<ProgressMissionBase> GetProgressMissionListByLevel(int level)
        {
            // Returns a new empty list for an unknown level, so callers never get null.
            if (!m_dicProgressMissionPerLevel.ContainsKey(level))
            {
                return new List<ProgressMissionBase>();
            }

            // Returns the stored list itself.
            return m_dicProgressMissionPerLevel[level];
        }

        public static Dictionary<int, List<ProgressMissionBase>> GetProgressMissionDicByType()
        {
            return m_dicProgressMissionPerGroup;
        }

        /// <summary>
        /// 해당 타입의 다음 스텝을 리턴한다. 존재하지 않을 경우 null 리턴
        /// </summary>
		public static ProgressMissionBase GetNextStep(int missionGroup, int missionType, int currentStep)
        {
            if (!m_dicProgressMissionPerGroup.ContainsKey(missionGroup))  // 미션의 종류
            {
                return null;
            }

            var tmp = m_dicProgressMissionPerGroup[missionGroup].Find(
                x => x.mission_type == missionType  // 미션의 레벨 같은 과제에 대한
                     && x.step > currentStep);                  // 다음 단계의 요소 참조

            return tmp;                                           // 다음 단계의 요소 값 또는 "Null" 반환
        }

        public static ProgressMissionBase GetPMInfoFromSeq(int seq)
        {
            ProgressMissionBase result = null;
            if (m_dicProgressMission.TryGetValue(seq, out result))
            {
                return result;
            }

            return null;
        }

        public static List<ProgressMissionBase> GetPMInfosListFromMissionIndex(int missionType)
        {
            List<ProgressMissionBase> result = new List<ProgressMissionBase>();
            // Keys are copied into a list before iterating over the dictionary.
            List<int> keyList = new List<int>(m_dicProgressMission.Keys);

			for (int i = 0; i < keyList.Count; i++)
            {
                int key = keyList[i];
                ProgressMissionBase item = m_dicProgressMission[key];
                if (item.mission_type == missionType)
                {
                    result.Add(item);
                }
            }

            return result;
        }
        #endregion
    }
}
