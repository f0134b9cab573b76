/*
 * Tracks per-hole score records for a course in a dictionary whose key is the hole number written
 * as a string. Records are stored or replaced through the indexer, AddScore or UpdateScore, each
 * keyed by the record's step index. GetHoleScore and the Get* helpers built on it work on clones,
 * and a missing hole yields null or a sentinel value rather than an exception. The aggregate
 * methods sum over whatever holes are present.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 홀별 스코어 목록
    /// </summary>
    public class HoleScoreList
    {
        /// <summary>
        /// One hole's record, ordered by step_index only, so two records for the same hole compare
        /// equal.
        /// </summary>
        public class HoleScore : IComparable
        {
            public int  step_index;             // 홀(스텝) 번호
            public byte shot_number;            // 샷 번호
            public byte shot_count;             // 누적 샷 카운트
            public short shot_score;            // 스코어
            public byte picked_coin_count;      // 획득한 코인 개수
            public byte getting_star;           // 획득한 별

            /// <summary>
            /// Chains to the single-index constructor, which gives step 0 with shot_number 1 and
            /// every other counter at 0.
            /// </summary>
            public HoleScore()
                : this(0)
            {
            }

            /// <summary>
            /// Unlike Reset, this takes shot_number from the caller; getting_star always starts at
            /// 0.
            /// </summary>
            public HoleScore(int _step_index, byte _shot_num, byte _shot_count, short _shot_score, byte _picked_coin_count = 0)
            {
                step_index = _step_index;
                shot_number = _shot_num;
                shot_count = _shot_count;
                shot_score = _shot_score;
                picked_coin_count = _picked_coin_count;
                getting_star = 0;
            }

            public HoleScore(int _step_index)
            {
                Reset(_step_index);
            }

            // 홀 번호 순으로 정렬
            public int CompareTo(object obj)
            {
                HoleScore other = obj as HoleScore;
                if (step_index < other.step_index)
                    return -1;
                if (step_index > other.step_index)
                    return 1;
                return 0;
            }

            public void Reset(int _step_index)
            {
                step_index = _step_index;
                Reset();
            }

            /// <summary>
            /// Returns a hole to its starting state: first shot numbered 1, with no shots counted
            /// and no score, coins or stars.
            /// </summary>
            public void Reset()
            {
                shot_number = 1;
                shot_count = 0;
                shot_score = 0;
                picked_coin_count = 0;
                getting_star = 0;
            }

            /// <summary>
            /// Copies field by field; every field is a value type, so the copy shares nothing with
            /// the original.
            /// </summary>
            public HoleScore Clone()
            {
                HoleScore copy = new HoleScore();
                copy.step_index = step_index;
                copy.shot_number = shot_number;
                copy.shot_count = shot_count;
                copy.shot_score = shot_score;
                copy.picked_coin_count = picked_coin_count;
                copy.getting_star = getting_star;
                return copy;
            }
        }

        // 홀 번호(문자열) => 스코어
        public Dictionary<string, HoleScore> holeScoreDic = new Dictionary<string, HoleScore>();

        public HoleScoreList()
        {
        }

        /// <summary>
        /// Turns a hole number into the dictionary key, so 7 becomes "7".
        /// </summary>
        private static string MakeKey(int hole_number)
        {
            return string.Format("{0}", hole_number);
        }

        /// <summary>
        /// The getter returns the stored record itself, not a copy, or null when the hole is
        /// absent. The setter adds or overwrites without checking that the value's step_index
        /// matches idx.
        /// </summary>
        public HoleScore this[int idx]
        {
            get
            {
                HoleScore score = null;
                if (holeScoreDic.TryGetValue(MakeKey(idx), out score))
                    return score;
                return null;
            }
            set
            {
                holeScoreDic[MakeKey(idx)] = value;
            }
        }

        /// <summary>
        /// Overwrites any record already stored for the same step_index, just as UpdateScore does,
        /// and ignores null.
        /// </summary>
        public void AddScore(HoleScore hole_score)
        {
            if (hole_score == null)
                return;

            holeScoreDic[MakeKey(hole_score.step_index)] = hole_score;
        }

        public void UpdateScore(HoleScore hole_score)
        {
            if (hole_score == null)
                return;

            holeScoreDic[MakeKey(hole_score.step_index)] = hole_score;
        }

        // 해당 홀 스코어의 복사본
        public HoleScore GetHoleScore(short hole_number)
        {
            HoleScore score = null;
            if (holeScoreDic.TryGetValue(MakeKey(hole_number), out score))
                return score.Clone();
            return null;
        }

        /// <summary>
        /// Returns -1 for a hole with no record.
        /// </summary>
        public int GetShotScore(short hole_number)
        {
            HoleScore score = GetHoleScore(hole_number);
            return score != null ? score.shot_score : -1;
        }

        /// <summary>
        /// byte.MaxValue (255) marks a missing hole here and in GetPickedCoinCount.
        /// </summary>
        public byte GetShotCount(short hole_number)
        {
            HoleScore score = GetHoleScore(hole_number);
            return score != null ? score.shot_count : byte.MaxValue;
        }

        public byte GetPickedCoinCount(short hole_number)
        {
            HoleScore score = GetHoleScore(hole_number);
            return score != null ? score.picked_coin_count : byte.MaxValue;
        }

        // 전체 스코어 합
        public int AggregateScore()
        {
            // Sums the score of every stored hole, negative scores included.
            int sum = 0;
            foreach (HoleScore score in holeScoreDic.Values)
                sum += score.shot_score;
            return sum;
        }

        // 스코어가 있는 홀의 샷 카운트 합
        public int AggregateShot()
        {
            int sum = 0;
            foreach (HoleScore score in holeScoreDic.Values)
            {
                // Holes whose score is 0 or negative add nothing. For example, scores 2, 0 and -1
                // with counts 4, 3 and 2 give a sum of 4.
                if (score.shot_score > 0)
                    sum += score.shot_count;
            }
            return sum;
        }

        /// <summary>
        /// True for any stored hole whatever its score, unlike the list-based IsValidHole checks.
        /// </summary>
        public bool IsValidHole(int hole_number)
        {
            return holeScoreDic.ContainsKey(MakeKey(hole_number));
        }

        public bool Empty()
        {
            return holeScoreDic.Count == 0;
        }

        public void Capacity(int _capacity)
        {
        }

        public int Count()
        {
            return holeScoreDic.Count;
        }

        public void Clear()
        {
            holeScoreDic.Clear();
        }
    }
}
