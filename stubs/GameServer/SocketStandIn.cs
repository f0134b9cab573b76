// Stand-in for the PVP and chat servers: sockets on 127.0.0.1 in NetLib's own framing (NetLib.Connection),
// answering each request packet CS_xxxReq with its SC_xxxRes, built by the game's PVPPacket/ChatPacket, and carrying the
// sender's nickname and user code from its sign-in. A PVP match entrance is paired with the next one of its hole count,
// or, when none comes within BotWait, with a bot the stand-in names; both get SC_StartMatchNoti.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ChatServer;
using LitJson;
using PVPServer;
using Shared;

namespace GameServerStandIn
{
	public class SocketStandIn
	{
		readonly string kind;
		readonly TcpListener listener;
		readonly List<Peer> peers = new List<Peer>();
		readonly List<Peer> waiting = new List<Peer>();   // match entrances not paired yet
		static long rooms;
		static readonly TimeSpan BotWait = TimeSpan.FromSeconds(3);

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
					var conn = new NetLib.Connection(s, peer, () => { }, () => { lock (peers) peers.Remove(peer); lock (waiting) waiting.Remove(peer); Program.Log(kind + " closed " + from); });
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
			public int Code;                       // the player's, from the sign-in
			public string Nick = string.Empty;
			public byte Holes;                     // the hole count of the match it waits for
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
			if (name == "CS_BattleLoginReq" || name == "CS_AuthentificationReq")
			{
				peer.Code = (int)Session.UserCode;
				peer.Nick = Player.Current.userInfo.gameNick;
			}

			string resName = name == "CS_UserNotify" ? "SC_UserNotifyBroadCast"
				: "SC_" + (name.EndsWith("Req") ? name.Substring(3, name.Length - 6) + "Res" : name.Substring(3));
			object res;
			lock (waiting)	// a match entrance is answered and queued at once, so the next entrance finds it waiting
			{
				res = Reply(peer, resName, req, peer);
				if (req is CS_MatchEntranceReq)
					Enter(peer, ((CS_MatchEntranceReq)req).m_HoleCount);
			}
			// A chat line goes out to every listener of the channel, as the real servers broadcast it.
			if (name == "CS_SendChatReq" || name == "CS_SendRoomChatReq")
			{
				Peer[] all;
				lock (peers) all = peers.ToArray();
				foreach (Peer p in all) Reply(p, IsPvp ? "SC_RoomChatNotiAll" : "SC_BroadcastChatNotiAll", req, peer);
			}
			else if (res is SC_CreateRoomRes)
				Send(peer, "SC_RoomInfoRes", new SC_RoomInfoRes { m_SeqRoomID = ((SC_CreateRoomRes)res).m_SeqRoomID, m_ErrorCode = ePVPErrorCode.SUCCESS,
					m_Players = { Seat(0, peer, peer) }, m_SlotState = { eSlotState.FILL } });
			else if (req is CS_MatchCancelReq)
				lock (waiting) waiting.Remove(peer);
		}

		object Reply(Peer to, string resName, object req, Peer from)
		{
			if (!Enum.IsDefined(SubType, resName)) { Program.Log(kind + " (no answer packet " + resName + ")"); return null; }
			Type t = Packets.FindType(resName, IsPvp ? "PVPServer" : "ChatServer");
			object res = t != null ? Activator.CreateInstance(t) : new Packets.GenericAnswer();
			Packets.Fill(res, req, 0);
			Packets.Set(res, "m_Nickname", from.Nick);
			Packets.Set(res, "m_ChatUserCode", from.Code);
			if (resName == "SC_AuthentificationRes" || resName == "SC_EnterChannelRes")
			{
				var f = res.GetType().GetField("m_ChannelID");
				if (f != null && Convert.ToInt32(f.GetValue(res)) <= 0) f.SetValue(res, 1);
			}
			if (res is SC_CreateRoomRes)
				((SC_CreateRoomRes)res).m_SeqRoomID = Interlocked.Increment(ref rooms);
			Send(to, resName, res);
			return res;
		}

