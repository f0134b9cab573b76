using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// Coins picked up on one hole of one course; an empty coin_indeces list means no coin was
    /// picked up there.
    /// </summary>
    public class ObtainedCoinInfo
    {
        public byte course_number;                  // 코스번호
        public byte hole_number;                    // 몇번쨰 홀
        public List<byte> coin_indeces = new List<byte>();    // 획득한 코인 위치 인덱스, 없으면 획득한게 없는것.
    }
}
