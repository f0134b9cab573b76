/// <summary>
/// Client build identity deserialized from XML by GameServerInfo; ToString shows only the type,
/// name and code, without the iOS fields.
/// </summary>
public class ClientInfo
{
	public string ClientType;

	public string ClientVersionName;

	public int ClientVersionCode;

	public string ClientType_iOS;

	public string ClientVersionName_iOS;

	public int ClientVersionCode_iOS;

	public override string ToString()
	{
		return "Type:" + ClientType + ", StrVersion:" + ClientVersionName + ", IntVersion:" + ClientVersionCode;
	}
}
