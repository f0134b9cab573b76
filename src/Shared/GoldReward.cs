namespace Shared
{
    /// <summary>
    /// 골드 보상 타입
    /// </summary>
    public class GoldReward
    {
        /// <summary>
        /// Always five slots; aggregate sums every slot.
        /// </summary>
        public int[] values = new int[5];   // 갯수 5개 - 해당 목록에 맞게

        public GoldReward()
        {
        }

        // bonus_value 가 1보다 크면 합계에 배수를 곱한다
        public int aggregate(int bonus_value = 1)
        {
            int sum = 0;
            foreach(int v in values)
            {
                sum += v;
            }

            // 배수는 별도로 곱해줌
            if (bonus_value > 1)
                return (sum * bonus_value);
 
            return sum;
        }

        // 초기화
        public void clear()
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = 0;
        }
    }
}
