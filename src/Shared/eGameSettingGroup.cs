/*
 * Setting groups; values jump from 2 to 10, so MAX is 11.
 */
using NetClientLib;

namespace Shared
{
    [GlobalDefine]
    public enum eGameSettingGroup
    {
        UNDEFINED           = 0,
        NEW_CONTENTS        = 1,
        VIEW_SETTING        = 2,

        SYSTEM          = 10,

        MAX
    };
}
