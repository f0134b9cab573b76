using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// PVP 모드 게임 진행 정보
    /// </summary>
    public class PvpModeGameData
    {
        public short course_index;                  // 코스 인덱스
        public byte  progress_hole_number;          // 진행중인 홀 번호
        public byte  current_hole_number;           // 이동한 홀 번호
        public byte  current_shot_number;           // 현재 샷 번호
        public float last_shot_x;                   // 마지막 샷 위치 x
        public float last_shot_y;                   // 마지막 샷 위치 y
        public float last_shot_z;                   // 마지막 샷 위치 z
        public int   last_shot_score;               // 마지막 샷 스코어
        public eShotResultType last_shot_result;    // 마지막 샷 결과
        public float current_shot_distance;         // 현재 샷 거리
        public PvpModeGameScore score_list = new PvpModeGameScore();    // 홀별 스코어

        public PvpModeGameData()
        {
        }

        /// <summary>
        /// Shot distance, result and the score lists are copied into the new object's own lists, so
        /// later list changes do not carry over.
        /// </summary>
        public PvpModeGameData Clone()
        {
            PvpModeGameData copy = new PvpModeGameData();
            copy.course_index = course_index;
            copy.progress_hole_number = progress_hole_number;
            copy.current_hole_number = current_hole_number;
            copy.current_shot_number = current_shot_number;
            copy.last_shot_x = last_shot_x;
            copy.last_shot_y = last_shot_y;
            copy.last_shot_z = last_shot_z;
            copy.last_shot_score = last_shot_score;
            copy.last_shot_result = last_shot_result;
            copy.current_shot_distance = current_shot_distance;
            copy.score_list.score_array.AddRange(score_list.score_array);
            copy.score_list.shot_score_array.AddRange(score_list.shot_score_array);
            return copy;
        }
    }

    /// <summary>
    /// PVP 모드 홀별 점수
    /// </summary>
    public class PvpModeGameScore
    {
        public List<int> score_array;               // 홀별 점수
        public List<byte> shot_score_array;         // 홀별 스코어 상태, 0 은 없는홀

        public PvpModeGameScore()
        {
            score_array = new List<int>();
            shot_score_array = new List<byte>();
        }

        /// <summary>
        /// Hole numbers are 1-based; a state byte of 0 marks a hole the course does not have.
        /// </summary>
        public bool IsValidHole(int hole_number)
        {
            if (hole_number < 1 || hole_number > shot_score_array.Count)
            {
                return false;
            }

            return shot_score_array[hole_number - 1] > 0;
        }
    }
}
