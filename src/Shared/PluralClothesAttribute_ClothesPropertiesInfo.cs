/*
 * Checks a field-theme condition for a clothes property. The theme name given at construction is
 * parsed into eFieldTheme. CheckCondition parses the theme that the config holds under the same
 * key and compares the two with the inherited comparison.
 */
using System;

namespace Shared
{
    /// <summary>
    /// Theme condition for accessories or all clothes: like ClothesAttribute_ClothesPropertiesInfo
    /// without the equip slot.
    /// </summary>
    public class PluralClothesAttribute_ClothesPropertiesInfo : ClothesPropertiesInfo
    {
        private eFieldTheme _theme;

        public PluralClothesAttribute_ClothesPropertiesInfo(eClothesProperties key, string range, string abilType, string abilDetail, string abilValue, string theme)
            : base(key, range, abilType, abilDetail, abilValue)
        {
            // Enum.Parse throws when the name matches no eFieldTheme member, so a bad theme fails
            // at construction.
            this._theme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), theme);
        }

        public override AbilityHelper.AbilityValue CheckCondition(AbilityHelper.IAbilityConfig config)
        {
            string value = config.Get(_key);
            // An empty config value means no theme is set, so the condition yields no ability
            // value.
            if (value.Equals(string.Empty))
                return null;

            eFieldTheme currentTheme = (eFieldTheme)Enum.Parse(typeof(eFieldTheme), value);
            AbilityHelper.AbilityValue returnValue = GetAbilityValue();
            return (CompareCondition(_compareType, (int)_theme, (int)currentTheme)) ? returnValue : null;
        }
    }
}
