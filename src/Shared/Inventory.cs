/*
 * Keeps one player's owned items in one dictionary per item category, along with two small data
 * classes for character looks and tournament state. Each category has Clear, key-list and
 * single-item getters, and Add methods. The FromInstance variants look up static data in a table
 * by item_index, wrap it with the owned instance in an InventoryItem, and pass it to the plain
 * Add, which enforces the duplicate rule. Most categories are keyed by item_seq, beauty and buff
 * items by item_index, and enchant stones are stored as bare instances. GetGearScore reads the
 * base clubs back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// A character choice plus four look presets; every preset starts at 1 on a new instance.
	/// </summary>
	public class CharacterCustomize
	{
		public CharacterCode char_cd = CharacterCode.DEFAULT_GUY;
		public byte hair_preset = 1;
		public byte face_preset = 1;
		public byte body_preset = 1;
		public byte skin_preset = 1;

		/// <summary>
		/// Builds a new instance with every field copied, so later edits to the copy leave the
		/// source unchanged.
		/// </summary>
		public CharacterCustomize Copy()
		{
			return new CharacterCustomize()
			{
				char_cd = this.char_cd,
				hair_preset = this.hair_preset,
				face_preset = this.face_preset,
				body_preset = this.body_preset,
				skin_preset = this.skin_preset,
			};
		}
	}

    /// <summary>
    /// Pairs an item's static table data (info) with the player's owned copy of it (instance).
    /// </summary>
    public class InventoryItem<TStaticInfo, TDynamicInstance>
    {
        /// <summary>
        /// Both fields would start at the type's default value, but the constructor always sets
        /// them from its arguments.
        /// </summary>
        public TStaticInfo info = default(TStaticInfo);
        public TDynamicInstance instance = default(TDynamicInstance);
        public InventoryItem(TStaticInfo tmpInfo, TDynamicInstance tmpInstance) { this.info = tmpInfo; this.instance = tmpInstance; }
    }
    
    /// <summary>인벤토리</summary>
    public class Inventory
    {
        /// <summary>
        /// Keyed by instance.item_seq, the same value AddBall reads from the item, so the key and
        /// the stored instance always agree.
        /// </summary>
        private Dictionary<long, InventoryItem<Global_BallItemInfo     , Global_BallItemInstance  >> BallDict                  = new Dictionary<long, InventoryItem<Global_BallItemInfo     , Global_BallItemInstance  >>();
        private Dictionary<long, InventoryItem<Global_BaseClubItemInfo , Global_BaseClubItemInstance  >> BaseClubDict            = new Dictionary<long, InventoryItem<Global_BaseClubItemInfo , Global_BaseClubItemInstance  >>();
        private Dictionary<long, InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance > > ClubSkinDict             = new Dictionary<long, InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance >>();
        /// <summary>
        /// Holds the owned instance alone, without static info, because enchant stones are added
        /// without a table lookup.
        /// </summary>
        private Dictionary<long, ItemInstance> EnchantStoneDict = new Dictionary<long, ItemInstance>();
        private Dictionary<long, InventoryItem<Global_ClothesItemInfo        , Global_ClothesItemInstance   > > ClothesItemDic       = new Dictionary<long, InventoryItem<Global_ClothesItemInfo        , Global_ClothesItemInstance >>();
        private Dictionary<long, InventoryItem<Global_ClothesDrawItemInfo    , ItemInstance                 > > ClothesDrawItemDic   = new Dictionary<long, InventoryItem<Global_ClothesDrawItemInfo    ,  ItemInstance>>();
        private Dictionary<long, InventoryItem<Global_ClothesPackItemInfo    , ItemInstance                 > > ClothesPackItemDic   = new Dictionary<long, InventoryItem<Global_ClothesPackItemInfo    ,  ItemInstance>>();
        /// <summary>
        /// Unlike the dictionaries above, the long key here and in BeautyItemDic is the item_index,
        /// set by AddBuffItem and AddBeautyItem.
        /// </summary>
        private Dictionary<long, InventoryItem<BuffItemInfo          , ItemInstance                 > > BuffItemDic          = new Dictionary<long, InventoryItem<BuffItemInfo          ,  ItemInstance>>();
        private Dictionary<long, InventoryItem<Global_BeautyItemInfo         , ItemInstance                 > > BeautyItemDic        = new Dictionary<long, InventoryItem<Global_BeautyItemInfo         ,  ItemInstance>>();

        /// <summary>
        /// Empties every category. EnchantStoneDict can also be emptied by two separate methods,
        /// ClearPlayerEnchantStoneItems and ClearEnchantStoneItem.
        /// </summary>
        public void Clear()
        {
            BallDict.Clear();
            BaseClubDict.Clear();
            ClubSkinDict.Clear();
            EnchantStoneDict.Clear();	
            ClothesItemDic.Clear();
            ClothesDrawItemDic.Clear();
            ClothesPackItemDic.Clear();		
            BuffItemDic.Clear();
            BeautyItemDic.Clear();
        }

        public void ClearPlayerClubSkinItems()
        {
            ClubSkinDict.Clear();
        }

        public void ClearPlayerEnchantStoneItems()
        {
            EnchantStoneDict.Clear();
        }

        public void ClearPlayerBaseClubItems()
        {
            BaseClubDict.Clear();
        }

        public void ClearPlayerClothesItem()
        {
            ClothesItemDic.Clear();
        }

        public void ClearBallsItem()
        {
            BallDict.Clear();
        }

        public void ClearBeautyItem()
        {
            BeautyItemDic.Clear();
        }

        public void ClearBuffItem()
        {
            BuffItemDic.Clear();
        }

        public void ClearEnchantStoneItem()
        {
            EnchantStoneDict.Clear();
        }

        public void ClearClothesDrawItem()
        {
            ClothesDrawItemDic.Clear();
        }

        public void ClearClothesPackItem()
        {
            ClothesPackItemDic.Clear();
        }

        /// <summary>
        /// Each Get...s method returns a new list of keys, so the caller can change the dictionary
        /// while looping over that list.
        /// </summary>
        public List<long> GetPlayerBalls()
        {
            // Key order follows Dictionary enumeration, which .NET does not document as any fixed
            // order, so callers should not rely on it.
            return BallDict.Keys.ToList();
        }

        public List<long> GetPlayerBaseClubs()
        {
            return BaseClubDict.Keys.ToList();
        }

        /// <summary> 사용자가 가지고 있는 클럽 스킨 seq 반환. </summary>
        public List<long> GetPlayerClubSkins()
        {
            return ClubSkinDict.Keys.ToList();
        }

        public List<long> GetPlayerEnchantStones()
        {
            return EnchantStoneDict.Keys.ToList();
        }

        [Obsolete("클럽백은 이제 안씁니다. 클럽 스킨이 따로 있습니다.")]
        public List<long> GetPlayerClothesDrawItems()
        {
            return ClothesDrawItemDic.Keys.ToList();
        }

        public List<long> GetPlayerClothesPackItems()
        {
            return ClothesPackItemDic.Keys.ToList();
        }

        public List<long> GetPlayerClothesItems()
        {
            return ClothesItemDic.Keys.ToList();
        }

        public List<long> GetBuffItems()
        {
            return BuffItemDic.Keys.ToList();
        }

        public List<long> GetPlayerBeautyItems()
        {
            return BeautyItemDic.Keys.ToList();
        }

        /// <summary>
        /// Returns whichever ball Dictionary enumeration yields first, or null when there are no
        /// balls; this only picks a definite ball when exactly one is held.
        /// </summary>
        public InventoryItem<Global_BallItemInfo, Global_BallItemInstance> GetBall()
        {
            InventoryItem<Global_BallItemInfo, Global_BallItemInstance> ball = null;
            if (BallDict.Count() > 0)
            {
                ball = BallDict.Values.First();
            }
            return ball;
        }

        [Obsolete("새 시스템에서 이 함수는 사용되지 않습니다. GetBall()을 사용해주세요.")]
        public InventoryItem<Global_BallItemInfo, Global_BallItemInstance> GetBall(long seq)
        {
            // Looks up by item_seq, the key AddBall uses, and returns null when it is absent.
            if (BallDict.ContainsKey(seq))
            {
                return BallDict[seq];
            }

            return null;
        }

        public InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> GetBaseClub(long seq)
        {
            // ContainsKey runs first, so an unknown seq gives null instead of the
            // KeyNotFoundException the indexer would throw.
            if (BaseClubDict.ContainsKey(seq))
            {
                return BaseClubDict[seq];
            }

            return null;
        }

        public InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> GetClubSkin(long seq)
        {
            if (ClubSkinDict.ContainsKey(seq))
            {
                return ClubSkinDict[seq];
            }

            return null;
        }

        public ItemInstance GetEnchantStone(long seq)
        {
            // Stones come back as a plain ItemInstance, with no static info attached.
            if (EnchantStoneDict.ContainsKey(seq))
            {
                return EnchantStoneDict[seq];
            }

            return null;
        }

        [Obsolete("클럽백은 이제 안씁니다. 클럽 스킨이 따로 있습니다.")]
        public InventoryItem<Global_ClothesDrawItemInfo, ItemInstance> GetClothesDrawItem(long seq)
        {
            if (ClothesDrawItemDic.ContainsKey(seq))
            {
                return ClothesDrawItemDic[seq];
            }

            return null;
        }

        public InventoryItem<Global_ClothesPackItemInfo, ItemInstance> GetClothesPackItem(long seq)
        {
            if (ClothesPackItemDic.ContainsKey(seq))
            {
                return ClothesPackItemDic[seq];
            }

            return null;
        }

        public InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> GetClothesItem(long seq)
        {
            if (ClothesItemDic.ContainsKey(seq))
            {
                return ClothesItemDic[seq];
            }

            return null;
        }

        public InventoryItem<BuffItemInfo, ItemInstance> GetBuffItem(long seq)
        {
            // The parameter is named seq, but buff entries are keyed by item_index, so callers
            // must pass the item index to find one.
            if (BuffItemDic.ContainsKey(seq))
            {
                return BuffItemDic[seq];
            }

            return null;
        }

        public InventoryItem<Global_BeautyItemInfo, ItemInstance> GetBeautyItem(long seq)
        {
            // As with GetBuffItem, beauty entries are keyed by item_index, so this expects an item
            // index.
            if (BeautyItemDic.ContainsKey(seq))
            {
                return BeautyItemDic[seq];
            }

            return null;
        }

        /// <summary>
        /// Fails and adds nothing when the ball table has no entry for the index. Otherwise it
        /// behaves like AddBall.
        /// </summary>
        public bool AddBallFromInstance(Global_BallItemInstance instance, bool isForceInsert = false)
        {
            // The static info comes from the ball table by item_index, and the owned instance is
            // stored unchanged alongside it.
            Global_BallItemInfo info = Global_BallItemTable.GetItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var item = new InventoryItem<Global_BallItemInfo, Global_BallItemInstance>(info, instance);

            // The Add result is passed straight through, so false here can also mean a rejected
            // duplicate seq, not only an unknown index.
            return AddBall(item, isForceInsert);
        }

        /// <summary>
        /// Each Add method follows the same rule for a duplicate key: it returns false and keeps
        /// the old entry, or, when isForceInsert is set, it replaces the old entry. It returns true
        /// only when the new item is stored.
        /// </summary>
        public bool AddBall(InventoryItem<Global_BallItemInfo, Global_BallItemInstance> invItem, bool isForceInsert = false)
        {
            // The owned copy's item_seq is the key, so two balls with the same index but different
            // seqs are both kept.
            long item_seq = invItem.instance.item_seq;

            if (BallDict.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    // Removing and then adding replaces the entry, so the InventoryItem passed in
                    // takes its place.
                    BallDict.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            // Add cannot throw here, as the key was either absent or has just been removed.
            BallDict.Add(item_seq, invItem);

            return true;
        }

        public bool AddBaseClubFromInstance(Global_BaseClubItemInstance instance, bool isForceInsert = false)
        {
            // An index missing from the base club table returns null, and the club is rejected
            // without changing the inventory.
            Global_BaseClubItemInfo info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(instance.item_index);
            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(info, instance);

            return AddBaseClub(invItem, isForceInsert);

        }

        public bool AddBaseClub(InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> invItem, bool isForceInsert = false)
        {
            long item_seq = invItem.instance.item_seq;

            if (BaseClubDict.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    BaseClubDict.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            BaseClubDict.Add(item_seq, invItem);

            return true;
        }

        public bool AddClubSkin(InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> invItem, bool isForceInsert = false)
        {
            // Same duplicate rule as AddBall, keyed by item_seq.
            long item_seq = invItem.instance.item_seq;

            if (ClubSkinDict.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    ClubSkinDict.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            ClubSkinDict.Add(item_seq, invItem);

            return true;
        }

        public bool AddClubSkinFromInstance(Global_ClubSkinItemInstance instance, bool isForceInsert = false)
        {
            // Static data comes from the club skin table; a null result means the index is unknown
            // there, and the skin is not added.
            Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(instance.item_index);
            if (info == null)
            {
                return false;
            }

            var item = new InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance>(info, instance);

            return AddClubSkin(item, isForceInsert);
        }

        /// <summary>
        /// Enchant stones have no table lookup. Only indexes 400-499 are accepted.
        /// </summary>
        public bool AddEnchantStoneFromInstance(ItemInstance instance, bool isForceInsert = false)
        {
            // The key comes from the stone itself, its item_seq, as for balls and clubs.
            long item_seq = instance.item_seq;

            // The duplicate check runs before the range check. So a forced insert with an index
            // outside 400-499 removes the existing stone and then returns false, leaving neither
            // stone stored.
            if (EnchantStoneDict.ContainsKey(instance.item_seq))
            {
                if (isForceInsert == true)
                {
                    EnchantStoneDict.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            // For example, indexes 400 and 499 are stored while 399 and 500 return false; without
            // isForceInsert a duplicate seq has already returned false above.
            if (instance.item_index >= 400 && instance.item_index < 500)
            {
                EnchantStoneDict.Add(item_seq, instance);
                return true;
            }
            else
            {
                return false;
            }
        }

        [Obsolete("클럽백은 이제 안씁니다. 클럽 스킨이 따로 있습니다.")]
        public bool AddClothesDrawItemFromInstance(ItemInstance instance, bool isForceInsert = false)
        {
            // Same wrap-and-add flow as the other FromInstance methods, using the clothes draw
            // table.
            Global_ClothesDrawItemInfo info = Global_ClothesDrawItemTable.GetItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<Global_ClothesDrawItemInfo, ItemInstance>(info, instance);

            return AddClothesDrawItem(invItem, isForceInsert);
        }

        public bool AddClothesDrawItem(InventoryItem<Global_ClothesDrawItemInfo, ItemInstance> invItem, bool isForceInsert = false)
        {
            // Same duplicate rule as the other Add methods, keyed by item_seq.
            long item_seq = invItem.instance.item_seq;

            if (ClothesDrawItemDic.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    ClothesDrawItemDic.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            ClothesDrawItemDic.Add(item_seq, invItem);

            return true;
        }

        public bool AddClothesPackItemFromInstance(ItemInstance instance, bool isForceInsert = false)
        {
            // Looks up the clothes pack table; on success the wrapped item goes through
            // AddClothesPackItem's duplicate rule.
            Global_ClothesPackItemInfo info = Global_ClothesPackItemTable.GetItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<Global_ClothesPackItemInfo, ItemInstance>(info, instance);

            return AddClothesPackItem(invItem, isForceInsert);
        }

        public bool AddClothesPackItem(InventoryItem<Global_ClothesPackItemInfo, ItemInstance> invItem, bool isForceInsert = false)
        {
            long item_seq = invItem.instance.item_seq;

            if (ClothesPackItemDic.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    ClothesPackItemDic.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            ClothesPackItemDic.Add(item_seq, invItem);

            return true;
        }

        public bool AddClothesItemFromInstance(Global_ClothesItemInstance instance, bool isForceInsert = false)
        {
            // Static data for worn clothes comes from the clothes table by item_index.
            Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(info, instance);

            return AddClothesItem(invItem, isForceInsert);
        }

        public bool AddClothesItem(InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> invItem, bool isForceInsert = false)
        {
            // Keyed by item_seq, so several owned copies of one clothes item can coexist.
            long item_seq = invItem.instance.item_seq;

            if (ClothesItemDic.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    ClothesItemDic.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            ClothesItemDic.Add(item_seq, invItem);

            return true;
        }

        public bool AddBeautyItemFromInstance(ItemInstance instance, bool isForceInsert = false)
        {
            // Looks up the beauty table; the result goes to AddBeautyItem, which keys by
            // item_index.
            Global_BeautyItemInfo info = Global_BeautyItemTable.GetItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<Global_BeautyItemInfo, ItemInstance>(info, instance);

            return AddBeautyItem(invItem, isForceInsert);
        }

        /// <summary>
        /// Keys on item_index rather than item_seq, so two copies of the same beauty item share one
        /// entry, and the second is rejected unless forced.
        /// </summary>
        public bool AddBeautyItem(InventoryItem<Global_BeautyItemInfo, ItemInstance> invItem, bool isForceInsert = false)
        {
            // The variable is named item_seq but holds item_index, and the dictionary key follows
            // the index.
            long item_seq = invItem.instance.item_index;

            if (BeautyItemDic.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    BeautyItemDic.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            BeautyItemDic.Add(item_seq, invItem);

            return true;
        }

        public bool AddBuffItemFromInstance(ItemInstance instance, bool isForceInsert = false)
        {
            // Buff static data comes from Global_BuffItemTable; an unknown index returns false
            // before anything is stored.
            BuffItemInfo info = Global_BuffItemTable.GetBuffItemInfo(instance.item_index);

            if (info == null)
            {
                return false;
            }

            var invItem = new InventoryItem<BuffItemInfo, ItemInstance>(info, instance);

            return AddBuffItem(invItem, isForceInsert);
        }

        public bool AddBuffItem(InventoryItem<BuffItemInfo, ItemInstance> invItem, bool isForceInsert = false)
        {
            // Buff items are also keyed by item_index, one entry per buff kind.
            long item_seq = invItem.instance.item_index;

            if (BuffItemDic.ContainsKey(item_seq))
            {
                if (isForceInsert == true)
                {
                    // A forced insert replaces the old entry for this buff kind with the new
                    // instance.
                    BuffItemDic.Remove(item_seq);
                }
                else
                {
                    return false;
                }
            }

            BuffItemDic.Add(item_seq, invItem);

            return true;
        }

        /// <summary>
        /// Finds an entry by item_index, and if several match, the last one enumerated is removed.
        /// 0 means "not found", so an entry whose item_seq is 0 is never removed.
        /// </summary>
        public void RemoveClothesDrawItem(int item_index)
        {
            long item_seq = 0;
            foreach (var it in ClothesDrawItemDic.Values)
            {
                if (it.instance.item_index == item_index)
                {
                    item_seq = it.instance.item_seq;
                }
            }

            // Removal waits until after the loop because changing a Dictionary while enumerating
            // its Values throws InvalidOperationException.
            if (item_seq != 0)
            {
                ClothesDrawItemDic.Remove(item_seq);
            }
        }

        /// <summary>
        /// Same lookup and removal rule as RemoveClothesDrawItem.
        /// </summary>
        public void RemoveClothesPackItem(int item_index)
        {
            long item_seq = 0;
            foreach (var it in ClothesPackItemDic.Values)
            {
                if (it.instance.item_index == item_index)
                {
                    item_seq = it.instance.item_seq;
                }
            }

            // For example, with two packs of item_index 7 and seqs 11 and 12, if 12 is enumerated
            // last only seq 12 is removed and seq 11 stays.
            if (item_seq != 0)
            {
                ClothesPackItemDic.Remove(item_seq);
            }
        }

        /// <summary>
        /// Gear score is the sum of the levels of every base club held, not only the equipped ones;
        /// for example, clubs at levels 3, 5 and 7 give 15. With no clubs the score is 0.
        /// </summary>
        public int GetGearScore()
        {
            int gearScore = 0;

            // This works over a copied key list, and each key came from BaseClubDict, so every
            // lookup finds its club.
            List<long> clubSeqList = GetPlayerBaseClubs();
            for (int i = 0; i < clubSeqList.Count; ++i)
            {
                InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> club = GetBaseClub(clubSeqList[i]);
                if (club != null)
                {
                    // The level comes from the owned instance, not from the static info.
                    gearScore += club.instance.GetLevel();
                }
            }

            return gearScore;
        }

    }

	/// <summary>
	/// Tournament state for a player: prize money totals, the current season number and end time,
	/// and counter arrays. Only SeasonOn computes anything from it.
	/// </summary>
	public class GolfTournament
	{
		public int	prizeMoney;
		public int	seasonNo;
		public int	seasonPrizeMoney;
		public DateTime seasonEndTime;
		/// <summary>
		/// Fixed sizes: three play counters and two consecutive counters.
		/// </summary>
		public int[]	playcount	= new int[3];
		/// <summary>
		/// Valid indexes are 0 to 2 for playcount and 0 to 1 for consecutive; any other index
		/// throws IndexOutOfRangeException.
		/// </summary>
		public int[]	consecutive	= new int[2];
	

		/// <summary>
		/// A season counts as running only when it has a positive number and its end time, compared
		/// in UTC, has not yet passed.
		/// </summary>
		public bool SeasonOn()
		{
			// For example, seasonNo 0 gives false whatever the end time; seasonNo 3 gives true
			// when the end time is one hour after the current UTC time, and false when it is one
			// hour before.
			return seasonNo > 0 && seasonEndTime > DateTime.UtcNow;
		}
	}

}
