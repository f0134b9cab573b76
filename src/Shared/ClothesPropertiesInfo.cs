/*
 * Checks clothing-related conditions read from game tables and grants a stat or enchant-bonus
 * value when a check passes. The base constructor parses the compare mode, the numeric amount and
 * the kind of ability from table strings. Each subclass parses its own threshold. Its
 * CheckCondition reads the current value for _key from an IAbilityConfig and returns null when
 * that value is empty. Otherwise it parses the value, asks GetAbilityValue for a fresh copy of the
 * stored ability, and returns that copy only if CompareCondition (or, for field themes, plain
 * equality) holds.
 */
using System;

namespace Shared
{
    public abstract class ClothesPropertiesInfo
    {
        /// <summary>
        /// Key passed to config.Get in every CheckCondition to fetch the current reading that is
        /// tested against this rule's threshold.
        /// </summary>
        protected eClothesProperties _key;
        /// <summary>
        /// Set once by the constructor and stays null when abilType is neither "1" nor "2"; in that
        /// case GetAbilityValue returns null, so a passing check still yields null.
        /// </summary>
        protected AbilityHelper.AbilityValue _abliity;
        /// <summary>
        /// Parsed from the range column; CompareCondition uses it to choose equal, at-least or
        /// at-most.
        /// </summary>
        protected eAbilityCompare _compareType;
 

        public abstract AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config);

