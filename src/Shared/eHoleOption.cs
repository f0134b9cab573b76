namespace Shared
{
    /// <summary>
    /// Values from 1 to 4 name hole options; MAX is 5.
    /// </summary>
    public enum eHoleOption
    {
        NONE        = 0,
        COIN        = 1, // 코인 사용 여부 - 사용하면 1, 사용 안하면 0
        COIN_VALUE  = 2, // 코인의 비중 - 일반 코인들의 발생 비율
        COIN_SIZE   = 3, // 코인의 크기 - 랜덤으로 1~5의 코인 생성
        WIND        = 4, // 바람 속성 - 바람의 크기와 방향으로 생성
        MAX          
    }
}
