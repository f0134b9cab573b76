// Stand-in for the game server's player store: the one player of its run, read from files/player.json (its assets,
// owned items, mails, friends, licences, challenge plays, missions, records and the other users it knows, in the game's own
// classes and under the names the answers give them) and made a character by LOGIN/CreateNewPlayer. The prices, amounts and default items come from the
// tables the stand-in serves (files/table), read with the game's own table classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GARVEDEX;
using LitJson;
using Shared;

namespace GameServerStandIn
{
	public class Player
	{
		public static Player Current = new Player();
		static long seq = DateTime.UtcNow.Ticks;	// item numbers past any in the data file

		// LOBBY/GetPlayerInfo
		public UserInfo userInfo = new UserInfo();
		public CharacterCustomize customizeInfo = new CharacterCustomize();
		public CharacterInstance characterInst = new CharacterInstance();
		public string langCd = string.Empty;
		// ITEM/GetUser*List
		public List<Global_BaseClubItemInstance> baseClubs = new List<Global_BaseClubItemInstance>();
		public List<Global_BallItemInstance> balls = new List<Global_BallItemInstance>();
		public List<Global_ClubSkinItemInstance> clubSkinItemInstanceList = new List<Global_ClubSkinItemInstance>();
		public List<Global_ClothesItemInstance> clothesItems = new List<Global_ClothesItemInstance>();
		public List<ItemInstance> beautyItems = new List<ItemInstance>(), buffItems = new List<ItemInstance>(), enchantStoneItems = new List<ItemInstance>(),
			drawItems = new List<ItemInstance>(), clothesPackItemInstanceList = new List<ItemInstance>();
		// SOCIAL/Attendance: the day's attendance (its reward table, the day of it, the friends and continuous days it counts,
		// the roulette slot drawn), and when the player last attended
		public byte userType, accruedCnt;
		public int recommendFriendCnt, continuousCnt, pickedRouletteSeq;
		public DateTime attended;
		// EVENT/GetEventList
		public List<EventBannerInfo> m_BannerInfoList = new List<EventBannerInfo>();
		// MAIL/GetMailList, SOCIAL/GetInfo
		public List<MailInfo> mails = new List<MailInfo>();
		public List<FriendInfoAccepted> m_acceptedFriendList = new List<FriendInfoAccepted>();
		public List<FriendInfoWaiting> m_waitingFriendList = new List<FriendInfoWaiting>(), m_requestFriendList = new List<FriendInfoWaiting>();
		// the other users the stand-in knows (the friends' and others'), and those the player recommended (SOCIAL/RecommendUser)
		public List<User> users = new List<User>();
		public List<string> recommended = new List<string>();
		// stage licences (GAME/GiveLicenceReward), and the themes' licences and steps played (GAME/EndGame, GAME/GetStageProgress)
		public byte ownedLicence;
		public int licenceMaxReward;
		public DateTime standardTime = DateTime.UtcNow;
		public Dictionary<string, Global_StageTheme> progress = new Dictionary<string, Global_StageTheme>();
		// GAME/GetChallengeInfo
		public int maxPlayCount, remainPlayCount, rechargeCount, costItemIndex, costItemQty;
		public DateTime endTime;	// the challenge period's end
		// MISSION/PVPMissionInfoGet: the day's PVP missions, the last the claim-all one (mission 0); MISSION/GameMissionInfoGet:
		// the day's and the week's missions
		public List<MissionDailyUserData> missions = new List<MissionDailyUserData>(), daily = new List<MissionDailyUserData>(), weekly = new List<MissionDailyUserData>();
		// TOUR/GetTourList: the tours paid for
		public List<int> paidTours = new List<int>();
		// RECORD/GetPersonalRecord (its play counts are userInfo.golfTournament's), RECORD/GetRecords: the PVP matches played
		public PlayerRecordStatistics personalRecord = new PlayerRecordStatistics();
		public List<Global_BattleRecord> records = new List<Global_BattleRecord>();
		// LOGIN/Login: a restriction of the account, until its end
		public AccountStatCode account;
		public DateTime restrictedExpireTime;

