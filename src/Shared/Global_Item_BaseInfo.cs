/*
 * Declares item instances for base clubs, balls, club skins, club materials and clothes, each
 * turning table data into a list of ability values. The base club does the most work. It starts
 * from the club's rough and bunker penalty reduction, adds enchant changes scaled by each option's
 * level, then adds passive options unlocked by the total level. It sums everything per bonus type
 * and emits only non-zero totals. The other types read one table entry or their own option lists.
 */
using System.Collections.Generic;
using AbilityHelper;

namespace Shared
{
	#region 클럽
	public class Global_BaseClubItemInstance : ItemInstance, IAbilitySource
	{
		public List<int> option_cd = new List<int>();
		public List<int> option_lv = new List<int>();


		/// <summary>
		/// For each enchanted type, every change row for this club and type adds change_value *
		/// level to its target type, so several rows can feed one target. For example, rows of 0.5
		/// at level 3 and 1.0 at level 2 that both target the same type total 3.5. The Remove then
		/// Add pair stores the running sum.
		/// </summary>
		public static Dictionary<eEnchantBonusType, float>	GetClubEnchantBonusValue( int baseClubIndex, Dictionary<eEnchantBonusType, int> enchantLevelDict )
		{
			Dictionary<eEnchantBonusType, float> bonusByType = new Dictionary<eEnchantBonusType, float>();
			List<eEnchantBonusType> keyList = new List<eEnchantBonusType>(enchantLevelDict.Keys);

			for (int index = 0;index < keyList.Count;++index)
			{
				eEnchantBonusType type = keyList[index];
				int level = enchantLevelDict[type];
				List<Global_BaseClubEnchantChangeValueInfo> infoList = Global_BaseClubEnchantChangeValueTable.GetEnchantInfo(baseClubIndex, type);
				for (int k = 0;k < infoList.Count;k++)
				{
					float value = 0.0f;
					Global_BaseClubEnchantChangeValueInfo info = infoList[k];
					eEnchantBonusType changeType = (eEnchantBonusType)info.change_option_cd;
					if (bonusByType.TryGetValue(changeType, out value) == true)
					{
						float result = value + info.change_value * level;
						bonusByType.Remove(changeType);
						bonusByType.Add(changeType, result);
					}
					else
					{
						bonusByType.Add(changeType, info.change_value * level);
					}
				}
			}

			return bonusByType;
		}

		/// <summary>
		/// Total club level is the sum of all option levels; for example, [2, 3] gives 5, and no
		/// options give 0.
		/// </summary>
		public int GetLevel()
		{
			int level = 0;

			for (int i = 0;i < option_lv.Count;i++)
			{
				level += option_lv[i];
			}

			return level;
		}

		/// <summary>
		/// Counts passive rows whose level range has been reached. When lowest is not above
		/// highest, the condition reduces to clublevel &gt;= club_lv_lowest. Rows whose lowest
		/// level is beyond option count times MAX_CLUB_ENCHANT_LV are skipped. For example, level 5
		/// with rows 1-4, 5-9 and 10-14 counts two. plusLevel lets a caller count at a higher level
		/// than the current one.
		/// </summary>
		public int GetPassiveLevel(int plusLevel=0)
		{
			int clublevel = GetLevel() + plusLevel;
			int passiveCount = 0;
			List<Global_BaseClubPassiveOptionInfo> infoList = Global_BaseClubPassiveOptionTable.GetInfo(item_index);
			for (int i = 0;i < infoList.Count;++i)
			{
				Global_BaseClubPassiveOptionInfo info = infoList[i];
				if (info.club_lv_lowest > (option_cd.Count * constants.MAX_CLUB_ENCHANT_LV))
					continue;
				else if ((clublevel >= info.club_lv_highest) || (clublevel >= info.club_lv_lowest && clublevel <= info.club_lv_highest))
					passiveCount ++;
				else
					continue;
			}

			return passiveCount;
		}

		#region IAbilitySource
		public List<AbilityValue> GetAbilities(IAbilityConfig settings)
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			Global_BaseClubItemInfo baseClubItemInfo = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(item_index);

