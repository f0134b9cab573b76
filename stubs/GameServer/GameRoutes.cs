// Stand-in for the game server's game rules: the routes the jobs' buttons send that spend or give change the one player
// (Player) by what the request names, at the price or amount of the served table rows, refusing with the game's own error
// code what the player cannot pay; every answer then carries the player's values under their names (item lists, mails,
// friends, licences, challenge plays, balances). A round keeps its step, maps and shots, so that its shot results and its
// end carry what the client reads to go on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARVEDEX;
using Shared;

namespace GameServerStandIn
{
	public static class GameRoutes
	{
		static readonly Dictionary<string, Action<object, object>> routes = new Dictionary<string, Action<object, object>>(StringComparer.OrdinalIgnoreCase);
		// the routes that answer about another user: run after the player's values, so that the user's own stand
		static readonly HashSet<string> ofAUser = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		// the round in play: its score (step id and holes played), its maps, the shots of the hole in play and the ground the ball
		// lies on (a hole's tee counted as the fairway)
		static Global_StageStep round = new Global_StageStep();
		static List<int> maps = new List<int>();
		static byte shots;
		static eShotResultType lie;
		static long gameSeq;
		static readonly Random draw = new Random();
		// the stage steps' winds (step, then map: an entry per shot number), the server's columns of the step table, kept
		// as the tables were read (the client, in-process, reads the same table without them)
		public static Dictionary<int, Dictionary<int, List<StageWindInfo>>> Winds = new Dictionary<int, Dictionary<int, List<StageWindInfo>>>();

		static Player P { get { return Player.Current; } }

		static void On<TReq, TRes>(string route, Action<TReq, TRes> answer, bool ofAnotherUser = false)
		{
			routes[route] = (q, a) => answer((TReq)q, (TRes)a);
			if (ofAnotherUser)
				ofAUser.Add(route);
		}

