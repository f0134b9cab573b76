namespace Shared
{
    /// <summary>
    /// A PVP or chat server the server list reports: its "ip:port" id and whether it takes users.
    /// </summary>
    public class ConnectedServerInfo
    {
        public string serverID = string.Empty;
        public ServiceSnapshot serviceSnapshot;

        public ConnectedServerInfo()
        {
        }
    }
}
