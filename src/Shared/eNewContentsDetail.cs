/*
 * Content codes stepping by ten from 10 to 100, with 50 unused.
 */
using NetClientLib;

namespace Shared
{
    [GlobalDefine]
    public enum eNewContentsDetail
    {
        UNDEFINED           = 0,

        //  GameMode
        NINE_HOLE_ROUND     = 10,
        PVP_MATCH_ROUND     = 20,
        STAGE_ROUND         = 30,
        SHOP                = 40,
        ROCKER_ROOM         = 60,
        EVENT               = 70,

        //  OtherContents
        MAILBOX             = 80,
        GACHA_FRIENDPOINT   = 90,
        MANAGE_FRIEND       = 100,
        
        /// <summary>
        /// Set explicitly to 101, one past MANAGE_FRIEND; a higher code added above needs this
        /// raised by hand.
        /// </summary>
        MAX                 = 101
    };
}
