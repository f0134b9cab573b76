namespace Shared
{
    /// <summary>
    /// Values 8 and 9 are unused, and TROPHY jumps to 10.
    /// </summary>
    public enum eItemType
    {
        COMSUMABLE          = 0,        // 소모품
        EQUIP               = 1,        // 장비
        CLUB_SET            = 2,        // 클럽세트 (가방)
        BALL                = 3,        // 공
        CADDIE              = 4,        // 캐디
        SKILL               = 5,        // 스킬
        ETC                 = 6,        // 기타
        CHARACTER           = 7,        // 케릭터
        TROPHY              = 10,       // 트로피
        GOLD                = 11,       // 골드
        PLAYGOLFBALL        = 12,       // 플레이 골프볼
        STAR_POINT          = 13,
        EXP                 = 14,
        CLUBSET_MATERIAL    = 15,       // 클럽세트 소재
        CLUBSET_JEWEL       = 16,       // 클럽세트 보석
        STAGE_REWARD        = 17,
        /// <summary>
        /// COUNT is a real type at 18, not a total of the types.
        /// </summary>
        COUNT               = 18,       // 원자재 / 강화제 / 정수

        // 보급 아이템 인덱스 구간 (버프 아이템 200~299 안)
        SUPPLY_TYPE_PASSIVE_START   = 200,
        SUPPLY_TYPE_POWERSHOT_START = 250,
    }
}