		static GameRoutes()
		{
			On<CS_CreateNewPlayer, SC_CreateNewPlayer>("LOGIN/CreateNewPlayer", (q, a) => P.Create(q));
			// a restricted account is refused until its restriction ends
			On<CS_Login, SC_Login>("LOGIN/Login", (q, a) =>
			{
				if (P.account == AccountStatCode.RESTRICTED && P.restrictedExpireTime > DateTime.UtcNow)
				{
					Packets.SetErrorCode(a, "ERR_RESTRICTED_USER");
					a.accountStatus = P.account;
				}
			});
			// a costume put on is worn in the slot of its kind
			On<CS_PutOnItem, SC_PutOnItem>("ITEM/PutOnItem", (q, a) =>
			{
				Global_ClothesItemInstance item = Owned(a, P.clothesItems, q.itemSeq);
				if (item != null)
					a.char_equip_instance = Wear(IndexSystem.GetCostumeType(item.item_index), item);
			});
			// a costume taken off gives its slot back to the character's default costume the player holds, else leaves it empty
			On<CS_TakeOffItem, SC_TakeOffItem>("ITEM/TakeOffItem", (q, a) =>
			{
				Global_ClothesItemInstance item = Owned(a, P.clothesItems, q.itemSeq);
				if (item == null)
					return;
				eEquipType slot = IndexSystem.GetCostumeType(item.item_index);
				var defaults = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipTable(P.characterInst.character.index);
				a.char_equip_instance = Wear(slot, defaults != null && defaults.TryGetValue(slot, out CharacterDefaultEquipItem d)
					? P.clothesItems.Find(c => c.item_index == d.itemIndex && c.item_seq != item.item_seq) : null);
			});
			On<CS_PutOnClubSkinItem, SC_PutOnClubSkinItem>("ITEM/PutOnClubSkinItem", (q, a) =>
			{
				Global_ClubSkinItemInstance skin = Owned(a, P.clubSkinItemInstanceList, q.itemSeq);
				if (skin != null)
					a.char_equip_instance = Wear(eEquipType.CLUBSKIN, skin);
			});

			// gold and tee pegs are bought with gems (gems themselves only through the store)
			On<CS_BuyGameAsset, SC_BuyGameAsset>("SHOP/BuyGameAsset", (q, a) =>
			{
				ChargeInfo_Gold gold = q.assetType == eGlobal_ItemType.GOLD ? ChargeInfoTable_BaseObject.GetGoldInfo(q.assetProductID) : null;
				ChargeInfo_Teepeg tee = q.assetType == eGlobal_ItemType.PLAY_TOKEN ? ChargeInfoTable_BaseObject.GetGolfballInfo(q.assetProductID) : null;
				if (gold == null && tee == null)
					Packets.SetErrorCode(a, "ERR_INCORRECT_ASSET_TYPE");
				else if (P.Spend(a, eGlobal_ItemType.CASH, gold != null ? gold.deduct_trophy : tee.deduct_trophy))
				{
					a.getAsset[(int)q.assetType - 10] = gold != null ? gold.charge_amount : tee.charge_amount;
					P.Balance(q.assetType, a.getAsset[(int)q.assetType - 10]);
				}
			});
			On<CS_BuyEnchantStoneItem, SC_BuyEnchantStoneItem>("ITEM/BuyEnchantStoneItem", (q, a) => a.enchant_stone_item = Buy(a, Global_BuyItemTable.GetBuyItemInfo(q.product_index)));
			On<CS_BuyClubSkinItem, SC_BuyClubSkinItem>("ITEM/BuyClubSkinItem", (q, a) => a.instance = Buy(a, Global_BuyItemTable.GetBuyItemInfo(q.product_index)) as Global_ClubSkinItemInstance);
			On<CS_BuyBuffItem, SC_BuyBuffItem>("ITEM/BuyBuffItem", (q, a) => a.buffItem = Buy(a, Global_BuyItemTable.GetInfoByItemIndex(q.itemIndex)));
			// a costume pack: one held is opened, else its product is paid; it opens into its amount of the character's costumes, drawn at random
			// from those that are not its default pieces (which the locker and lists leave out)
			On<CS_UseClothesPackItemItem, SC_UseClothesPackItemItem>("ITEM/UseClothesPackItem", (q, a) =>
			{
				BuyItemInfo product = Global_BuyItemTable.GetBuyItemInfo(q.product_index);
				Global_ClothesPackItemInfo pack = product != null ? Global_ClothesPackItemTable.GetItemInfo(product.item_index) : null;
				ItemInstance held = pack != null ? P.clothesPackItemInstanceList.Find(p => p.item_index == pack.item_index) : null;
				if (pack == null)
					Packets.SetErrorCode(a, "ERR_NOT_EXISTS_PRODUCT");
				else if (held != null || P.Spend(a, (eGlobal_ItemType)product.buy_asset_type, product.buy_price))
				{
					if (held != null && --held.remain_count <= 0)
						P.clothesPackItemInstanceList.Remove(held);
					a.clothes_pack_item_instance = held != null && held.remain_count > 0 ? held : null;	// none left: the client drops the pack
					List<int> defaults = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipIndex((int)P.customizeInfo.char_cd) ?? new List<int>();
					var costumes = Global_ClothesItemTable.GetAllItemInfo().Values.Where(c => c.gender != (int)P.customizeInfo.char_cd % 10 && !defaults.Contains(c.item_index)).ToList();
					for (int i = 0; i < pack.clothes_amount && costumes.Count > 0; i++)
						a.clothes_item_instance_list.Add((Global_ClothesItemInstance)P.Give(costumes[draw.Next(costumes.Count)].item_index, 1));
				}
			});

			// each raised option costs the stones of its enchant cost rows from its level to the new one, taken from the stones held
			On<CS_EnchantBaseClubItem, SC_EnchantBaseClubItem>("ITEM/EnchantBaseClubItem", (q, a) =>
			{
				Global_BaseClubItemInstance club = P.baseClubs.Find(c => c.item_seq == q.item_seq);
				ItemInstance stones = P.enchantStoneItems.FirstOrDefault();
				var costs = Global_BaseClubEnchantCostTable.GetInfo(q.item_index) ?? new List<Global_BaseClubEnchantCostInfo>();
				int count = club != null ? Math.Min(club.option_cd.Count, q.enchant_count.Count) : 0;
				int need = Enumerable.Range(0, count).Sum(i => costs.Where(c => c.option_cd == club.option_cd[i] && c.option_lv >= club.option_lv[i]
					&& c.option_lv < club.option_lv[i] + q.enchant_count[i]).Sum(c => c.need_enchant_stone));
				if (club == null)
					Packets.SetErrorCode(a, "ERR_NOT_EXIST_ITEM");
				else if (stones == null || stones.remain_count < need)
					Packets.SetErrorCode(a, "ERR_NOT_ENOUGH_ENCHANT_STONE");
				else
				{
					stones.remain_count -= need;
					for (int i = 0; i < count; i++)
						club.option_lv[i] += q.enchant_count[i];
				}
				a.club_item_instance = club;
				a.enchant_stone_item_instance = stones;
			});
			// a costume takes the experience of its materials, each that of its enchant row at the row's gold, and is at the enchant
			// level whose row holds its experience; the materials are gone, and the costumes left are answered
			On<CS_EnchantClothesItem, SC_EnchantClothesItem>("ITEM/EnchantClothesItem", (q, a) =>
			{
				Global_ClothesItemInstance item = Owned(a, P.clothesItems, q.item_seq);
				if (item == null)
					return;
				Func<Global_ClothesItemInstance, Global_ClothesItemEnchantInfo> row = c =>
				{
					Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(c.item_index);
					return NSUtils.GetEnchantInfo(info.clothes_type_cd, info.grade_cd, (int)c.enchant_level);
				};
				var materials = P.clothesItems.Where(c => c != item && q.material_item.Contains(c.item_seq)).ToList();
				if (P.Spend(a, eGlobal_ItemType.GOLD, materials.Sum(m => row(m).material_add_cost)))
				{
					Global_ClothesItemInfo kind = Global_ClothesItemTable.GetItemInfo(item.item_index);
					long exp = row(item).accumulate_exp + item.current_exp + materials.Sum(m => row(m).material_exp);
					Global_ClothesItemEnchantInfo reached = NSUtils.GetEnchantInfo(kind.clothes_type_cd, kind.grade_cd, exp);
					item.enchant_level = reached.enchant_level;
					item.current_exp = (int)(exp - reached.accumulate_exp);
					P.clothesItems.RemoveAll(materials.Contains);
				}
				a.clothes_item_instance = item;
				a.clothes_list = P.clothesItems;
			});

			On<CS_TakeMailOne, SC_TakeMailOne>("MAIL/TakeMailOne", (q, a) =>
			{
				MailInfo mail = P.mails.Find(m => m.seqMailID == q.seqMailID);
				if (mail == null)
					Packets.SetErrorCode(a, "ERR_NOT_EXIST_MAIL");
				else
					a.mailItem = new MailItemInfo { mailType = mail.mailType, itemIndex = mail.itemIndex, itemQty = mail.itemQty, itemSeq = Take(mail),
						postStringKey = mail.postStringKey, postStringParam = mail.postStringParam };
			});
			On<CS_TakeMailAll, SC_TakeMailAll>("MAIL/TakeMailAll", (q, a) =>
			{
				foreach (MailInfo mail in P.mails.Where(m => m.mailCategory == q.category).ToList())
					a.rewards.Add(new MailRewardInfo { seqMailID = mail.seqMailID, index = mail.itemIndex, qty = mail.itemQty, seq = Take(mail) });
			});

			// the gold the licences charged since the last take, as the licence popup counts it: whole minutes of the 720 that fill it
			On<CS_GiveLicenceReward, SC_GiveLicenceReward>("GAME/GiveLicenceReward", (q, a) =>
			{
				int gold = P.ownedLicence > 0 ? (int)(P.licenceMaxReward * Math.Min(1.0, Math.Floor((DateTime.UtcNow - P.standardTime).TotalMinutes) / 720)) : 0;
				if (gold <= 0)
					Packets.SetErrorCode(a, "ERR_NOT_EXISTS_LICENCE_REWARD");
				else
				{
					P.Balance(eGlobal_ItemType.GOLD, gold);
					P.standardTime = DateTime.UtcNow;
				}
			});

			// a step's round starts in the wind of its first map's first shot
			On<CS_StartStageGlobal, SC_StartStageGlobal>("GAME/StartStage", (q, a) =>
			{
				a.gameSeq = Start(a, q.gameId, q.mode == eGameModeGlobal.CHALLENGE);
				a.gameEnvironment = Wind();
			});
			On<CS_RestartStageGame, SC_RestartStageGame>("GAME/RestartStage", (q, a) =>
			{
				Start(a, round.id, false);
				a.gameEnvironment = Wind();
			});
			// a stage shot carries its step's mission progress: every mission and condition cleared, at its target, as the hole ends
			On<CS_StageModeShotResult, SC_StageModeShotResult>("GAME/StageShotResult", (q, a) =>
			{
				Shot(q, a);
				a.globalScore = round;
				a.mission_complete = a.is_hole_ended == 1;
				(a.missionProgress = new StageMissionProgressList()).Init(round.id);
				if (a.mission_complete)
					foreach (StageMissionUnitProgress mission in a.missionProgress.missions)
					{
						mission.isClear = true;
						foreach (StageMissionMinUnitProgress condition in mission.missions)
						{
							condition.isClear = true;
							condition.progressCnt = NSUtils.MissionTargetNum(condition.mission);
						}
					}
			});
			On<CS_TourShotResult, SC_TourShotResult>("TOUR/TourShotResult", Shot);
			// the putting guide for the 500 gold its button asks
			On<CS_UsePuttingGuide, SC_UsePuttingGuide>("GAME/UsePuttingGuide", (q, a) =>
			{
				a.before_value = P.userInfo.gold;
				P.Spend(a, eGlobal_ItemType.GOLD, 500);
				a.after_value = P.userInfo.gold;
			});
			On<CS_ShotResult, SC_ShotResult>("GAME/BattleShotResult", Shot);
			// the licence's progress moves on when its step in progress is cleared, and the player earns its missions' stars
			// (and a licence for a promotion step)
			On<CS_EndGame, SC_EndGame>("GAME/EndGame", (q, a) =>
			{
				round.isClear = q.isClear;
				int themeIdx = GlobalStageModeData.transfer_gameidx(round.id, GlobalStageModeData.StageGameDigit.THEME), licenceIdx = GlobalStageModeData.transfer_gameidx(round.id, GlobalStageModeData.StageGameDigit.LICENSE);
				Global_StageTheme theme;
				if (!P.progress.TryGetValue(themeIdx.ToString(), out theme))
					P.progress[themeIdx.ToString()] = theme = new Global_StageTheme { id = themeIdx };
				theme.Add(new Global_StageLicence { id = licenceIdx, progress = 1, steps = new Dictionary<string, Global_StageStep>() });
				Global_StageLicence licence = theme.licences[licenceIdx.ToString()];
				if (q.isClear && GlobalStageModeData.get_gameidx_number(round.id, GlobalStageModeData.StageGameDigit.STEP) == licence.progress)
				{
					licence.progress++;
					licence.Update(round);
					StageStepInfo step = Global_StageTable.Instance.GetStepInfo(round.id);
					if (step.isPromotion)
						P.ownedLicence++;
					foreach (StageMissionInfo mission in step.mission)	// its missions, cleared as the hole ended, each worth its level in stars
					{
						round.missions.Add(new Global_StageMission { id = mission.index, isClear = true, star = (byte)mission.level });
						P.userInfo.star += mission.level;
					}
				}
				else if (licence.steps.TryGetValue(round.id.ToString(), out Global_StageStep kept))	// a step cleared before: its kept missions and clear
				{
					round.missions.AddRange(kept.missions);
					round.isClear |= kept.isClear;
				}
				a.progress = licence.progress;
				a.score = round;
				a.gameSeq = gameSeq;
			});

			// the live tours: the served schedule's, open between its times, paid for when the player paid
			On<CS_GetTourList, SC_GetTourList>("TOUR/GetTourList", (q, a) => a.tour_list = Global_TourModeScheduleTable.GetAllInfos().Values.Select(t => new TourLiveInfo { tour_index = t.tour_index,
				open_time = t.open_time, close_time = t.close_time, is_open = t.open_time < DateTime.UtcNow && DateTime.UtcNow < t.close_time ? 1 : 0, is_pay = P.paidTours.Contains(t.tour_index) ? 1 : 0 }).ToList());
			On<CS_PayTourGame, SC_PayTourGame>("TOUR/PayTourGame", (q, a) =>
			{
				Global_TourMode_Info tour = Global_TourModeTable.GetInfo(q.tour_index);
				if (tour != null && P.Spend(a, eGlobal_ItemType.GOLD, tour.enter_cost))
				{
					a.is_pay = 1;
					P.paidTours.Add(q.tour_index);
				}
			});
			On<CS_StartTour, SC_StartTour>("TOUR/StartTour", (q, a) =>
			{
				Global_TourMode_Info tour = Global_TourModeTable.GetInfo(q.tourIndex);
				if (tour != null && P.Spend(a, eGlobal_ItemType.PLAY_TOKEN, tour.consume_tee))
					a.gameSeq = Begin(q.tourIndex, Global_TourMapTable.GetMapList(tour.map_pattern));
			});

			On<CS_RechargeChallengePlayCount, SC_RechargeChallengePlayCount>("GAME/RechargeChallengePlayCount", (q, a) =>
			{
				if (P.Spend(a, NSUtils.GetItemTypeFromIndex(P.costItemIndex), P.costItemQty))
				{
					P.remainPlayCount = P.maxPlayCount;
					P.rechargeCount++;
				}
			});
			On<CS_RequestBettingOnChallenge, SC_RequestBettingOnChallenge>("GAME/RequestBettingOnChallenge", (q, a) =>
			{
				ChallengeBettingInfo bet = ThreadSafeSingleton<Global_ChallengeTable>.Instance.GetAllChallengeInfo()
					.SelectMany(c => c.levelInfos).SelectMany(l => l.bettings).FirstOrDefault(b => b.bettingIndex == q.bettingIndex);
				if (bet != null)
					P.Spend(a, NSUtils.GetItemTypeFromIndex(bet.bettingItemIndex), bet.bettingItemQty);
			});

			On<CS_SocialAcceptFriend, SC_SocialAcceptFriend>("SOCIAL/AcceptFriend", (q, a) =>
			{
				FriendInfoWaiting asking = P.m_waitingFriendList.Find(f => f.nickName == q.nickname);
				if (asking == null)
					return;
				P.m_waitingFriendList.Remove(asking);
				P.m_acceptedFriendList.Add(a.new_friend = new FriendInfoAccepted { nickName = asking.nickName, gameLevel = asking.gameLevel });
			});
			On<CS_SocialDeleteFriend, SC_SocialRequestFriend>("SOCIAL/DeleteFriend", (q, a) => P.m_acceptedFriendList.RemoveAll(f => f.nickName == q.nickname));
			// the first attendance of the run is the data file's, a later day's counts one day more (continuous when the last was the
			// day before); its gold, the served bonus of each friend and continuous day times the roulette slot's operand, is given
			// once a day (the day's attendance answered again after)
			On<CS_SocialAttendance, SC_SocialAttendance>("SOCIAL/Attendance", (q, a) =>
			{
				bool taken = P.attended.Date == DateTime.UtcNow.Date;
				if (!taken && P.attended != default(DateTime))
				{
					a.accruedCnt = ++P.accruedCnt;
					a.continuousCnt = P.continuousCnt = P.attended.Date == DateTime.UtcNow.Date.AddDays(-1) ? P.continuousCnt + 1 : 1;
				}
				RouletteItem slot = ThreadSafeSingleton<AttendanceRouletteTable>.Instance.GetInfo(P.pickedRouletteSeq);
				if (slot != null)
					a.finalAmount = (P.recommendFriendCnt * ConstantTable.GetInt("ATTENDANCE_FRIEND_BONUS") + P.continuousCnt * ConstantTable.GetInt("ATTENDANCE_CONTINUOUS_BONUS")) * slot.operand;
				if (taken)
					Packets.SetErrorCode(a, "ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN");
				else
					P.Balance(eGlobal_ItemType.GOLD, a.finalAmount);
				P.attended = DateTime.UtcNow;
			});
			// the player's missions of the day and the week, renewed at the next midnight and the next Monday (UTC)
			On<CS_GameMissionInfoGet, SC_GameMissionInfoGet>("MISSION/GameMissionInfoGet", (q, a) =>
			{
				a.serverTime = DateTime.UtcNow;
				a.dailyRefresh = DateTime.UtcNow.Date.AddDays(1);
				a.weeklyRefresh = DateTime.UtcNow.Date.AddDays(7 - ((int)DateTime.UtcNow.DayOfWeek + 6) % 7);
			});

			// a user the stand-in knows is found, recommended once, or asked to be a friend (the request waits on its list)
			On<CS_SocialFindUser, SC_SocialFindUser>("SOCIAL/FindUser", (q, a) =>
			{
				User user = Known(a, q.nickname);
				if (user != null)
					a.gameLevel = PlayerLevelTable.CalcLevel(user.experience);
			});
			On<CS_SocialRecommendUser, SC_SocialRecommendUser>("SOCIAL/RecommendUser", (q, a) =>
			{
				if (Known(a, q.nickname) == null)
					return;
				if (q.nickname == P.userInfo.gameNick)
					Packets.SetErrorCode(a, "ERR_SOCIAL_SELF_RELATION");
				else if (P.recommended.Contains(q.nickname))
					Packets.SetErrorCode(a, "ERR_SOCIAL_ALREADY_RECOMMENDED_USER");
				else
					P.recommended.Add(q.nickname);
				a.to_reward_count = P.recommended.Count;
			});
			On<CS_SocialRequestFriend, SC_SocialRequestFriend>("SOCIAL/RequestFriend", (q, a) =>
			{
				User user = Known(a, q.nickname);
				if (user == null || user.m_waitingFriendList.Exists(f => f.nickName == P.userInfo.gameNick))
					return;
				user.m_waitingFriendList.Add(new FriendInfoWaiting { nickName = P.userInfo.gameNick, gameLevel = P.userInfo.GetLevel() });
				P.m_requestFriendList.Add(new FriendInfoWaiting { nickName = user.nickName, gameLevel = PlayerLevelTable.CalcLevel(user.experience) });
			});
			// the friends a gift can go to: the accepted ones, by nickname (in the answer's own FriendInfo, marked obsolete)
#pragma warning disable CS0618
			On<CS_GetFriendInfoList, SC_GetFriendInfoList>("SOCIAL/GetFriendInfoList", (q, a) =>
				a.friend_info_list = P.m_acceptedFriendList.Select(f => new FriendInfo { game_nickname = f.nickName }).ToList());
#pragma warning restore CS0618

			// the player's own statistics when asked for (self), and the play counts of the user asked for
			On<CS_GetPersonalRecord, SC_GetPersonalRecord>("RECORD/GetPersonalRecord", (q, a) =>
			{
				if (q.self == 1)
				{
					a.contain_self = 1;
					a.myRecord = P.personalRecord;
				}
				User user = P.Find(q.nickName);
				if (user != null)
					a.playcount = user.playcount;
			});
			// a user's profile: its level, experience, gear score, character and prize money, and whether it is a friend
			On<CS_GetPersonalData, SC_GetPersonalData>("RECORD/GetPersonalData", (q, a) =>
			{
				User user = P.Find(q.nickName);
				if (user == null)
				{
					Packets.SetErrorCode(a, "ERR_NOT_EXISTS_ACCOUNT");
					return;
				}
				foreach (FieldInfo f in typeof(User).GetFields())
					Packets.Set(a, f.Name, f.GetValue(user));
				a.characterCode = user.characterInst.character.index;
				a.level = (byte)PlayerLevelTable.CalcLevel(user.experience);
				a.isFriend = (byte)(P.IsFriend(user.nickName) ? 1 : 0);
			}, true);
			On<CS_GetRanking, SC_GetRanking>("RANKING/GetRanking", (q, a) =>
			{
				a.ranks = Ranking(q.rankSubType);
				a.myRank = a.ranks.Find(r => r.nickName == P.userInfo.gameNick);
			});
		}

