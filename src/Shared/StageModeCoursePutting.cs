namespace Shared
{
    /// <summary>
    /// Putting start point for a stage hole; only X and Z are stored, so height comes from the
    /// terrain where the ball is placed.
    /// </summary>
    public class StageModeCoursePutting
    {
        public int hole_sub_number;              // 시작홀 number
        public byte   putting_number;            // 퍼팅시작 index     1,2...
        public float  startPosX;                 // 시작좌표 x
        public float  startPosZ;                 // 시작좌표 z
        public bool is_consecutively;            // 연속 샷 여부

        public StageModeCoursePutting()
        {
        }
    }
}
