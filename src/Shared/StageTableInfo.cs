/*
 * Plain data holders for the stage tables. A theme holds its admission conditions and its licences
 * by index, and a licence holds its steps and conditions. A theme's ability lists, one per level,
 * serve two readers: GetThemeAbility returns a level's entries without the GB_WIND_USELESS one,
 * and WindOption reads only that entry and unpacks its value into wind gauge settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    public class StageMissionInfo
    {
        public int index = 0;
        /// <summary>
        /// Unlike the other list fields this one starts null, so readers must check it before use.
        /// </summary>
        public List<StageMission> mission = null;
        public bool is_Essential = false;
        public int itemIndex = 0;
        public int itemIndexFemale = 0;
        public int itemQty = 0;
        public byte level = 0;
        public string desc;

        public StageMissionInfo()
        {
        }
    }

    public class StageWindInfo
    {
        public byte shotNum = 0;
        public int winSpeedMin = 0;
        public int winSpeedMax = 0;
        public List<int> winDir = new List<int>();
    }

    public class StageBotLoadInfo
    {
        public int botCode = 0;
        /// <summary>
        /// Starts null and has no initializer, unlike StageWindInfo.winDir.
        /// </summary>
        public List<int> playDataSeq;
    }

    public class StageLicenceInfo
    {
        public int index = 0;
        public int goldReward = 0;
        public string license_img;
        public int pos_x = 0;
        public int pos_y = 0;
        public byte difficulty = 0;
        public int diff_x = 0;
        public int diff_y = 0;
        public byte show_type = 0;
        public int clearRewardItemIndex = 0;            // 올클리어 보상 (여자 캐릭터는 Female 이 0 이 아니면 그것)
        public int clearRewardItemIndexFemale = 0;
        public int clearRewardItemQty = 0;

        public Dictionary<int, StageStepInfo> step = new Dictionary<int, StageStepInfo>();
        public List<StageAdmissionCondition> condition = new List<StageAdmissionCondition>();
    }

    public class StageAdmissionCondition
    {
        public eStageCondition condition;
        public int conditionValue1 = 0;
        public int conditionValue2 = 0;
    }

    public class ThemeAbility : AbilityHelper.IAbilitySource
    {
        public eEnchantBonusType type;
        public int value = 0;

        public List<AbilityHelper.AbilityValue> GetAbilities(AbilityHelper.IAbilityConfig settings)
        {
            // Builds a new one-element list on each call from this entry's type and value;
            // settings does not affect the result.
            return new List<AbilityHelper.AbilityValue>() { new AbilityHelper.AbilityBonus(type, value) };
        }
    }

    public class ThemeAbilityList
    {
        public List<ThemeAbility> list = new List<ThemeAbility>();
    }

    public class StageThemeInfo
    {
        public int index = 0;
        public string name;
        public string name_key;
        public string desc_key;
        public string specificityDesc_key;
        public string img;
        public string img_mini;
        public string themeImg_square;          // 도전 모드 레벨 화면의 정사각 테마 이미지
        public string backgroundImg;
        public string themeIcon;
        public int posX = 0;
        public int posY = 0;
        public bool validKey = false;
        public string themeLoadingImg;

        /// <summary>
        /// Indexed by (int)eThemeLevel; slots start null and stay so until filled, and both methods
        /// below return null for an unfilled slot.
        /// </summary>
        public ThemeAbilityList[] ability = new ThemeAbilityList[4];

        public List<StageAdmissionCondition> condition = new List<StageAdmissionCondition>();
        public Dictionary<int, StageLicenceInfo> licence = new Dictionary<int, StageLicenceInfo>();

        public List<ThemeAbility> GetThemeAbility(eThemeLevel level)
        {
            List<ThemeAbility> list = new List<ThemeAbility>();

            // MAX is turned away here, before ability is indexed with it.
            if(eThemeLevel.MAX == level)
            {
                return null;
            }

            // A null slot or null list gives null, while a level whose only entry is the wind one
            // gives an empty list instead.
            List<ThemeAbility> getList = (null != ability[(int)level]) ? ability[(int)level].list : null;
            if(null == getList)
            {
                return null;

            }

            // Copies entries in their stored order into a new list, so removing from the result
            // leaves ability[level].list unchanged.
            for(int i = 0; i < getList.Count(); ++i)
            {
                if (getList[i].type == eEnchantBonusType.GB_WIND_USELESS)
                {
                    continue;
                }
                list.Add(getList[i]);
            }

            return list;
        }

        /// <summary>
        ///  미니게임 풍향게이지 옵션
        /// </summary>
        /// <returns></returns>
        public int[] WindOption(eThemeLevel level)
        {
            int[] windOption = new int[2];
            List<ThemeAbility> getList = (null != ability[(int)level]) ? ability[(int)level].list : null;
            if (null == getList)
            {
                return null;
            }

            // The wind entry may stand after the level's other abilities, as GetThemeAbility allows.
            ThemeAbility wind = getList.Find(x => x.type == eEnchantBonusType.GB_WIND_USELESS);
            if (null == wind)
            {
                return null;
            }

            // The two digits pack both settings, for example value 35 gives sum 35 / 10 = 3 in
            // windOption[0] and power 35 % 10 = 5 in windOption[1]; a value of 123 gives 12 and 3.
            int value = wind.value;

            int sum = value / 10;
            int power = value % 10;

            windOption[0] = sum;
            windOption[1] = power;

            return windOption;
        }
    }
}