			Dictionary<eEnchantBonusType, float> bonusByType = new Dictionary<eEnchantBonusType, float>();
			// Putters start with no rough or bunker entry. Every other club seeds one from its
			// table row, and enchants and passives then add to it.
			if (baseClubItemInfo.club_kind_cd != (int)eClubModelType.PUTTER)
			{
				bonusByType.Add(eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY, baseClubItemInfo.rough_bunker_penalty_decrease);
			}

			// option_cd and option_lv are paired by index, so option_lv must be at least as long.
			// A repeated option code makes Dictionary.Add throw.
			Dictionary<eEnchantBonusType, int> enchantLevelDict = new Dictionary<eEnchantBonusType, int>();
			for(int i = 0; i < option_cd.Count; i++)
			{
				eEnchantBonusType type = (eEnchantBonusType)option_cd[i];
				int level = option_lv[i];
				enchantLevelDict.Add(type, level);
			}

			Dictionary<eEnchantBonusType, float> enchantResult = GetClubEnchantBonusValue(item_index, enchantLevelDict);
			List<eEnchantBonusType> enchantType = new List<eEnchantBonusType>(enchantResult.Keys);
			for (int i = 0;i < enchantType.Count;++i)
			{
				eEnchantBonusType type = enchantType[i];
				float value = enchantResult[type];
				float lastValue = 0.0f;
				if (bonusByType.TryGetValue(type, out lastValue) == true)
				{
					float result = lastValue + value;
					bonusByType.Remove(type);
					bonusByType.Add(type, result);
				}
				else
				{
					bonusByType.Add(type, value);
				}
			}
			
			// Unlike GetPassiveLevel, no row is skipped for exceeding the reachable level. Each
			// row whose range is reached adds its option_value to its type.
			int clubLevel = GetLevel();
			List<Global_BaseClubPassiveOptionInfo> passiveList = Global_BaseClubPassiveOptionTable.GetInfo(item_index);
			for (int i = 0; i < passiveList.Count; i++)
			{
				Global_BaseClubPassiveOptionInfo info = passiveList[i];
				if ((clubLevel >= info.club_lv_highest) || (clubLevel >= info.club_lv_lowest && clubLevel <= info.club_lv_highest))
				{
					eEnchantBonusType changeType = (eEnchantBonusType)info.option_cd;
					float value = info.option_value;
					float lastValue = 0.0f;

					if (bonusByType.TryGetValue(changeType, out lastValue) == true)
					{
						float result = lastValue + value;
						bonusByType.Remove(changeType);
						bonusByType.Add(changeType, result);
					}
					else
					{
						bonusByType.Add(changeType, value);
					}
				}
				else
				{
					continue;
				}
			}

			// Zero totals are dropped, so a type whose contributions cancel out produces no entry.
			// Each surviving total becomes one bonus.
			List<eEnchantBonusType> keyList = new List<eEnchantBonusType>(bonusByType.Keys);
			for (int i = 0; i < keyList.Count; i++)
			{
				eEnchantBonusType key = keyList[i];
				float bonusValue = bonusByType[key];
				if (bonusValue != 0.0f)
				{
					AbilityBonus bonus = GetAbilityBonusFromCD((byte)key, bonusValue, eGlobal_ItemType.BASE_CLUB);
					abilities.Add(bonus);
				}
			}

