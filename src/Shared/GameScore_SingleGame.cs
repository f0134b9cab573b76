/*
 * Keeps a single game's per-hole scores in two parallel lists sized by
 * constants.MAX_HOLE_SINGLE_GAME, and tells which holes exist.
 */
using System;
using System.Collections.Generic;

/*
    싱글게임 점수 전체정보 - 로컬 전용
*/
namespace Shared
{
    public class GameScore_SingleGame
    {
        public List<int> score_array;                   // 코스의 홀별 점수
        public List<byte> shot_score_array;             // 코스의 홀별 스코어 상태 -> ex{-3,-2,-1,0,1,2,3,4}, 0 은 없는홀

        
        public GameScore_SingleGame()
        {
            score_array = new List<int>();
            shot_score_array = new List<byte>();
            // Both lists start as zeros, so every hole counts as absent until a nonzero status is
            // written.
            for (int i = 0; i < constants.MAX_HOLE_SINGLE_GAME; i++)
            {
                score_array.Add(0);
                shot_score_array.Add(0);
            }
        }

        public bool IsValidHole(int hole_number)
        {
            if (hole_number <1 || hole_number > shot_score_array.Count)
            {
                return false;
            }

            // Hole numbers are 1-based, so hole 1 reads index 0, and a zero status means the hole
            // does not exist.
            return shot_score_array[hole_number-1] > 0;
        }

    }
}
