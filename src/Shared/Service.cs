namespace Shared
{
    public enum ServerType
    {
        /// <summary>
        /// UNKNOWN is -1, so 0 stays free for WEB.
        /// </summary>
        UNKNOWN = -1,

        WEB = 0,
        PVP = 1,
        CHAT = 2,
        PVPMGR = 3,
        MONITOR = 4,
        
    }

    public enum ServiceZoneType
    {
        DEV = 0,
        ALPHA = 1,
        IOS = 2,
        PERF = 3,
        LIVE = 4,
        LPERF = 5,
        /// <summary>
        /// MAX counts the zones and is not a zone itself.
        /// </summary>
        MAX
    }

    public enum WWWResponseResultType
    {
        /// <summary>
        /// 메시지 취득 성공
        /// </summary>
        SUCCEED = 0,            

        /// <summary>
        /// 메시지 캐시 없음, Server로부터 Request 필요
        /// </summary>
        CACHE_NOT_FOUND = 1,

        /// <summary>
        /// 메시지 있지만 내용은 빈 상태
        /// </summary>
        EMPTY_CONTENTS = 2,     
        
    }
}