		/// <summary>
		/// The user of this nickname the stand-in knows (the player, its friends and the other users of files/player.json); null,
		/// with the game's not-found error code in the answer, for another.
		/// </summary>
		static User Known(object answer, string nick)
		{
			User user = P.Find(nick);
			if (user == null)
				Packets.SetErrorCode(answer, "ERR_SOCIAL_TARG_USER_NOT_FOUND");
			return user;
		}

		/// <summary>The player and its friends, best first by the value of the rank type (ties share a rank).</summary>
		public static List<Global_RankData> Ranking(RankSubType type)
		{
			var users = new[] { P.Find(P.userInfo.gameNick) }.Where(u => u != null).Concat(P.users.Where(u => P.IsFriend(u.nickName)));
			Func<User, float> value = u => type == RankSubType.DRIVE_DIST ? u.myRecord.longest_drive_dist : type == RankSubType.CHIPIN_DIST ? u.myRecord.longest_chipin_dist
				: type == RankSubType.PUTT_DIST ? u.myRecord.longest_putt_dist : type == RankSubType.PERFECTSHOT_CNT ? u.myRecord.perfectshot_cnt : u.prizeMoney;
			var ranks = users.OrderByDescending(value).Select(u => new Global_RankData { nickName = u.nickName, rankValue = (int)value(u),
				userCode = u.nickName == P.userInfo.gameNick ? (int)Session.UserCode : 1000 + P.users.IndexOf(u) }).ToList();
			for (int i = 0; i < ranks.Count; i++)
				ranks[i].rank = i > 0 && ranks[i].rankValue == ranks[i - 1].rankValue ? ranks[i - 1].rank : i + 1;
			return ranks;
		}