		void Send(Peer to, string resName, object res)
		{
			int sub = (int)Enum.Parse(SubType, resName);
			// The chat broadcasts go out plain: the client reads them with no key.
			bool plain = resName == "SC_BroadcastChatNotiAll" || resName == "SC_UserNotifyBroadCast";
			NetLib.Packet answer = IsPvp ? PVPPacket.BuildPacket(sub, res, Session.Asy, Session.Compress)
				: plain ? ChatPacket.BuildPacket(sub, res) : ChatPacket.BuildPacket(sub, res, Session.Asy, Session.Compress);
			Program.Log(string.Format("{0} -> {1} {2}", kind, resName, JsonMapper.ToJson(res)));
			to.Send(answer);
		}

		/// <summary>A match entrance: paired with one already waiting for the same hole count, else waiting for one, and a bot's
		/// after BotWait.</summary>
		void Enter(Peer peer, byte holes)
		{
			Peer other;
			lock (waiting)
			{
				other = waiting.FirstOrDefault(p => p.Holes == holes && p != peer);
				if (other != null)
					waiting.Remove(other);
				else if (!waiting.Contains(peer))
					waiting.Add(peer);
				peer.Holes = holes;
			}
			if (other != null)
				StartMatch(holes, other, peer);
			else
				Task.Delay(BotWait).ContinueWith(_ =>
				{
					bool alone;
					lock (waiting) alone = waiting.Remove(peer);
					if (alone) StartMatch(holes, peer, null);
				});
		}

		/// <summary>
		/// SC_StartMatchNoti to each player of the match (a null one is the bot): its room and game, the PVP maps of the
		/// served map table (those not kept out of battles) for its holes, the players in slot order, each its own self, and the
		/// assets left after the entrance fees.
		/// </summary>
		void StartMatch(byte holes, params Peer[] seats)
		{
			List<int> pvp = Global_MapTable.GetContainer().Values.Where(m => m.excludeBattleMap == 0).Select(m => m.index).OrderBy(i => i).ToList();
			List<int> maps = Enumerable.Range(0, pvp.Count > 0 ? holes : 0).Select(i => pvp[i % pvp.Count]).ToList();
			long room = Interlocked.Increment(ref rooms);
			UserInfo u = Player.Current.userInfo;
			GameRoutes.Begin(room, maps);
			foreach (Peer payer in seats.Where(p => p != null))
				Player.Current.PayFee(BattleGameType.MATCH, holes);	// each player's entrance fee (the one player's), taken as the match starts
			foreach (Peer to in seats.Where(p => p != null))
				Send(to, "SC_StartMatchNoti", new SC_StartMatchNoti
				{
					m_SeqRoomID = room, m_SeqGameID = room, m_GameType = BattleGameType.MATCH, m_HoleCount = holes, m_MapIDs = maps,
					m_Theme = maps.Count > 0 ? Global_MapTable.GetGlobalMapInfo(maps[0]).themeCode : 0, m_ErrorCode = ePVPErrorCode.SUCCESS,
					m_Players = Enumerable.Range(0, seats.Length).Select(i => Seat(i, seats[i], to)).ToList(),
					m_PlayerOrder = Enumerable.Range(0, seats.Length).ToList(),
					m_Assets = new int[] { u.trophy, u.gold, u.teepeg, u.star },
				});
		}

		/// <summary>A player in a slot as the receiver sees it: the player's own character and bag, named as it signed in, or the bot.</summary>
		static RoomUserInfo Seat(int slot, Peer peer, Peer to)
		{
			Player p = Player.Current;
			return new RoomUserInfo
			{
				slotnum = slot, self = peer == to, bot = peer == null, ucode = peer != null ? peer.Code : 0, nick = peer != null ? peer.Nick : "Bot",
				exp = p.userInfo.exp, equips = p.characterInst, clubs = p.baseClubs.Select(c => c.item_index).ToList(), balls = p.balls.Select(b => b.item_index).ToList(),
			};
		}
	}
}
