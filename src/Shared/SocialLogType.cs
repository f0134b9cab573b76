/*
 * Enumerates social request log states, from REQUESTED through DELETED, with NONE as 0.
 */
using LitJson;

namespace Shared
{
    public enum SocialLogType
    {
        NONE = 0,
        REQUESTED = 1,
        ACCEPTED = 2,
        REJECTED = 3,
        DELETED = 4,
    }
}