		/// <summary>The route's change to the player, then the player's values under the answer's names (a route about another
		/// user last).</summary>
		public static void Answer(string route, object req, object res)
		{
			Action<object, object> change;
			bool ofAnotherUser = ofAUser.Contains(route);
			if (req != null && routes.TryGetValue(route, out change) && !ofAnotherUser)
				change(req, res);
			foreach (FieldInfo f in res.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				FieldInfo own = typeof(Player).GetField(f.Name);
				if (own != null && f.FieldType.IsAssignableFrom(own.FieldType))
					f.SetValue(res, own.GetValue(P));
			}
			// the balances, under each name an answer gives them
			foreach (string name in new[] { "cash", "trophy" })
				Packets.Set(res, name, P.userInfo.trophy);
			foreach (string name in new[] { "game_money", "gameMoney", "money", "gold", "after_gold" })
				Packets.Set(res, name, P.userInfo.gold);
			foreach (string name in new[] { "token", "teepeg" })
				Packets.Set(res, name, P.userInfo.teepeg);
			Packets.Set(res, "star", P.userInfo.star);
			Packets.Set(res, "assets", new int[] { P.userInfo.trophy, P.userInfo.gold, P.userInfo.teepeg, P.userInfo.star });
			if (req != null && ofAnotherUser)
				routes[route](req, res);
		}

