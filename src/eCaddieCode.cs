/// <summary>
/// Caddie codes as stored in UserInfo.caddieCode and sent in CS_CreateNewPlayer.caddieCode
/// (1 man, 2 woman). Kept as constants because callers use them both as byte and as int.
/// </summary>
public static class eCaddieCode
{
	public const byte MAN = 1;
	public const byte WOMEN = 2;
}
