/*
 * Kinds of object placed in flying play, with numeric codes running from NONE at 0 to
 * SETTI_SKILL_BOX at 32.
 */
namespace Shared
{
    public enum eFlying_ObjectType
    {
        NONE,
        COIN_OBJECT,
        SKILL_BOX,
        TRESURE_BOX,
        BALL_OBJECT,
        
        /// <summary>
        /// Entries above are implicit, 0 to 4; adding one there would give it 5, the same value as
        /// TARGET, since C# allows duplicate values.
        /// </summary>
        TARGET                  = 5,
        CHECK_POINT             = 6,
        MARK                    = 7,
        PUDDING                 = 8,
        COIN_SKILLPOINT         = 9,
        
        WARP_IN                 = 10,
        WARP_IN_STOP            = 11,
        WARP_OUT                = 12,
        
        WARP_OUT_HALF           = 13,
        FAN                     = 14,
        FAN_TWO                 = 15,
        ROBOT_HAND              = 16,
        PIPE_IN                 = 17,
        PIPE_OUT                = 18,
        FAN_TWO_EFFECT          = 19,
        
        /// <summary>
        /// The number in each RESOLVED_TYPE name does not match its value; RESOLVED_TYPE12 is 20.
        /// </summary>
        RESOLVED_TYPE12         = 20,
        RESOLVED_TYPE13         = 21,
        RESOLVED_TYPE14         = 22,
        RESOLVED_TYPE15         = 23,
        RESOLVED_TYPE16         = 24,
        RESOLVED_TYPE17         = 25,
        RESOLVED_TYPE18         = 26,
        RESOLVED_TYPE19         = 27,
        RESOLVED_TYPE20         = 28,
        RESOLVED_TYPE21         = 29,
        RESOLVED_TYPE22         = 30,
        OBSTRUCTION_BALLON      = 31,
        SETTI_SKILL_BOX         = 32,

        /// <summary>
        /// MAX_TYPE_COUNT is 33, one past SETTI_SKILL_BOX.
        /// </summary>
        MAX_TYPE_COUNT
    }
}