		/// <summary>Puts the item on in its slot (none: the slot left empty) and answers the slot as the client reads it.</summary>
		static Global_CharEquipInstance Wear(eEquipType slot, ItemInstance item)
		{
			P.Wear(slot == eEquipType.CLUBBAG ? "club_bag" : slot == eEquipType.CLUBSKIN ? "club_skin" : slot.ToString().ToLowerInvariant(), item);
			return new Global_CharEquipInstance { equip_cd = { (byte)slot }, seq_item_id = { item != null ? item.item_seq : 0 } };
		}

		/// <summary>The player's item of this number; null, with the game's not-exist error code in the answer, for another.</summary>
		static T Owned<T>(object answer, List<T> owned, long seq) where T : ItemInstance
		{
			T item = owned.Find(i => i.item_seq == seq);
			if (item == null)
				Packets.SetErrorCode(answer, "ERR_NOT_EXIST_ITEM");
			return item;
		}

		/// <summary>A product of the buy table, paid in its asset; null when it is not sold or not paid.</summary>
		static ItemInstance Buy(object answer, BuyItemInfo product)
		{
			if (product == null)
				Packets.SetErrorCode(answer, "ERR_NOT_EXISTS_PRODUCT");
			else if (P.Spend(answer, (eGlobal_ItemType)product.buy_asset_type, product.buy_price))
				return P.Give(product.item_index, product.give_count);
			return null;
		}