		/// <summary>The player as files/player.json starts it.</summary>
		public static void Load()
		{
			Current = JsonMapper.ToObject<Player>(File.ReadAllText(Path.Combine(Program.Files, "player.json")));
		}

		/// <summary>The served tables the rules read, into the game's own table classes (their own reader put back after).</summary>
		public static void LoadTables()
		{
			var served = new TableFiles();
			bool client = PACKET_CONFIG.m_IsClient;
			PACKET_CONFIG.m_IsClient = false;	// the server's columns too (the stage steps' winds)
			foreach (IScriptTable table in new IScriptTable[] { ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance,
				ThreadSafeSingleton<Global_BaseClubItemTable>.Instance, ThreadSafeSingleton<Global_ClubSkinItemTable>.Instance,
				ThreadSafeSingleton<Global_BallItemTable>.Instance, ThreadSafeSingleton<Global_BeautyItemTable>.Instance,
				ThreadSafeSingleton<ChargeInfoTable_BaseObject>.Instance, ThreadSafeSingleton<Global_BuyItemTable>.Instance,
				ThreadSafeSingleton<Global_BaseClubEnchantCostTable>.Instance, ThreadSafeSingleton<Global_StageTable>.Instance,
				ThreadSafeSingleton<Global_ChallengeTable>.Instance, ThreadSafeSingleton<Global_TourModeTable>.Instance,
				ThreadSafeSingleton<Global_TourMapTable>.Instance, ThreadSafeSingleton<Global_MapTable>.Instance,
				ThreadSafeSingleton<Global_ClothesItemTable>.Instance, ThreadSafeSingleton<Global_ClothesPackItemTable>.Instance, ThreadSafeSingleton<Global_ClothesItemEnchantTable>.Instance,
				ThreadSafeSingleton<AttendanceRouletteTable>.Instance, ThreadSafeSingleton<ConstantTable>.Instance, SocketStandIn.Fees,
				ThreadSafeSingleton<Global_TourModeScheduleTable>.Instance, ThreadSafeSingleton<PlayerLevelTable>.Instance })
			{
				IScriptContext own = table.GetContext();
				table.SetContext(served);
				if (!table.OnReload())
					Program.Log(string.Format("table {0} not read: {1}", table.ClassName, table.LastError));
				table.SetContext(own);
			}
			PACKET_CONFIG.m_IsClient = client;
			GameRoutes.Winds = ThreadSafeSingleton<Global_StageTable>.Instance.GetWholeInfo().Values.SelectMany(t => t.licence.Values)
				.SelectMany(l => l.step.Values).ToDictionary(s => s.index, s => s.winds);
		}

		/// <summary>Takes a match's entrance fee (gold and tee pegs) of its kind and hole count.</summary>
		public void PayFee(BattleGameType kind, int holes)
		{
			var fee = (BattleFeeValue)SocketStandIn.Fees.GetType().GetMethod("GetFeeValue").Invoke(SocketStandIn.Fees, new object[] { new BattleFeeKey(kind, holes) });
			Balance(eGlobal_ItemType.GOLD, -fee.goldFee);
			Balance(eGlobal_ItemType.PLAY_TOKEN, -fee.teePegFee);
		}

		class TableFiles : IScriptContext
		{
			public string PhysicalPath { get { return string.Empty; } }
			public bool LoadFile(string[] names, out string[] rows)
			{
				rows = names.Select(n => Path.Combine(Program.Files, "table", n)).Where(File.Exists).Select(File.ReadAllText).ToArray();
				return rows.Length == names.Length;
			}
			public bool IsCompleted(out string[] failed) { failed = new string[0]; return true; }
			public void Regist(IScriptTable table) { }
			public void WriteLog(string msg) { Program.Log(msg); }
		}

