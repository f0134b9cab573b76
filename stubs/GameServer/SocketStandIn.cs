// Stand-in for the PVP and chat servers: sockets on 127.0.0.1 in NetLib's own framing (NetLib.Connection),
// answering each request packet CS_xxxReq with its SC_xxxRes, built by the game's PVPPacket/ChatPacket, and carrying the
// sender's nickname and user code from its sign-in. A PVP match entrance is paired with the next one of its hole count,
// or, when none comes within BotWait, with a bot the stand-in names; both get SC_StartMatchNoti. The match is then played
// out: each shot result goes to its players and counts in its player's points and statistics, a hole ends for all once
// each player has ended it (the bot plays each hole in its par, its shots sent ahead), the next hole follows, and after the
// last the game ends by strokes, its reward paid and its record kept.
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
			public Match Match;                    // the match it plays, in its seat of it
			public int Slot;
			public readonly List<int> Strokes = new List<int>();   // its strokes of each hole it ended
			public readonly List<int> Points = new List<int>();    // its points of each hole, the one in play last
			public readonly PlayerRecordStatisticsHandler Statistics = new PlayerRecordStatisticsHandler();   // its shots and holes counted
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
					m_Players = { Seat(0, peer, peer, null, 0) }, m_SlotState = { eSlotState.FILL } });
			else if (req is CS_MatchCancelReq)
				lock (waiting) waiting.Remove(peer);
			else if (req is CS_UserShotResultReq && peer.Match != null)
				Shot(peer, (CS_UserShotResultReq)req);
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
			var match = new Match { Room = room, Maps = maps, Seats = seats };
			UserInfo u = Player.Current.userInfo;
			GameRoutes.Begin(room, maps);
			for (int i = 0; i < seats.Length; i++)
				if (seats[i] != null)
				{
					Player.Current.PayFee(BattleGameType.MATCH, holes);	// each player's entrance fee (the one player's), taken as the match starts
					seats[i].Match = match;
					seats[i].Slot = i;
					seats[i].Strokes.Clear();
					seats[i].Points.Clear();
					seats[i].Statistics.Reset();
				}
			foreach (Peer to in seats.Where(p => p != null))
				Send(to, "SC_StartMatchNoti", new SC_StartMatchNoti
				{
					m_SeqRoomID = room, m_SeqGameID = room, m_GameType = BattleGameType.MATCH, m_HoleCount = holes, m_MapIDs = maps,
					m_Theme = maps.Count > 0 ? Global_MapTable.GetGlobalMapInfo(maps[0]).themeCode : 0, m_ErrorCode = ePVPErrorCode.SUCCESS,
					m_Players = Enumerable.Range(0, seats.Length).Select(i => Seat(i, seats[i], to, match, 0)).ToList(),
					m_PlayerOrder = Enumerable.Range(0, seats.Length).ToList(),
					m_Assets = new int[] { u.trophy, u.gold, u.teepeg, u.star },
				});
		}

		/// <summary>A player in a slot as the receiver sees it: the player's own character and bag, named as it signed in, or the
		/// bot with its play of the hole.</summary>
		static RoomUserInfo Seat(int slot, Peer peer, Peer to, Match match, int hole)
		{
			Player p = Player.Current;
			var seat = new RoomUserInfo
			{
				slotnum = slot, self = peer == to, bot = peer == null, ucode = peer != null ? peer.Code : 0, nick = peer != null ? peer.Nick : "Bot",
				exp = p.userInfo.exp, equips = p.characterInst, clubs = p.baseClubs.Select(c => c.item_index).ToList(), balls = p.balls.Select(b => b.item_index).ToList(),
			};
			if (peer == null)
			{
				seat.shots = match.BotShots(hole);
				seat.sumshotcount = seat.shots.Count;
			}
			return seat;
		}

		/// <summary>A match in play: its room, maps and seats (a null one the bot's).</summary>
		public class Match
		{
			public long Room;
			public List<int> Maps;
			public Peer[] Seats;

			public int Par(int hole) { return Global_MapTable.GetGlobalMapInfo(Maps[hole]).par; }

			/// <summary>The bot's strokes of each hole: the hole's par.</summary>
			public List<int> Strokes(Peer seat) { return seat != null ? seat.Strokes : Enumerable.Range(0, Maps.Count).Select(Par).ToList(); }

			/// <summary>The bot's shots of a hole, its par of them, from the tee on a line to the cup (the map table's minimap
			/// spots), the last holed with the putter, the others with the wood of the bag it carries (the player's) and its ball.</summary>
			public List<SC_UserShotResultNotify> BotShots(int hole)
			{
				GlobalMapInfo map = Global_MapTable.GetGlobalMapInfo(Maps[hole]);
				int par = map.par, before = Enumerable.Range(0, hole).Sum(Par);
				Func<int, Vec3> spot = i => new Vec3(map.teeshotX + (map.holeX - map.teeshotX) * i / (float)par, 0f, map.teeshotY + (map.holeY - map.teeshotY) * i / (float)par);
				Func<eClubModelType, Global_BaseClubItemInfo> club = kind => Player.Current.baseClubs.Select(c => Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(c.item_index))
					.FirstOrDefault(c => c != null && c.club_kind_cd == (byte)kind) ?? new Global_BaseClubItemInfo();
				int ball = Player.Current.balls.Select(b => b.item_index).FirstOrDefault();
				return Enumerable.Range(1, par).Select(i =>
				{
					Global_BaseClubItemInfo used = club(i == par && par > 1 ? eClubModelType.PUTTER : eClubModelType.WOOD);
					return new SC_UserShotResultNotify { holenum = hole + 1, shotnum = i, shotcnt = i, sumshotcnt = before + i,
						spos = spot(i - 1), epos = spot(i), ground = i == par ? eShotResultType.HOLE_IN : i == par - 1 ? eShotResultType.GREEN : eShotResultType.FAIRWAY,
						clubIndex = used.item_index, club = used.club_detail_kind_cd, ballIndex = ball };
				}).ToList();
			}
		}

		/// <summary>
		/// A player's shot: its result to each player of the match, counted in the player's statistics (the game's own handler)
		/// and in its points of the hole (those the game shows for the score types it earned); a holed one ends the player's
		/// hole, and once every player has ended it, each one's end of the hole (its strokes and points) goes to all, then the
		/// next hole (with the bot's play of it) or the end of the game.
		/// </summary>
		void Shot(Peer peer, CS_UserShotResultReq q)
		{
			Match match = peer.Match;
			Peer[] players = match.Seats.Where(p => p != null).ToArray();
			var shot = new SC_UserShotResultNotify { uc = peer.Code, holenum = q.holenum, shotnum = q.shotnum, shotcnt = q.shotcnt, sumscore = q.sumscore,
				sumshotcnt = q.sumshotcnt, spos = q.spos, epos = q.epos, groundbefore = q.groundbefore, ground = q.ground, shottype = q.shottype, buff = q.buff,
				skill = q.skill, skill_level = q.skill_level, club = q.club, clubIndex = q.clubIndex, ballIndex = q.ballIndex };
			foreach (Peer to in players)
				Send(to, "SC_UserShotResultNotiAll", shot);
			int par = match.Par(peer.Strokes.Count);
			peer.Statistics.UpdateOnShotStatistics(q.shottype, q.groundbefore, q.ground, par, q.shotnum, Vec3.Length(q.spos, q.epos), q.shot_scores);
			if (peer.Points.Count == peer.Strokes.Count)
				peer.Points.Add(0);
			peer.Points[peer.Strokes.Count] += Points(q.shot_scores, q.shotcnt - par);
			if (q.endgame != 1)
				return;
			peer.Strokes.Add(q.shotcnt);
			peer.Statistics.UpdateOnHoleStatistics(NSUtils.CalcHoleResult(par, (byte)q.shotcnt, q.ground), peer.Strokes.Count);
			peer.Statistics.GetStatistics().clear_cnt = peer.Strokes.Count;	// each hole holed out, the base of its average putts
			int ended = peer.Strokes.Count;
			if (players.Any(p => p.Strokes.Count < ended))
				return;
			foreach (Peer p in players)
				foreach (Peer to in players)
					Send(to, "SC_UserEndHoleNotiAll", new SC_UserEndHoleNotiAll { m_ErrorCode = ePVPErrorCode.SUCCESS, m_EndHoleUserCode = p.Code, m_RoomSlotNumber = p.Slot,
						m_CurrentHoleCount = ended, m_CurrentMapIndex = match.Maps[ended - 1], m_ShotScore = p.Strokes[ended - 1], m_HoleScore = p.Points[ended - 1],
						m_CurrExp = Player.Current.userInfo.exp });
			if (ended < match.Maps.Count)
			{
				int bot = Array.IndexOf(match.Seats, null);
				foreach (Peer to in players)
					Send(to, "SC_NextHoleNoti", new SC_NextHoleNoti { m_ErrorCode = ePVPErrorCode.SUCCESS, m_PlayHoleCount = ended, m_NextMapID = match.Maps[ended],
						m_Bots = bot >= 0 ? new List<RoomUserInfo> { Seat(bot, null, to, match, ended) } : new List<RoomUserInfo>() });
			}
			else
				End(match, players);
		}

		/// <summary>
		/// The end of a match: ranked by strokes (the bot's its pars), each player's end of the game with its statistics, then
		/// the result to all: the prize of the player's rank (the served battle reward) paid in gold and prize money, its win or
		/// loss counted, with its streaks (a win adds one to the wins' and ends the losses', a loss the other way), and the match
		/// kept as its record; the player's row carries its prize money, play counts and streaks.
		/// </summary>
		void End(Match match, Peer[] players)
		{
			Player p = Player.Current;
			int[] strokes = match.Seats.Select(s => match.Strokes(s).Sum()).ToArray();
			Func<int, int> rank = i => 1 + strokes.Count(s => s < strokes[i]);
			var noti = new SC_EndGameNotiAll { m_ErrorCode = ePVPErrorCode.SUCCESS };
			lock (typeof(GameRoutes))
			{
				noti.m_PrevRank = GameRoutes.Ranking(RankSubType.PRIZE_MONEY).Find(r => r.nickName == p.userInfo.gameNick) ?? new Global_RankData();
				Func<int, int> prize = i => ((BattleRewardValue)Fees.GetType().GetMethod("GetRewardValue").Invoke(Fees, new object[] { new BattleRewardKey { mode = BattleGameType.MATCH, hole = match.Maps.Count, rank = rank(i) } })).prizeMoney;
				foreach (Peer player in players)
				{
					int won = prize(player.Slot);
					p.Balance(eGlobal_ItemType.GOLD, won);
					p.userInfo.golfTournament.prizeMoney += won;
					p.userInfo.golfTournament.playcount[(int)eBattleWinLose.PLAY]++;
					p.userInfo.golfTournament.playcount[(int)(rank(player.Slot) == 1 ? eBattleWinLose.WIN : eBattleWinLose.LOSE)]++;
					int[] streak = p.userInfo.golfTournament.consecutive;
					p.userInfo.golfTournament.consecutive = rank(player.Slot) == 1 ? new[] { streak[0] + 1, 0 } : new[] { 0, streak[1] + 1 };	// eRecentConsecutive: win, loss
					p.records.Add(new Global_BattleRecord { order = p.records.Count + 1, seqGameID = match.Room, gameType = (byte)BattleGameType.MATCH, holeCnt = (byte)match.Maps.Count,
						gameRank = (byte)rank(player.Slot), totalScore = won, totalShotCnt = (byte)strokes[player.Slot], finishDT = DateTime.UtcNow, battleResult = BattleResultType.COMPLETE });
				}
				noti.m_PrizeMoney = p.userInfo.golfTournament.prizeMoney;
				noti.m_RankList = GameRoutes.Ranking(RankSubType.PRIZE_MONEY);
				noti.m_ListGameResults = Enumerable.Range(0, match.Seats.Length).Select(i => new UserGameResult { m_UserCode = match.Seats[i] != null ? match.Seats[i].Code : 0,
					m_UserNick = match.Seats[i] != null ? match.Seats[i].Nick : "Bot", m_IsBot = match.Seats[i] == null, m_SlotNumber = i, m_GameID = match.Room, m_Rank = rank(i),
					m_SumShot = strokes[i], m_HoleShotCounts = match.Strokes(match.Seats[i]), m_PlayHoleCount = match.Maps.Count, m_PrizeMoney = match.Seats[i] != null ? p.userInfo.golfTournament.prizeMoney : 0,
					m_PlayStatistics = match.Seats[i] != null ? p.userInfo.golfTournament.playcount : new int[3], m_Consecutive = match.Seats[i] != null ? p.userInfo.golfTournament.consecutive : new int[2] }).ToList();
			}
			foreach (Peer player in players)
				foreach (Peer to in players)
					Send(to, "SC_UserEndGameNotiAll", new SC_UserEndGameNotiAll { m_ErrorCode = ePVPErrorCode.SUCCESS, m_EndGameUserCode = player.Code, m_RoomSlotNumber = player.Slot,
						m_PlayHoleCount = match.Maps.Count, m_SumShotScore = strokes[player.Slot], m_Exp = p.userInfo.exp, m_PlayMode = match.Maps.Count == 9 ? ePlayMode.PVP_9_HOLE : ePlayMode.PVP_3_HOLE,
						m_Statistics = player.Statistics.GetStatistics() });
			foreach (Peer to in players)
			{
				Send(to, "SC_EndGameNotiAll", noti);
				to.Match = null;
			}
		}

		/// <summary>The points the game shows for the score types a shot earned (InstantScoreList): by eGlobalScoreType, and for a
		/// hole-in by its strokes against par, from 4 under to par.</summary>
		static readonly int[] ScorePoints = { 0, 20, 40, -10, -10, 10, 10, 10, 30, 20, 5, 20 }, HoleInPoints = { 650, 250, 160, 100, 0 };
		static int Points(List<int> scores, int overPar)
		{
			return Enumerable.Range(0, scores.Count).Where(i => scores[i] > 0)
				.Sum(i => i == (int)eGlobalScoreType.HOLE_IN ? HoleInPoints[Math.Min(Math.Max(overPar, -4), 0) + 4] : ScorePoints[i]);
		}

		/// <summary>The PVP entrance fee and reward table, internal to the game's assembly: reached by its name.</summary>
		public static readonly IScriptTable Fees = (IScriptTable)typeof(ThreadSafeSingleton<>).MakeGenericType(typeof(BattleFeeKey).Assembly.GetType("Shared.Global_BattleFeeRewardTable")).GetProperty("Instance").GetValue(null);
	}
}
