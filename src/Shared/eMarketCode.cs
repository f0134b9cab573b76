/*
 * Market codes 0 and 1; MAX is 2, their count.
 */
using NetClientLib;

namespace Shared
{
    [GlobalDefine]
    public enum eMarketCode
    {
        GOOGLE_PLAY     = 0,
        IOS             = 1,

        MAX
    }
}