        /// <summary>
        /// A bad row fails here rather than at check time: Enum.Parse throws ArgumentException for
        /// a name outside the enum, and Convert.ToSingle throws FormatException for non-numeric
        /// abilValue.
        /// </summary>
        public ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue)
        {
            this._key = key;
            // Enum.Parse is case-sensitive in this overload and accepts either a member name or a
            // numeric string.
            this._compareType = (eAbilityCompare)Enum.Parse(typeof(eAbilityCompare), range);
            // Invariant culture makes "1.5" parse as one and a half whatever the machine's
            // regional settings are.
            float value = Convert.ToSingle(abilValue, System.Globalization.CultureInfo.InvariantCulture);
            // abilType picks the enum that abilDetail is parsed against: "1" means eAbility for a
            // stat and "2" means eEnchantBonusType for a bonus.
            if (abilType.Equals("1")) // stat
            {
                eAbility ability = (eAbility)Enum.Parse(typeof(eAbility), abilDetail);
                AbilityHelper.AbilityStat abiliyStat = new AbilityHelper.AbilityStat(ability, value);
                this._abliity = abiliyStat;
            }
            else if (abilType.Equals("2")) // bonus
            {
                eEnchantBonusType bonus = (eEnchantBonusType)Enum.Parse(typeof(eEnchantBonusType), abilDetail);
                AbilityHelper.AbilityBonus abilityBonus = new AbilityHelper.AbilityBonus(bonus, value);
                this._abliity = abilityBonus;
            }
        }

        /// <summary>
        /// Builds a new object from the stored ability's type and value, so callers get their own
        /// instance instead of the shared _abliity. Group type 1 is rebuilt as a stat and 2 as a
        /// bonus; any other group type, or a null _abliity, returns null.
        /// </summary>
        public AbilityHelper.AbilityValue GetAbilityValue()
        {
            AbilityHelper.AbilityValue value = null;
 
            if (this._abliity != null)
            {
                switch (_abliity.abilityGroupType)
                {
                    case 1:
                        AbilityHelper.AbilityStat stat = (AbilityHelper.AbilityStat)this._abliity;
                        AbilityHelper.AbilityStat valueStat = new AbilityHelper.AbilityStat((eAbility)stat.GetAbilType(), stat.GetAbilValue());
                        value = valueStat;
                        break;
                    case 2:
                        AbilityHelper.AbilityBonus bonus = (AbilityHelper.AbilityBonus)this._abliity;
                        AbilityHelper.AbilityBonus valueBonus = new AbilityHelper.AbilityBonus((eEnchantBonusType)bonus.GetAbilType(), bonus.GetAbilValue());
                        value = valueBonus;
                        break;
                    default:
                        break;
                }
            }
            
            return value;
        }

        /// <summary>
        /// condition is the table threshold and value is the current reading. UP and DOWN are both
        /// inclusive. Example: UP with condition 30 and value 30 gives true, and DOWN with
        /// condition 30 and value 31 gives false. Any compare type not listed gives false.
        /// </summary>
        protected bool CompareCondition(eAbilityCompare compareType, int condition, int value)
        {
            switch (compareType)
            {
                case eAbilityCompare.EQ:
                    return (value == condition) ? true : false;
                case eAbilityCompare.UP:
                    // 현재 값이 conditifon 이상이면 true
                    return (value >= condition) ? true : false;
                case eAbilityCompare.DOWN:
                    // 현재 값이 conditifon 이하이면 true
                    return (value <= condition) ? true : false;
                default:
                    return false;
            }
        }
    }


    public class ClothesAttribute_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eEquipType _type;
        private eFieldTheme _theme;

        public ClothesAttribute_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string type, string theme)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._type = (eEquipType)Enum.Parse(typeof(eEquipType), type);
            this._theme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), theme);
        }

        /// <summary>
        /// The config reading is parsed as an eFieldTheme name or number and compared with the
        /// table theme as integers, so UP and DOWN order themes by their underlying enum values.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            // An empty reading means there is nothing to test, so no ability is granted.
            if (value.Equals(string.Empty))
                return null;

            eFieldTheme currentTheme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, (int)_theme, (int)currentTheme)) ? returnValue : null;
        }
    }

    public class ClothesLevel_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eEquipType _type;
        private int _level;

        public ClothesLevel_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string type, string level)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._type = (eEquipType)Enum.Parse(typeof(eEquipType), type);
            this._level = Convert.ToInt32(level);
        }

        /// <summary>
        /// Example: with UP, _level 10 and a config reading of "12", the ability copy is returned;
        /// a reading of "9" gives null. A non-numeric reading makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentLevel = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, _level, currentLevel)) ? returnValue : null;
        }
    }

    public class ClothesGrade_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eEquipType _type;
        private eClothesGrade _grade;

        public ClothesGrade_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string type, string grade)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._type = (eEquipType)Enum.Parse(typeof(eEquipType), type);
            this._grade = (eClothesGrade)Enum.Parse(typeof(eClothesGrade), grade);
        }

        /// <summary>
        /// The config reading is taken as a plain number, not an enum name, and compared with the
        /// integer value of the table grade.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentGrade = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, (int)_grade, currentGrade)) ? returnValue : null;
        }
    }

    public class PluralClothesLevel_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private int _level;

        public PluralClothesLevel_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string level)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._level = Convert.ToInt32(level);
        }

        /// <summary>
        /// Same level rule as ClothesLevel_ClothesPropertiesInfo, built from a row without an equip
        /// type column.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentLevel = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, _level, currentLevel)) ? returnValue : null;
        }
    }

    public class PluralClothesGrade_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eClothesGrade _grade;

        public PluralClothesGrade_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string grade)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._grade = (eClothesGrade)Enum.Parse(typeof(eClothesGrade), grade);
        }

        /// <summary>
        /// Same grade rule as ClothesGrade_ClothesPropertiesInfo, built from a row without an equip
        /// type column.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentGrade = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, (int)_grade, currentGrade)) ? returnValue : null;
        }
    }

    public class FieldTheme_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eFieldTheme _theme;

        public FieldTheme_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string theme)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._theme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), theme);
        }

        /// <summary>
        /// Passes only when the parsed theme equals _theme; the _compareType parsed by the base
        /// constructor is not consulted here.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            eFieldTheme currentTheme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (currentTheme == _theme) ? returnValue : null;
        }
    }

    public class GearScore_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private int _score;

        public GearScore_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string score)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._score = Convert.ToInt32(score);
        }

        /// <summary>
        /// Example: with DOWN, _score 500 and a reading of "480", the ability copy is returned; a
        /// reading of "501" gives null.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentScore = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, _score, currentScore)) ? returnValue : null;
        }
    }

    public class ClubSkinCount_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private int _count;

        public ClubSkinCount_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string count)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._count = Convert.ToInt32(count);
        }

        /// <summary>
        /// The count from config is compared with _count. For example, UP with _count 3 passes for
        /// readings of 3 or more.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentCount = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, _count, currentCount)) ? returnValue : null;
        }
    }

    public class PlayerLevel_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private int _level;

        public PlayerLevel_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string level)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._level = Convert.ToInt32(level);
        }

        /// <summary>
        /// Same numeric rule as the clothes level checks, applied to the value stored under this
        /// rule's _key.
        /// </summary>
        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            int currentLevel = Convert.ToInt32(value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, _level, currentLevel)) ? returnValue : null;
        }
    }

    public class PVP_Grade_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private ePVPGrade _grade;

        public PVP_Grade_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string grade)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            this._grade = (ePVPGrade)Enum.Parse(typeof(ePVPGrade), grade);
        }

        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            if (value.Equals(string.Empty))
                return null;

            // Integer division truncates the reading to a multiple of ten before comparison, so 47
            // becomes 40 and 40 stays 40. Negative readings truncate toward zero, so -7 becomes 0.
            int currentGrade = Convert.ToInt32(value) / 10 * 10;
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, (int)_grade, currentGrade)) ? returnValue : null;
        }
    }
}