		/// <summary>A mail's item given and the mail gone; the number of the item it went to.</summary>
		static long Take(MailInfo mail)
		{
			P.mails.Remove(mail);
			ItemInstance item = P.Give(mail.itemIndex, mail.itemQty);
			return item != null ? item.item_seq : 0;
		}

		/// <summary>A stage step started, paid in its tee pegs (a challenge also in one of its plays); the game's number.</summary>
		static long Start(object answer, int step, bool challenge)
		{
			StageStepInfo info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(step);
			if (info == null)
				Packets.SetErrorCode(answer, "ERR_NOT_EXISTS_GAME_INDEX");
			else if (challenge && P.remainPlayCount <= 0)
				Packets.SetErrorCode(answer, "ERR_USE_PLAY_COUNT_UP");
			else if (P.Spend(answer, eGlobal_ItemType.PLAY_TOKEN, info.playToken))
			{
				if (challenge)
					P.remainPlayCount--;
				return Begin(step, info.map);
			}
			return 0;
		}

		/// <summary>A new round of these maps; the game's number.</summary>
		public static long Begin(long id, List<int> holes)
		{
			lock (typeof(GameRoutes))	// a PVP match begins from its socket
			{
				round = new Global_StageStep { id = (int)id };
				maps = holes;
				shots = 0;
				lie = eShotResultType.FAIRWAY;
				return ++gameSeq;
			}
		}

