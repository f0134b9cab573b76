namespace Shared
{
    /// <summary>
    /// Route folders of the game server; the name goes into the address ("SOCIAL/" + page + ".aspx").
    /// </summary>
    public enum eCategory
    {
        SOCIAL,
    }
}
