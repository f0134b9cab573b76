namespace Shared
{
    /// <summary>
    /// Themes are spaced 10000 apart, from 110000 to 160000, so a theme id is never confused with
    /// the small values NONE and the other codes use.
    /// </summary>
    public enum eFieldTheme
    {
        NONE = 0,

        ROMANTIC_ISLAND = 110000,       // 로맨틱 아일랜드
        BURNING_DESERT = 120000,        // 불타는 사막
        SNOW_VILLAGE = 130000,          // 눈사람 마을
        SWEET_TOWN = 140000,            // 주렁주렁 마을
        CHILLY_CEMETERY = 150000,       // 으스스한 공동묘지
        FUNNY_FACTORY = 160000          // 두근두근공장
    }
}