		/// <summary>
		/// A shot of the round: its count in the hole, the ground it was played from and its result, the score types it earned
		/// (the ground it stopped on as its eGlobalScoreType, shot_type 2 and 3 nice and perfect shot), and, when the ball is
		/// in, the hole's score and whether the round is over.
		/// </summary>
		static void Shot(CS_ShotResult q, SC_ShotResult a)
		{
			eShotResultType result = (eShotResultType)q.shot_result;
			bool holed = result == eShotResultType.HOLE_IN || result == eShotResultType.SUCCESS;
			shots++;
			a.ground_before = lie;
			a.shot_info.shot_result = q.shot_result;
			lie = holed ? eShotResultType.FAIRWAY : result;
			a.current_hole_score = new HoleScoreList.HoleScore(round.id, (byte)(shots + 1), shots, 0);
			a.shot_info.shot_init.shot_number = (byte)(shots + 1);	// the next shot, which goes on from where the ball stopped
			int[] scores = new int[(int)eGlobalScoreType.MAX];
			eGlobalScoreType ground;
			if (Enum.TryParse(result.ToString(), out ground))
				scores[(int)ground] = 1;
			if (q.shot_type >= 2)
				scores[q.shot_type - 1] = 1;
			a.scores = scores.ToList();
			if (holed)
			{
				round.scores.Add(new Global_StageScore { mapId = round.scores.Count < maps.Count ? maps[round.scores.Count] : 0, shotCount = shots });
				shots = 0;
				a.is_hole_ended = 1;
				a.isGameEnd = (byte)(round.scores.Count >= maps.Count ? 1 : 0);
			}
			GameEnvironment next = Wind();	// the next shot's: on this hole, or the next hole's first
			a.shot_info.shot_init.wind_dir = next.wind_dir;
			a.shot_info.shot_init.wind_speed = next.wind_speed;
		}

		/// <summary>
		/// The wind of the round's next shot: one of the directions of the step's entry for that shot on the map of the hole in
		/// play (else the map's last entry before it) and a speed from the entry's min to its max; calm where there is none.
		/// </summary>
		static GameEnvironment Wind()
		{
			Dictionary<int, List<StageWindInfo>> ofStep;
			List<StageWindInfo> ofMap = null;
			if (round.scores.Count < maps.Count && Winds.TryGetValue(round.id, out ofStep))
				ofStep.TryGetValue(maps[round.scores.Count], out ofMap);
			StageWindInfo wind = ofMap != null ? ofMap.LastOrDefault(w => w.shotNum <= shots + 1) : null;
			if (wind == null)
				return new GameEnvironment();
			return new GameEnvironment { wind_dir = (byte)wind.winDir[draw.Next(wind.winDir.Count)],
				wind_speed = (byte)draw.Next(wind.winSpeedMin, Math.Max(wind.winSpeedMin, wind.winSpeedMax) + 1) };
		}
	}
}