		/// <summary>The player's balance of an asset after adding to it.</summary>
		public int Balance(eGlobal_ItemType type, int add = 0)
		{
			switch (type)
			{
				case eGlobal_ItemType.CASH: return userInfo.trophy += (short)add;
				case eGlobal_ItemType.GOLD: return userInfo.gold += add;
				case eGlobal_ItemType.PLAY_TOKEN: return userInfo.teepeg += (short)add;
				case eGlobal_ItemType.EXP: return userInfo.exp += add;
				case eGlobal_ItemType.STAR: return userInfo.star += add;
			}
			return 0;
		}

		/// <summary>Takes a price; false, with the game's error code for the want of it in the answer, when the player holds too little.</summary>
		public bool Spend(object answer, eGlobal_ItemType type, int price)
		{
			if (Balance(type) < price)
			{
				Packets.SetErrorCode(answer, type == eGlobal_ItemType.CASH ? "ERR_NOT_ENOUGH_CASH" : type == eGlobal_ItemType.GOLD ? "ERR_NOT_ENOUGH_GOLD" : "ERR_NOT_ENOUGH_PLAY_TOKEN");
				return false;
			}
			Balance(type, -price);
			return true;
		}

		/// <summary>
		/// Gives an item by its index, of the kind the game reads from it (NSUtils.GetItemTypeFromIndex): an asset adds to its
		/// balance, stones, buffs and packs add to the one held, anything else is a new owned item. Returns the item it went to.
		/// </summary>
		public ItemInstance Give(int index, int qty)
		{
			eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(index);
			switch (type)
			{
				case eGlobal_ItemType.ENCHANT_STONE: return Stack(enchantStoneItems, index, qty);
				case eGlobal_ItemType.BUFF: return Stack(buffItems, index, qty);
				case eGlobal_ItemType.CLOTHE_PACK: return Stack(clothesPackItemInstanceList, index, qty);
				case eGlobal_ItemType.CLOTHES_DRAW: return Stack(drawItems, index, qty);
				case eGlobal_ItemType.BASE_CLUB:
					// an enchantable option at level 0 for each option its enchant costs name
					var club = New(baseClubs, new Global_BaseClubItemInstance(), index);
					club.option_cd = (Global_BaseClubEnchantCostTable.GetInfo(index) ?? new List<Global_BaseClubEnchantCostInfo>()).Select(c => c.option_cd).Distinct().ToList();
					club.option_lv = club.option_cd.Select(c => 0).ToList();
					return club;
				case eGlobal_ItemType.BALL: return New(balls, new Global_BallItemInstance(), index);
				case eGlobal_ItemType.CLUB_SKIN: return New(clubSkinItemInstanceList, new Global_ClubSkinItemInstance(), index);
				case eGlobal_ItemType.CLOTHES: return New(clothesItems, new Global_ClothesItemInstance { enchant_level = 1 }, index);	// at the enchant table's first level
				case eGlobal_ItemType.BEAUTY: return New(beautyItems, new ItemInstance(), index);
			}
			Balance(type, qty);
			return null;
		}

		static ItemInstance Stack(List<ItemInstance> held, int index, int qty)
		{
			ItemInstance item = held.FirstOrDefault(i => i.item_index == index) ?? New(held, new ItemInstance(), index);
			item.remain_count += qty;
			return item;
		}

		static T New<T>(List<T> owned, T item, int index) where T : ItemInstance
		{
			item.item_seq = Interlocked.Increment(ref seq);
			item.item_index = index;
			item.create_time = DateTime.UtcNow;
			owned.Add(item);
			return item;
		}

