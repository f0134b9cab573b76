namespace BelmeLia
{
    /// <summary>
    /// Logical IDs 1 to 10 are reserved; 5 and 8 are unused here. MAX is a sentinel, not a log ID.
    /// </summary>
    public enum eBelmeLiaID
    {
        //각각의 LogID 1~10번까지 예약 11번부터는 모듈분리
        ACCOUNT                         = 1,
        CASH                            = 2,
        GAME                            = 3,
        ITEM                            = 4,
        SOCIAL                          = 6,
        MISSION							= 7,
        MAIL							= 9,

        MAX                             = 999,
    }

    /// <summary>
    /// Detail IDs restart at 1 for each log ID, so they only mean something when paired with an
    /// eBelmeLiaID and many members share a number.
    /// </summary>
    public enum eBelmeLiaDetailID
    {
        //각각의 LogID에 대한 세부항목
        //ACCOUNT LogID의 세부 항목 Detail ID
        ACCOUNT_JOIN                    = 1,
        ACCOUNT_LOGIN                   = 2,
        ACCOUNT_LOGOUT                  = 3,
        ACCOUNT_PATCHSTART              = 6,
        ACCOUNT_PATCHEND                = 7,
        ACCOUNT_APPSTART                = 8,
        ACCOUNT_LOADINGEND              = 9,
        
        //CASH LogID의 세부 항목 Detail ID
        CASH_CASHCHARGE                 = 1,
        CASH_CASHEXCHANGE               = 2,
        CASH_FIRSTOPEN                  = 3,
        
        //GAME LogID의 세부 항목 Detail ID
        GAME_GAMESTART                  = 1,
        GAME_GAMEEND                    = 2,
        GAME_HOLEEND                    = 3,
        
        //ITEM LogID의 세부 항목 Detail ID
        ITEM_ITEMBUY                    = 1,
        ITEM_ITEMUPGRADE                = 3,
        ITEM_ITEMLOTTERY                = 4,
        /// <summary>
        /// EQUIP uses 101 to keep it apart from the numbered item actions.
        /// </summary>
        ITEM_EQUIP                      = 101,
        
        //SOCIAL LogID의 세부 항목 Detail ID
        SOCIAL_RECOMMENDFRIEND          = 1,

        //MAIL LogID의 세부 항목 Detail ID
        MAIL_MAILBOX					= 1,

		// MISSION LogID의 세부 항목 Detial ID
		MISSION_MISSION					= 1,

        MAX                             = 999,
    }

    // ITEMUPGRADE 로그의 UpgradeType (강화항목: 1. AWAKE, 2. ENCHANT)
    public enum eUpgradeType
    {
        AWAKE                           = 1,
        ENCHANT                         = 2,
    }
}