			return abilities;
		}
		#endregion
	}
	#endregion

	#region 볼
	public class Global_BallItemInstance : ItemInstance, IAbilitySource
	{
		public int current_durability;

		#region IAbilitySource
		/// <summary>
		/// Always returns exactly one entry, built from the ball table's single option code and
		/// value.
		/// </summary>
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			
			Global_BallItemInfo baseInfo = Global_BallItemTable.GetItemInfo(item_index);
			
			AbilityBonus bonus = GetAbilityBonusFromCD(baseInfo.ball_option_cd, baseInfo.ball_option_value, eGlobal_ItemType.BALL);
			abilities.Add(bonus);
			
			return abilities;
		}
		#endregion
	}
	#endregion

	#region 클럽스킨
	public class Global_ClubSkinItemInstance : ItemInstance, IAbilitySource
	{
		public int						get_path;
		public List<int>				skill_index				= new List<int>();
		public List<int>				skill_level				= new List<int>();

		/// <summary>
		/// Copies the six base item fields from a plain ItemInstance. get_path and the skill lists
		/// keep their defaults.
		/// </summary>
		public Global_ClubSkinItemInstance( ItemInstance instance )
		{
			this.item_seq			= instance.item_seq;
			this.item_index			= instance.item_index;
			this.limit_type			= instance.limit_type;
			this.expire_time		= instance.expire_time;
			this.remain_count		= instance.remain_count;
			this.create_time		= instance.create_time;
		}

		public Global_ClubSkinItemInstance()
		{
		}

		#region IAbilitySource
		/// <summary>
		/// Returns an empty list, not null.
		/// </summary>
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			
			return abilities;
		}
		#endregion
	}
	#endregion

	#region 재료
	public class Global_ClubMaterialItemInstance : ItemInstance, IAbilitySource
	{
		public int						option_change_count;
		public List<byte>				option_cd				= new List<byte>();
		public List<float>				option_value				= new List<float>();
		
		#region IAbilitySource
		/// <summary>
		/// option_value is indexed in step with option_cd, so it must be at least as long. One
		/// bonus is added per option code.
		/// </summary>
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			
			for (int i=0;i<option_cd.Count;++i)
			{
				AbilityBonus bonus = GetAbilityBonusFromCD(option_cd[i], option_value[i], eGlobal_ItemType.CLUB_MATERIAL);
				abilities.Add(bonus);
			}
			
			return abilities;
		}
		#endregion
	};
	#endregion

	#region 옷
	public class Global_ClothesItemInstance : ItemInstance, IAbilitySource
	{
		public byte						enchant_level;
		public int						current_exp;	
		
		#region IAbilitySource
		/// <summary>
		/// Each stat is the table's initial value plus the accumulated increase at the current
		/// enchant level. For example, init_power 10 and acc_inc_power 5 give POWER 15. Returns
		/// null when the item has no table entry. Otherwise it always returns four stat entries,
		/// then one conditional ability if the properties grant one.
		/// </summary>
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			
			float	power			= 0.0f;
			float	mental			= 0.0f;
			float	impact			= 0.0f;
			float	control			= 0.0f;
			
			Global_ClothesItemInfo baseInfo = Global_ClothesItemTable.GetItemInfo(item_index);
			if (baseInfo == null)
				return null;
			
			//장착가능 스텟
			power			+=	baseInfo.init_power;
			mental			+=	baseInfo.init_mental;
			impact			+=	baseInfo.init_impact;
			control			+=	baseInfo.init_control;
			
			// With no enchant row for this level, only the initial stats are used.
			Global_ClothesItemEnchantPatternInfo enchantInfo = Global_ClothesItemEnchantPatternTable.GetInfo(baseInfo.enchant_pattern_index, enchant_level);
			
			if (enchantInfo != null)
			{
				power			+=	enchantInfo.acc_inc_power;
				mental			+=	enchantInfo.acc_inc_mental;
				impact			+=	enchantInfo.acc_inc_impact;
				control			+=	enchantInfo.acc_inc_control;			
			}
			
			abilities.Add(new AbilityStat(eAbility.POWER, power));
			abilities.Add(new AbilityStat(eAbility.MENTAL, mental));
			abilities.Add(new AbilityStat(eAbility.IMPACT, impact));
			abilities.Add(new AbilityStat(eAbility.CONTROL, control));

			if (baseInfo.properties != null)
			{
				// The conditional ability is decided by the properties against the given settings,
				// and is appended only when it is non-null.
				AbilityValue conditionAbility = baseInfo.properties.CheckCondition(settings);

				if (conditionAbility != null)
				{
					abilities.Add(conditionAbility);
				}
			}
			
			return abilities;
		}
		#endregion
	};
	#endregion
}
