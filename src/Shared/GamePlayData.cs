using System;
using System.Collections.Generic;

using UnityEngine;

namespace Shared
{
    public class GamePlayData
    {
        public class CourseData
        {
            byte progress_hole_number;              // 진행중인 홀 인덱스  - 1부터 시작
            byte current_hole_number;               // 이동한 홀 인덱스    - 1부터 시작

            public CourseData(byte progress_hole, byte current_hole)
            {
                this.progress_hole_number = progress_hole;
                this.current_hole_number = current_hole;
            }

            public byte ProgressHoleNum
            {
                get { return progress_hole_number; }
                set { progress_hole_number = value; }
            }
            public byte CurrentHoleNum
            {
                get { return current_hole_number; }
                set { current_hole_number = value; }
            }
        }

        public class ShotData
        {
            int shot_score;                     // 이전 샷에대한 결과 스코어
            eShotResultType shot_result;      // 이전 샷에대한 결과 상태 (버디, 홀인원...)
            float3 ball_data_start;             // 샷 시작 위치 정보
            float4 ball_data;                   // 공의 이동한 최종 위치 정보
            float shot_angle;                   // 샷 각도
            float timing_value;                 // 타이밍값.
            float hit_value;                    // 히트값
            float landing_area_value;           // 랜딩에어리어 값
            float power_gauge_amount;           // 멀리 공을 치기 위해서 차오른 파워 게이지의 양 
            byte is_nice_shot;                  // 이번 샷이 나이스 샷인지 (0: 꽝, 1: NICE, 2: GREAT, 3: PERFECT)
            byte club_number;                   // 마지막으로 사용한 클럽의 번호

            public ShotData()
            {
            }
            public int ShotScore
            {
                get { return shot_score; }
                set { shot_score = value; }
            }
            public eShotResultType ShotResult
            {
                get { return shot_result; }
                set { shot_result = value; }
            }
            public float3 BallPosStart
            {
                get { return ball_data_start; }
                set { ball_data_start = value; }
            }
            public float3 BallPos
            {
                get { return ball_data.pos; }
                set { ball_data.pos = value; }
            }
            public float BallDistance
            {
                get { return ball_data.d; }
                set { ball_data.d = value; }
            }
            public byte ClubNumber
            {
                get { return club_number; }
                set { club_number = value; }
            }

            public float ShotAngle
            {
                get { return shot_angle; }
                set { shot_angle = value; }
            }
            public float TimingValue
            {
                get { return timing_value; }
                set { timing_value = value; }
            }
            public float HitValue
            {
                get { return hit_value; }
                set { hit_value = value; }
            }
            public float LandingAreaValue
            {
                get { return landing_area_value; }
                set { landing_area_value = value; }
            }
            public float PowerGaugeAmount
            {
                get { return power_gauge_amount; }
                set { power_gauge_amount = value; }
            }
            public byte IsNiceShot
            {
                get { return is_nice_shot; }
                set { is_nice_shot = value; }
            }
        }





        short course_index;                     // 코스 인덱스

        CourseData course_data;                 // 코스 상태정보
        ShotData   last_shot_data;              // 마지막 샷 정보

        public HoleScoreList score_list = new HoleScoreList();      // 코스 스코어 정보

        public List<byte> obtain_object_list = new List<byte>();    // 획득한 오브젝트 목록


        // 현재 홀의 점수
        public int CurrentScore
        {
            get 
            { 
                try
                {
                    if (this.score_list.Empty())
                    {
                        return 0;
                    }

                    return this.score_list.GetShotScore(course_data.CurrentHoleNum);
                }
                catch (System.Exception e)
                {
                    #if UNITY_EDITOR
                        Debug.LogError(e.ToString());
                    #endif
                }

                return 0;
            }

        }

        // 현재 홀의 누적 샷 카운트
        public byte CurrentShotCount
        {
            get
            {
                try
                {
                    if (this.score_list.Empty())
                    {
                        return 0;
                    }

                    return this.score_list.GetShotCount(course_data.CurrentHoleNum);
                }
                catch (System.Exception e)
                {
                    #if UNITY_EDITOR
                        Debug.LogError(e.ToString());
                    #endif
                }

                return 0;
            }
            
        }

        /// <summary>
        /// 홀 별로 획득한 코인의 개수
        /// </summary>
        public byte CurrentPickedCoinCount
        {
            get
            {
                try
                {
                    if (this.score_list.Empty())
                    {
                        return 0;
                    }

                    return this.score_list.GetPickedCoinCount(course_data.CurrentHoleNum);
                }
                catch 
                {
                    return 0;
                }
                
            }
        }

        public GamePlayData(short _course_index)
        {
            course_index = _course_index;
        }

        public short Course_Index
        {
            get { return course_index; }
            set { course_index = value;  }

        }

        public CourseData Course_Data
        {
            get { return this.course_data; }
            set { this.course_data = value; }
        }

        public ShotData LastShotData
        {
            get { return this.last_shot_data; }
            set { this.last_shot_data = value; }
            
        }

        public HoleScoreList HoleScores
        {
            get { return this.score_list; }
            set { this.score_list = value; }
        }
    }
}
