/*
 * Wraps a NetLib Client for the chat server. Packets the base class hands to ProcessPacket are
 * queued under a lock, and ChatConnector's Update takes them out one at a time. Typed Send methods
 * build request objects and send them through the current Connection. Disconnected clears that
 * connection and raises m_DisconnectEvent, which ChatConnector hooks to its OnDisconnected.
 */
using System;
using System.Collections.Generic;

using NetLib;
using ChatServer;

namespace PVPNetwork
{
    public class ChatClient : Client
    {
        /// <summary>
        /// Shared by ProcessPacket and GetPacketFromQueue; each Enqueue and Dequeue locks on the
        /// queue itself.
        /// </summary>
        System.Collections.Generic.Queue<Packet> m_PacketQueue;

        public Action m_DisconnectEvent;
        
        public ChatClient() : base()
        {
            m_PacketQueue = new Queue<Packet>();
        }

        /// <summary>
        /// ChatConnector subscribes this to Connection.NotiEvent; level is ignored and every
        /// message is logged in red.
        /// </summary>
        public static void WriteLog(System.Object sender, string msg, int level)
        {
            string temp = string.Format("ChatClient.WriteLog... From: {0}, Msg: {1}", sender.ToString(), msg);
            NSUtils.Log(temp, eHTMLColor.red, 13);
        }

        /// <summary>
        /// Afterwards m_Connection is null, so IsAlive reads false and both SendPacket overloads do
        /// nothing.
        /// </summary>
        public void Disconnected()
        {
            this.m_Connection = null;
            NSUtils.Log("ChatClient.Disconnected�� ȣ���Ǿ���..", eHTMLColor.red, 13);

            if(this.m_DisconnectEvent != null)
            {
                this.m_DisconnectEvent();
            }
        }
        
        /// <summary>
        /// Returns null when empty, which ProcessPacketQueue treats as nothing to do.
        /// </summary>
        public Packet GetPacketFromQueue()
        {
            if(this.m_PacketQueue.Count == 0)
            {
                return null;
            }
            else
            {
                lock(this.m_PacketQueue)
                {
                    return this.m_PacketQueue.Dequeue();
                }
            }
        }
        
        /// <summary>
        /// Handling is deferred: packets wait here until ChatConnector dequeues them in Update.
        /// </summary>
        protected override void ProcessPacket(Packet packet)
        {
            lock (this.m_PacketQueue)
            {
                this.m_PacketQueue.Enqueue(packet);
            }
        }
        
        /// <summary>
        /// The encrypt flag chooses between PacketManager's asy key and an empty key. A null
        /// connection makes the call a no-op, and the result of Send is not acted on.
        /// </summary>
        public void SendPacket(ChatPacket.SUB sub, System.Object messageObj, bool encrypt, bool compress)
        {
            if(this.m_Connection != null)
            {
                Packet packet = ChatPacket.BuildPacket((int)sub, messageObj, encrypt ? PacketManager.Instance.asy : string.Empty, compress);
                if(!this.m_Connection.Send(packet))
                {
                }
            }
        }
        
        /// <summary>
        /// Every request except auth goes through this overload, always with the asy key and
        /// compressCD.
        /// </summary>
        public void SendPacket(ChatPacket.SUB sub, System.Object messageObj)
        {
            if(this.m_Connection != null)
            {
                Packet packet = ChatPacket.BuildPacket((int)sub, messageObj, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
                if (!this.m_Connection.Send(packet))
                {
                }
            }
        }

        public void SendCS_KeepConnection()
        {
            CS_KeepAliveReq req = new CS_KeepAliveReq();
            SendPacket(ChatPacket.SUB.CS_KeepAliveReq, req);
        }
        
        /// <summary>
        /// The only request sent with an empty key and no compression. It carries the access token,
        /// shared node, channel and language code.
        /// </summary>
        public void SendCS_Authentification(int ChannelID)
        {
            long token = PacketManager.Instance.accessToken;
            CS_AuthentificationReq req = new CS_AuthentificationReq();
            req.m_SharedNode = PacketManager.Instance.sharedNode;
            req.m_AccessToken = token;
            req.m_ChannelID = ChannelID;
            req.m_LangCode = CommonDataCenter.m_LangCd;

            SendPacket(ChatPacket.SUB.CS_AuthentificationReq, req, false, false);
        }

        public void SendCS_SendMainChat(string message)
        {
            CS_SendChatReq req = new CS_SendChatReq();
            req.m_Message = message;

            SendPacket(ChatPacket.SUB.CS_SendChatReq, req);
        }

        public void SendCS_EnterChannel(int ChannelID)
        {
            CS_EnterChannelReq req = new CS_EnterChannelReq();
            req.m_ChannelID = ChannelID;
            req.m_LangCode = CommonDataCenter.m_LangCd;

            SendPacket(ChatPacket.SUB.CS_EnterChannelReq, req);
        }

        public void SendCS_UserNotify(Shared.eNotifyType notifyType, Shared.eEquipItemGrade itemGrade, string itemNameKey, string stageNameKey, int winCount, string contestNameKey)
        {
            CS_UserNotify req = new CS_UserNotify();
            req.userName = CommonDataCenter.m_userInfo.gameNick;
            req.notifyType = notifyType;
            req.itemGrade = itemGrade;
            req.itemNameKey = itemNameKey;
            req.stageNameKey = stageNameKey;
            req.winCount = winCount;
            req.contestNameKey = contestNameKey;

            SendPacket(ChatPacket.SUB.CS_UserNotify, req);
        }

        /// <summary>
        /// Checks the connection, its socket and the socket's Connected flag before asking the
        /// connection itself, so any missing piece reads as not alive instead of throwing.
        /// </summary>
        public bool IsAlive
        {
            get
            {
                if (this.m_Connection == null ||
                    this.m_Connection.m_Socket == null ||
                    this.m_Connection.m_Socket.Connected == false)
                    return false;

                return this.m_Connection.IsAlive;
            }
        }
    }
}
