/*
 * Keeps, per service zone, lists of chat and PVP server endpoint strings read from two
 * tab-separated sources, and answers endpoint, offline and channel-to-server queries from them.
 * OnReload rebuilds staging ("Mock") dictionaries through Initialize, parses both sources into
 * them and, only if both parse, ApplyTable makes them live. After loading, the Overwrite and
 * Remove methods edit the live lists in place, and the Overwrite methods raise dirty flags that
 * the IsDirty methods read and by default clear. All dictionaries and flags are static and shared
 * by every instance.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class ServerListTable : ThreadSafeSingleton<ServerListTable>, IScriptTable
    {
        // state flag ----------------------------------------------- //
        protected bool initialized = false;
        public string LastError { get; set; }

        // script & context ----------------------------------------- //
        protected IScriptContext scriptContext;
        /// <summary>
        /// Order matters: OnReload parses table[0] as the chat list and table[1] as the PVP list.
        /// </summary>
        private readonly string[] sourceName = { "Global_ChatServerList.txt", "Global_PVPServerList.txt" };
        public string ClassName => GetType().ToString();

		public string[] SourceName => sourceName;
		public bool IsInitialized() => initialized ;
        public IScriptContext GetContext() => scriptContext ;
        public void SetContext( IScriptContext context ) { scriptContext = context; }
        /// <summary>
        /// Live and staging then point at the same dictionaries; OnReload's call to Initialize
        /// creates new staging ones first, so the next reload does not mutate live lists.
        /// </summary>
        public void ApplyTable()
		{
            lock (m_chatIPEndpointDic)
            {
                m_chatIPEndpointDic = m_chatIPEndpointDicMock;
            }
            lock (m_pvpIPEndpointDic)
            {
                m_pvpIPEndpointDic = m_pvpIPEndpointDicMock;
            }
        }

        #region Code For Read EndPoint
        // Chat / PVP end point list
        private static Dictionary<ServiceZoneType, List<string>> m_chatIPEndpointDic = new Dictionary<ServiceZoneType, List<string>>();
        private static Dictionary<ServiceZoneType, List<string>> m_pvpIPEndpointDic = new Dictionary<ServiceZoneType, List<string>>();
        private static Dictionary<ServiceZoneType, List<string>> m_chatIPEndpointDicMock = new Dictionary<ServiceZoneType, List<string>>();
        private static Dictionary<ServiceZoneType, List<string>> m_pvpIPEndpointDicMock = new Dictionary<ServiceZoneType, List<string>>();

        // Check if PVP server list had been changed.
        private static bool m_isDirtyPVPEndpoints = false;
        /// <summary>
        /// Set only by OverwritePvpEndpointList, not by removals or reloads; pass reset false to
        /// read without clearing.
        /// </summary>
        public bool IsDirtyPVPServer(bool reset = true)
        {
            var rtVal = m_isDirtyPVPEndpoints;
            if (reset)
            {
                m_isDirtyPVPEndpoints = false;
            }

            return rtVal;
        }

        private static bool m_isDirtyChatEndpoints = false;
        public bool IsDirtyChatServer(bool reset = true)
        {
            var rtVal = m_isDirtyChatEndpoints;
            if (reset)
            {
                m_isDirtyChatEndpoints = false;
            }

            return rtVal;
        }

        /// <summary>
        /// Only zone values whose integer is 0 to 5 get an empty list; any other zone has no key,
        /// so a DATAROW naming it throws during parsing, and the live-list methods that index by
        /// zone throw for it.
        /// </summary>
        public void Initialize()
        {
            m_chatIPEndpointDicMock = new Dictionary<ServiceZoneType, List<string>>();
            m_pvpIPEndpointDicMock = new Dictionary<ServiceZoneType, List<string>>();

            Array _ = Enum.GetValues(typeof(ServiceZoneType));
            foreach (var zoneType in _)
            {
                var type = (ServiceZoneType)zoneType;
                if ((int)type >= 0 && (int)type < 6)
                {
                    m_chatIPEndpointDicMock.Add(type, new List<string>());
                    m_pvpIPEndpointDicMock.Add(type, new List<string>());
                }
            }
        }
        public bool OnReload()
        {
            initialized = false;

            Initialize();

            string[] table;
            if( false == GetContext().LoadFile( sourceName, out table ) )
            {
                // Only this failure is logged through the context; parse failures below set
                // LastError without logging.
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog( LastError );
                return false;
            }

            string errorMsg = string.Empty;

            // Chat Server List를 조회한다.
            if ( Initialize_ChatServerList(table[0], ref errorMsg) == false )
            {
                LastError = errorMsg;
                return false;
            }

            // PVP Server List를 조회한다.
            if ( Initialize_PVPServerList(table[1], ref errorMsg) == false )
            {
                LastError = errorMsg;
                return false;
            }

            initialized = true;
            ApplyTable();

            return true;
        }

        private bool Initialize_ChatServerList(string tableRawData, ref string errorMsg)
        {
            var splitRowString = new string[] { "\r\n", "\n" };
            var rows = tableRawData.Split(splitRowString, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // There is no header skip; only rows whose first cell is exactly "DATAROW" are
                // read.
                for (int i = 0; i < rows.Length; i++)
                {
                    var cells = rows[i].Split(new char[] { '\t' });
                    if (!cells[0].Equals("DATAROW"))
                    { continue; }

                    // After the marker come the zone (Enum.Parse accepts a member name or its
                    // number), the endpoint string and an activation byte, e.g.
                    // "DATAROW<TAB>zone<TAB>host:port<TAB>1"; only 1 adds the endpoint, other
                    // bytes skip it, and a non-byte value throws and fails the reload.
                    int column = 1;
                    var tmpType = (ServiceZoneType)Enum.Parse(typeof(ServiceZoneType), cells[column++]);
                    string iep = cells[column++];
                    byte isActivated = byte.Parse(cells[column++]);

                    if (isActivated == 1)
                    {
                        // Duplicate endpoints in the source are added again, not filtered.
                        m_chatIPEndpointDicMock[tmpType].Add(iep);
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = e.Message;
                return false;
            }

            return true;
        }

        private bool Initialize_PVPServerList(string tableRawData, ref string errorMsg)
        {
            var splitRowString = new string[] { "\r\n", "\n" };
            var rows = tableRawData.Split(splitRowString, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    var cells = rows[i].Split(new char[] { '\t' });
                    if (!cells[0].Equals("DATAROW"))
                    { continue; }

                    int column = 1;
                    var tmpType = (ServiceZoneType)Enum.Parse(typeof(ServiceZoneType), cells[column++]);
                    string iep = cells[column++];
                    byte isActivated = byte.Parse(cells[column++]);

                    if (isActivated == 1)
                    {
                        m_pvpIPEndpointDicMock[tmpType].Add(iep);
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing zone returns a one-element array holding an empty string, not an empty array;
        /// otherwise a new array copied from the live list.
        /// </summary>
        public string[] GetPVPServerList(ServiceZoneType zoneType)
        {
            if (m_pvpIPEndpointDic.ContainsKey(zoneType) == false)
            {
                return new string[] { string.Empty };
            }

            return m_pvpIPEndpointDic[zoneType].ToArray();
        }

        public string[] GetChatServerList(ServiceZoneType zoneType)
        {
            if (m_chatIPEndpointDic.ContainsKey(zoneType) == false)
            {
                return new string[] { string.Empty };
            }

            return m_chatIPEndpointDic[zoneType].ToArray();
        }


        /// <summary>
        /// Removes the first exact "ip:port" match from the live list and returns whether one was
        /// found; it does not set the dirty flag and throws for a zone with no list.
        /// </summary>
        public bool RemovePvpEndpontFromList(ServiceZoneType zoneType, string ip, int port)
        {
            var iep = string.Format("{0}:{1}", ip, port);
            var rtVal = m_pvpIPEndpointDic[zoneType].Remove(iep);
            return rtVal;
        }

        /// <summary>
        /// Only appends: null entries and those whose serviceSnapshot.activate is false are
        /// skipped, serverID is added when not already present, and endpoints missing from ieps
        /// stay. The dirty flag is set even when nothing was added.
        /// </summary>
        public void OverwritePvpEndpointList(ServiceZoneType zoneType, List<ConnectedServerInfo> ieps)
        {
            for (int i = 0; i < ieps.Count; i++)
            {
                var infoTmp = ieps[i];
                if (infoTmp == null) { continue; }
                if (infoTmp.serviceSnapshot.activate == false) { continue; }

                var indexTmp = m_pvpIPEndpointDic[zoneType].FindIndex(x => { return x == infoTmp.serverID; });
                if (indexTmp < 0)
                {
                    m_pvpIPEndpointDic[zoneType].Add(infoTmp.serverID);
                }
            }
            m_isDirtyPVPEndpoints = true;
        }

        public void OverwriteChatEndpointList(ServiceZoneType zoneType, List<ConnectedServerInfo> ieps)
        {
            for (int i = 0; i < ieps.Count; i++)
            {
                var infoTmp = ieps[i];
                if (infoTmp == null) { continue; }
                if (infoTmp.serviceSnapshot.activate == false) { continue; }

                var indexTmp = m_chatIPEndpointDic[zoneType].FindIndex(x => { return x == infoTmp.serverID; });
                if (indexTmp < 0)
                {
                    m_chatIPEndpointDic[zoneType].Add(infoTmp.serverID);
                }
            }
            m_isDirtyChatEndpoints = true;
        }

        // NCLog 또는 Service Unavailable 접속시 해당 IEP가 Serverlist에 포함되어있나 체크하기 위해.
        public bool IsOffline(ServerType srvType, ServiceZoneType zoneType, string iep)
        {
            // A server type other than PVP or CHAT leaves this list empty, so the method reports
            // offline (true).
            List<string> srvGuidList = new List<string>();
            if( srvType == ServerType.PVP )
            {
                srvGuidList = m_pvpIPEndpointDic[zoneType];
            }
            else if( srvType == ServerType.CHAT )
            {
                srvGuidList = m_chatIPEndpointDic[zoneType];
            }

            // 리스트에 있는 경우.
            if (srvGuidList.Exists(x => { return x == iep; }) == true)
            {
                return false;
            }

            // 리스트에 없는 경우 => OffLine 상태임.
            return true;
        }

        public bool RemoveChatEndpointFromList(ServiceZoneType zoneType, string ip, int port)
        {
            var iep = string.Format("{0}:{1}", ip, port);
            var rtVal = m_chatIPEndpointDic[zoneType].Remove(iep);
            return rtVal;
        }

        public string GetChatServerByChannelID(ServiceZoneType zoneType, int channelID)
        {
            // channelID로부터 해당 채널에 속하는 Chat서버를 조회하기 위해서...

            // Zone에 해당하는 채널은 333개가 존재 하기 때문에, 이를 기준으로 channelID로부터 ServerIp:Port를 찾아낸다.

            string[] chatServerList = GetChatServerList(zoneType);
            // A missing zone gives the single empty string, which splits into no parts and is
            // skipped, so the result is empty.
            if (chatServerList == null) { return string.Empty; }

            foreach( var rawIP in chatServerList )
            {
                // Entries without exactly one colon-separated host and port, or with a non-numeric
                // port, are skipped; the first entry in list order whose range holds channelID
                // wins.
                var parseIP = rawIP.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries );
                if ( parseIP.Length != 2 ) { continue; }

                int serverID = 0;
                if ( int.TryParse( parseIP[1], out serverID ) == false ) { continue; }

                // E.g. port 32102 gives 2, so channels 334 to 666; port 32101 gives 1, channels 1
                // to 333. A port of 32100 gives 0, a range of -332 to 0.
                serverID = serverID % 32100;
                int minChannelID = ( serverID - 1 ) * 333 + 1;
                int maxChannelID = serverID * 333;

                // Check Rule
                if ( minChannelID <= channelID && channelID <= maxChannelID )
                {
                    return rawIP;
                }
            }

            return string.Empty;
        }

        #endregion // Code For Read EndPoint
    }
}
