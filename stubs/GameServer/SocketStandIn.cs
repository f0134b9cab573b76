// Stand-in for the PVP and chat servers: sockets on 127.0.0.1 in NetLib's own framing (NetLib.Connection),
// answering each request packet CS_xxxReq with its SC_xxxRes, built by the game's PVPPacket/ChatPacket.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ChatServer;
using LitJson;
using PVPServer;

namespace GameServerStandIn
{
	public class SocketStandIn
	{
		readonly string kind;
		readonly TcpListener listener;
		readonly List<Peer> peers = new List<Peer>();

		public SocketStandIn(string kind, int port)
		{
			this.kind = kind;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					Socket s = listener.AcceptSocket();
					var peer = new Peer(this);
					string from = s.RemoteEndPoint.ToString();
					var conn = new NetLib.Connection(s, peer, () => { }, () => { lock (peers) peers.Remove(peer); Program.Log(kind + " closed " + from); });
					peer.SetConnection(conn);
					lock (peers) peers.Add(peer);
					Program.Log(kind + " connected " + from);
					peer.Listen();
				}
			}) { IsBackground = true }.Start();
		}

		bool IsPvp { get { return kind == "PVP"; } }
		Type SubType { get { return IsPvp ? typeof(PVPPacket.SUB) : typeof(ChatPacket.SUB); } }

		/// <summary>One connected client, on NetLib's own Client so the framing is the game's.</summary>
		public class Peer : NetLib.Client
		{
			readonly SocketStandIn server;
			public Peer(SocketStandIn server) { this.server = server; }
			protected override void ProcessPacket(NetLib.Packet packet)
			{
				try { server.Answer(this, packet); }
				catch (Exception e) { Program.Log(server.kind + " error: " + e.Message); }
			}
			public void Send(NetLib.Packet packet) { m_Connection.Send(packet); }
		}

		void Answer(Peer peer, NetLib.Packet packet)
		{
			string name = Enum.GetName(SubType, packet.m_SUB) ?? packet.m_SUB.ToString();
			string ns = IsPvp ? "PVPServer" : "ChatServer";
			object req = Packets.Decode(Packets.FindType(name, ns), packet.m_Message, name == "CS_BattleLoginReq" || name == "CS_AuthentificationReq");
			Program.Log(string.Format("{0} <- {1} {2}", kind, name, req != null ? JsonMapper.ToJson(req) : packet.m_Message));
			if (!name.StartsWith("CS_")) return;

			string resName = name == "CS_UserNotify" ? "SC_UserNotifyBroadCast"
				: "SC_" + (name.EndsWith("Req") ? name.Substring(3, name.Length - 6) + "Res" : name.Substring(3));
			Reply(peer, resName, req, ns);
			// A chat line goes out to every listener of the channel, as the real servers broadcast it.
			if (name == "CS_SendChatReq" || name == "CS_SendRoomChatReq")
			{
				Peer[] all;
				lock (peers) all = peers.ToArray();
				foreach (Peer p in all) Reply(p, IsPvp ? "SC_RoomChatNotiAll" : "SC_BroadcastChatNotiAll", req, ns);
			}
		}

		void Reply(Peer peer, string resName, object req, string ns)
		{
			if (!Enum.IsDefined(SubType, resName)) { Program.Log(kind + " (no answer packet " + resName + ")"); return; }
			int sub = (int)Enum.Parse(SubType, resName);
			Type t = Packets.FindType(resName, ns);
			object res = t != null ? Activator.CreateInstance(t) : new Packets.GenericAnswer();
			Packets.Fill(res, req, 0);
			if (resName == "SC_AuthentificationRes" || resName == "SC_EnterChannelRes")
			{
				var f = res.GetType().GetField("m_ChannelID");
				if (f != null && Convert.ToInt32(f.GetValue(res)) <= 0) f.SetValue(res, 1);
			}
			// The chat broadcasts go out plain: the client reads them with no key.
			bool plain = resName == "SC_BroadcastChatNotiAll" || resName == "SC_UserNotifyBroadCast";
			NetLib.Packet answer = IsPvp ? PVPPacket.BuildPacket(sub, res, Session.Asy, Session.Compress)
				: plain ? ChatPacket.BuildPacket(sub, res) : ChatPacket.BuildPacket(sub, res, Session.Asy, Session.Compress);
			Program.Log(string.Format("{0} -> {1} {2}", kind, resName, JsonMapper.ToJson(res)));
			peer.Send(answer);
		}
	}
}
