/*
 * Platform targets coded 0 to 3, with Common at 3.
 */
using NetClientLib;

namespace Shared
{
    [GlobalDefine]
    public enum eResourceTarget
    {
        WebPlayer		= 0,
        Android			= 1,
        iOS				= 2,
        Common			= 3
    }
}