		/// <summary>
		/// The character the player makes: its name, look, caddie and language, and what a round needs, worn: the
		/// character's default equipment, a wood and a putter, the first club skin and ball, and the hair, face, skin and
		/// body of its look.
		/// </summary>
		public void Create(CS_CreateNewPlayer q)
		{
			userInfo.gameNick = q.gameNickname;
			userInfo.caddieCode = q.caddieCode;
			customizeInfo = q.customize ?? customizeInfo;
			langCd = q.langCd;
			int character = (int)customizeInfo.char_cd;
			userInfo.active_character_index = character;
			characterInst.character.index = character;
			var equipment = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipTable(character);
			foreach (CharacterDefaultEquipItem e in equipment != null ? equipment.Values : Enumerable.Empty<CharacterDefaultEquipItem>())
				WearFirst(e.equipCode.ToString().ToLowerInvariant(), new[] { e.itemIndex });
			foreach (eClubModelType kind in new[] { eClubModelType.WOOD, eClubModelType.PUTTER })
				WearFirst("club", Global_BaseClubItemTable.GetAllInfos().Values.Where(c => c.club_kind_cd == (byte)kind).Select(c => c.item_index));
			WearFirst("club_skin", Global_ClubSkinItemTable.GetAllInfos().Keys);
			WearFirst("ball", Global_BallItemTable.GetAllInfos().Keys);
			foreach (var (slot, part, preset) in new[] { ("head", eEquipType.HEAD, customizeInfo.hair_preset), ("face", eEquipType.FACE, customizeInfo.face_preset) })
			{
				Global_BeautyItemInfo look = Global_BeautyItemTable.GetItemInfo(new ItemKey(character, preset, (byte)part));
				WearFirst(slot, look != null ? new[] { look.item_index } : new int[0]);
			}
			SkinColor skin = Global_BeautyItemTable.GetSkinInfo(new ItemKey(character, customizeInfo.skin_preset, (byte)eEquipType.SKIN));
			WearFirst("skin", skin != null ? new[] { skin.item_index } : new int[0]);
			BodyStyle body = Global_BeautyItemTable.GetBodyInfo(new ItemKey(character, customizeInfo.body_preset, (byte)eEquipType.BODY));
			WearFirst("body", body != null ? new[] { body.item_index } : new int[0]);
		}

		/// <summary>Gives the lowest of these item indexes and puts it on.</summary>
		void WearFirst(string slot, IEnumerable<int> indexes)
		{
			if (indexes.Any())
				Wear(slot, Give(indexes.Min(), 1));
		}

		/// <summary>Puts an owned item on in the character's slot of that name (cloth_up, ball, body...), or none to empty it;
		/// nothing for a slot the character lacks (clubs are carried, not worn).</summary>
		public void Wear(string slot, ItemInstance item)
		{
			var f = typeof(CharacterInstance).GetField(slot);
			if (f != null)
				f.SetValue(characterInst, item == null ? new ItemIdentifier() : new ItemIdentifier { index = item.item_index, seq = item.item_seq });
		}

		/// <summary>The user of this nickname, the player itself as one, or null when the stand-in knows none.</summary>
		public User Find(string nick)
		{
			if (nick == userInfo.gameNick && nick.Length > 0)
				return new User { nickName = nick, experience = userInfo.exp, characterInst = characterInst,
					gear_score = baseClubs.Sum(c => c.GetLevel()), prizeMoney = userInfo.golfTournament.prizeMoney, playcount = userInfo.golfTournament.playcount, myRecord = personalRecord };
			return users.Find(u => u.nickName == nick);
		}

		public bool IsFriend(string nick)
		{
			return m_acceptedFriendList.Exists(f => f.nickName == nick);
		}
	}

	/// <summary>Another user the stand-in knows, as files/player.json lists it: what its profile, records, ranking and search
	/// answer (under the answers' names), and the friend requests it waits on.</summary>
	public class User
	{
		public string nickName = string.Empty;
		public int experience, gear_score, prizeMoney;
		public CharacterInstance characterInst = new CharacterInstance();
		public int[] playcount = new int[3];
		public PlayerRecordStatistics myRecord = new PlayerRecordStatistics();
		public List<FriendInfoWaiting> m_waitingFriendList = new List<FriendInfoWaiting>();
	}
}
