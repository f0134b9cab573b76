/*
 * Holds a numbered step's starting x and z coordinates; no y is stored.
 */
namespace Shared
{
    public class StageModeCourseStepBy
    {
        public byte step_number;              // 번호
        public float  startPosX;                // 시작좌표 x
        public float startPosZ;                 // 시작좌표 z

        public StageModeCourseStepBy()
        {

        }
    }
}
