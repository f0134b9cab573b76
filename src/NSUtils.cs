/*
 * Static helpers for a golf game client, grouped into four kinds. Vector math covers distances,
 * signed heading angles, wind directions and landing points. Shot formulas turn timing values and
 * rough or bunker lies into multipliers, using bonus values read from CommonDataCenter.
 * Digit-sprite and label helpers drive UISprite and UILabel widgets. Lookups map enums, item
 * indexes and table rows to localized text and sprite names. Apart from the read-only colors and
 * sprite-name arrays, no method shown keeps state between calls, so they can run in any order.
 * Some lookups chain: GetItemTypeFromIndex feeds the icon and reward-text helpers, and
 * eEnchantBonusTypeToString and eEnchantBonusTypeToValueFormat supply format strings to other
 * helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Shared;

public partial class NSUtils
{
	private static Dictionary<string, int> ado;

    public static readonly string[] spriteNames_MyHole = { "box_33", "box_44_s", "box_46_s" };
    public static readonly string[] spriteNames_ShotResult = { "box_59", "box_61", "box_60", "box_62", "box_64", "box_63", };
    public static readonly Color color_Scoreboard1 = new Color(255/255.0f, 242/255.0f, 0/255.0f);
    public static readonly Color color_Scoreboard2 = new Color(255/255.0f, 66/255.0f, 66/255.0f);
    public static readonly Color color_Scoreboard3 = new Color(36/255.0f, 69/255.0f, 72/255.0f);
    public static readonly Color color_Scoreboard4 = new Color(34/255.0f, 172/255.0f, 56/255.0f);
    public static readonly Color color_Scoreboard5 = new Color(106/255.0f, 57/255.0f, 6/255.0f);
    public static readonly Color color_RecordStroke = new Color(14/255.0f, 39/255.0f, 41/255.0f);
    /// <summary>
    /// These private colors are returned only by GetRecordColor. Up is for a positive record and
    /// Down for a negative one. The two None colors are for a zero record: NoneMe when the row is
    /// the local player's, NoneDefault otherwise.
    /// </summary>
    static readonly Color color_RecordUp = new Color(240/255.0f, 65/255.0f, 65/255.0f);
    static readonly Color color_RecordDown = new Color(161/255.0f, 214/255.0f, 31/255.0f);
    static readonly Color color_RecordNoneDefault = new Color(36/255.0f, 69/255.0f, 72/255.0f);
    static readonly Color color_RecordNoneMe = new Color(255/255.0f, 255/255.0f, 255/255.0f);

    /// <summary>
    /// Full 3D straight-line distance, including any height difference between the two points.
    /// </summary>
    public static float GetDistance(Vector3 a, Vector3 b)
    {
        float distance = (a - b).magnitude;
        return distance;
    }

    /// <summary>
    /// Horizontal distance: y of the difference is zeroed before taking the magnitude, so height
    /// differences are ignored. For example, a=(3,10,4) and b=(0,0,0) give 5, not the 3D length of
    /// about 11.2.
    /// </summary>
    public static float GetDistance2D(Vector3 a, Vector3 b)
	{
		var fromV = a - b;
		fromV.y = 0;
		var distance = fromV.magnitude;
		return distance;
	}

	/// <summary>
	/// Signed height of a above b. It is positive when a is higher; for example, a.y=2 and b.y=5
	/// give -3.
	/// </summary>
	public static float GetHeight2D(Vector3 a, Vector3 b)
	{
		var fromV = a - b;
		var height = fromV.y;
		return height;
	}

	/// <summary>
	/// Rotates in the x-z plane by rad radians using the standard 2D rotation formulas, leaving y
	/// untouched. With rad = π/2, (1,0,0) becomes (0,0,1), up to float rounding.
	/// </summary>
	public static Vector3 RotateVectorYAxis(Vector3 vec, float rad)
	{
		var rotated = vec;
		rotated.x = vec.x * Mathf.Cos(rad) - vec.z * Mathf.Sin(rad);
		rotated.z = vec.x * Mathf.Sin(rad) + vec.z * Mathf.Cos(rad);
		return rotated;
	}

	// Y축으로 CCW방향으로 회전했을 때 두 벡터간의 각의 크기
	public static float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        // Vector3.Angle is unsigned (0 to 180), so AngleDir around world up decides which half of
        // the circle the target is in. When AngleDir reports -1 the angle is mirrored to 360 minus
        // it, giving a 0 to 360 result; for example, an unsigned 90 on that side becomes 270.
        float angle = Vector3.Angle(fwd, targetDir);

        if (AngleDir(fwd, targetDir, Vector3.up) == -1f)
        {
            angle = 360f - angle;
            // A very small unsigned angle on the -1 side mirrors to just under 360. Anything above
            // 359.9999 is wrapped back to a value near zero (it may be slightly negative), so the
            // result stays below 360.
            if (angle > 359.9999f)
            {
                angle -= 360f;
            }
            return angle;
        }

        return angle;
	}

	// 시작 위치, 목표 위치의 2차원 거리, 목표 위치의 방향을 알고 있을 때
	public static Vector3 CalcLandingPosFromDistance(Vector3 startPos, float distance, float angle)
	{
		// The distance is divided by constants.METER_TO_YARD before being split into x and z, and
		// angle is in radians. An angle of 0 moves the point along -z, and π/2 moves it along +x.
		// The y of startPos is kept as is.
		var landingPos = startPos;
		landingPos.x += distance / constants.METER_TO_YARD * Mathf.Sin(angle);
		landingPos.z += -distance / constants.METER_TO_YARD * Mathf.Cos(angle);
		return landingPos;
	}

	/// <summary>
	/// The window is symmetric around zero. For example, -0.8 and 1.0 count as nice, and 1.01 does
	/// not.
	/// </summary>
	public static bool IsNiceShotTiming(float timing_value)
    {
		// #863
		// 기준을 1/ 130에서 1/ 100로 변경
		return Mathf.Abs(timing_value) <= 1.0f ? true : false;
	}

    /// <summary>
    /// Two linear pieces that meet at |timing| = 1, where both give 0.93. Inside the nice window
    /// the factor falls gently from 0.98 at 0 to 0.93. Outside it falls faster: |timing| = 2 gives
    /// 1.06 - 0.26 = 0.80. Nothing clamps the result.
    /// </summary>
    public static float CalcPowerFactorByTimingValue(float timing_value)
    {
		// #863
		// 기준을 1/ 130에서 1/ 100로 변경
		if (Mathf.Abs(timing_value) <= 1.0f)
            return -0.0500f * Mathf.Abs(timing_value) + 0.98f ;
		else
			return -0.1300f * Mathf.Abs(timing_value) + 1.06f ;
    }

	/// <summary>
	/// The result is a distance multiplier for the lie: 1.0 unless the lie is rough or bunker.
	/// Bonus values are percentages that shrink the club's own penalty fraction. Example, rough:
	/// the club's rough distance penalty is 0.2 and the bonuses total 50, so the result is 1 - 0.2
	/// * (1 - 0.5) = 0.9. The result is not clamped, so bonuses above 100 push it above 1.
	/// </summary>
	public static float CalcDistPanelty(Club selected_club, eShotLandType shot_land_type, int mental_ability, int used_skill_index)
	{
		float dist_panelty = 1.0f;
		float panelty_value = 0f;

		// 러프벙커 패널티 무효화 (각성 미스틱블루 효과)
		panelty_value = CommonDataCenter.GetBonusVars(eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);

		// 스킬 패널티 효과 적용
		panelty_value += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL);

		// The rough branch adds the rough-specific bonus to the two common bonuses read above,
		// then scales the club's rough distance penalty.
		if (shot_land_type == eShotLandType.ROUGH)
		{
			panelty_value += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
			dist_panelty = (1 - selected_club.rough_panelty.distance * (1 - (panelty_value * 0.01f)));
		}
		else if (shot_land_type == eShotLandType.BUNKER)
		{
			panelty_value += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
			// In the bunker branch, a total bonus of exactly zero is replaced by 1. With no bonus,
			// the club's bunker penalty is therefore scaled by 0.99: a penalty of 0.3 gives 1 -
			// 0.3 * 0.99 = 0.703.
			if( panelty_value == 0)
			{
				panelty_value = 1.0f;
			}
			dist_panelty = (1 - selected_club.bunker_panelty.distance * (1 - (panelty_value * 0.01f)));
		}

        return dist_panelty;
	}

	/// <summary>
	/// Same shape as CalcDistPanelty, applied to the club's timing-zone penalty. It leaves out the
	/// skill bonus and the zero-to-one bunker rule. Example: timing_zone 0.4 and a total bonus of
	/// 25 give 1 - 0.4 * 0.75 = 0.7.
	/// </summary>
	public static float CalcTimingZonePanelty(Club selected_club, eShotLandType shot_land_type)
	{
		float nice_zone_panelty = 1.0f;
		float panelty_value = 0f;

		// 러프벙커 패널티 무효화 (각성 미스틱블루 효과)
		panelty_value = CommonDataCenter.GetBonusVars(eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);

		if (shot_land_type == eShotLandType.ROUGH)
		{
			panelty_value += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
			nice_zone_panelty = 1 - selected_club.rough_panelty.timing_zone * (1-(panelty_value * 0.01f));
		}
		else if (shot_land_type == eShotLandType.BUNKER)
		{
			panelty_value += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
			nice_zone_panelty = 1 - selected_club.bunker_panelty.timing_zone * (1-(panelty_value * 0.01f));
		}

		// Mathf.Min caps the multiplier at 1. With bonuses totalling 120, the formula gives 1 - z
		// * (1 - 1.2), which is above 1, and the cap returns 1 instead.
		return Mathf.Min(nice_zone_panelty, 1);
	}


	/// <summary>
	/// Maps the eight compass wind values to unit vectors on the ground plane. FRONT is -z and
	/// RIGHT is -x. Diagonals are normalized, so each component is about 0.707 and every result has
	/// length 1. Any value not listed gives Vector3.zero.
	/// </summary>
	public static Vector3 GetRealWindDir(eWindDir wind_dir)
	{
		switch (wind_dir)
		{
			case eWindDir.FRONT:
				return new Vector3(0, 0, -1);
			case eWindDir.FRONT_RIGHT:
				return new Vector3(-1, 0, -1).normalized;
			case eWindDir.RIGHT:
				return new Vector3(-1, 0, 0);
			case eWindDir.BACK_RIGHT:
				return new Vector3(-1, 0, 1).normalized;
			case eWindDir.BACK:
				return new Vector3(0, 0, 1);
			case eWindDir.BACK_LEFT:
				return new Vector3(1, 0, 1).normalized;
			case eWindDir.LEFT:
				return new Vector3(1, 0, 0);
			case eWindDir.FRONT_LEFT:
				return new Vector3(1, 0, -1).normalized;
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Left-aligned digits: slot 0 holds the most significant digit, and slots past the number's
	/// last digit are hidden. Example: n=305 on five slots shows 3, 0, 5 in slots 0 to 2 and hides
	/// slots 3 and 4. A number longer than the array shows only its leading digits, so 12345 on
	/// three slots shows 123. For n=0, slot 0 shows 0.
	/// </summary>
	public static void SetSpriteNumReverse(UISprite[] SpritesArray, string prefix, int n)
	{
		// 해당 자리의 숫자가 0일때 출력하지 않음. 부모 오브젝트에서 0값이 아니면 false로 재 설정해주면 됨
		bool keep_show_zero = false;
		int rest = n;
		int n_len = SpritesArray.Length;
		// Power of ten of the highest digit. It is 2 for 305, and 0 for one-digit numbers and for
		// zero or negative n.
		int log10_n = (n > 0) ? (int)Mathf.Log10(n) : 0;
		for (int i = 0; i < n_len; ++i)
		{
			int digit = (i <= log10_n ? rest / (int)Mathf.Pow(10, log10_n - i) : 0);
			// && binds tighter than ||, so a slot is hidden for either of two reasons. It is a
			// leading zero after slot 0, or it lies past the number's last digit.
			if (digit == 0 && !keep_show_zero && i != 0 || i > log10_n)
			{
				SpritesArray[i].gameObject.SetActive(false);
			}
			else
			{
				keep_show_zero = true;
				SpritesArray[i].gameObject.SetActive(true);
				SpritesArray[i].spriteName = prefix + ((int)(rest / Mathf.Pow(10, log10_n - i))).ToString();
				SpritesArray[i].MakePixelPerfect();
			}
			// Removes the digit just shown so the next slot divides the remainder. Slots past the
			// last digit use digit 0 and leave rest unchanged.
			rest -= (digit * (int)Mathf.Pow(10, log10_n - i));
		}
	}

    /// <summary>
    /// Right-aligned digits: slot i shows the 10^i digit, so slot 0 is always the ones digit and is
    /// always shown. Example: n=305 on five slots hides slots 4 and 3, then shows 3, 0, 5 in slots
    /// 2, 1, 0. If n has more digits than there are slots, the top slot gets the whole quotient:
    /// 1234 on three slots names sprite prefix+"12".
    /// </summary>
    public static void SetSpriteNum(UISprite[] SpritesArray, string prefix, int n)
    {
        // 해당 자리의 숫자가 0일때 출력하지 않음. 부모 오브젝트에서 0값이 아니면 false로 재 설정해주면 됨
        bool keep_show_zero = false;
        int rest = n;
        int n_len = SpritesArray.Length;
        for (int i = n_len - 1; i >= 0; --i)
        {
            int digit = rest / (int)Mathf.Pow(10, i);
            // Leading zeros stay hidden until the first non-zero digit. After that keep_show_zero
            // keeps inner zeros visible, and the ones slot (i == 0) is always shown.
            if (digit == 0 && !keep_show_zero && i != 0)
            {
                SpritesArray[i].gameObject.SetActive(false);
            }
            else
            {
                keep_show_zero = true;
                SpritesArray[i].gameObject.SetActive(true);
                SpritesArray[i].spriteName = prefix + ((int)(rest / Mathf.Pow(10, i))).ToString();
                SpritesArray[i].MakePixelPerfect();
            }
            rest -= (digit * (int)Mathf.Pow(10, i));
        }
    }

    /// <summary>
    /// The digit part works exactly like SetSpriteNum. Comma k is shown when n is at least
    /// 10^(3(k+1)). Example: 1234567 with three comma sprites shows commas 0 and 1 (thresholds 1000
    /// and 1000000) and hides comma 2.
    /// </summary>
    public static void SetSpriteNumAndCommas(UISprite[] SpritesArray, string prefix, int n, UISprite[] SpritesCommas)
    {
        // 해당 자리의 숫자가 0일때 출력하지 않음. 부모 오브젝트에서 0값이 아니면 false로 재 설정해주면 됨
        bool keep_show_zero = false;
        int rest = n;
        int n_len = SpritesArray.Length;
        for (int i = n_len - 1; i >= 0; --i)
        {
            int digit = rest / (int)Mathf.Pow(10, i);
            if (digit == 0 && !keep_show_zero && i != 0)
            {
                SpritesArray[i].gameObject.SetActive(false);
            }
            else
            {
                keep_show_zero = true;
                SpritesArray[i].gameObject.SetActive(true);
                SpritesArray[i].spriteName = prefix + ((int)(rest / Mathf.Pow(10, i))).ToString();
                SpritesArray[i].MakePixelPerfect();
            }
            rest -= (digit * (int)Mathf.Pow(10, i));
        }

        int commasLen = SpritesCommas.Length;
        int commaIndex = 0;

        // The first loop turns commas on from index 0 and stops at the first threshold n does not
        // reach.
        for (; commaIndex < commasLen; ++commaIndex)
        {
	        if (n >= (int)Mathf.Pow(10, 3 * (commaIndex + 1)))
            {
                SpritesCommas[commaIndex].gameObject.SetActive(true);
            }
            else
            {
                break;
            }
        }

        // The second loop continues from where the first stopped and hides every remaining comma.
        // This keeps commas from an earlier, longer number from staying visible.
        for (; commaIndex < commasLen; ++commaIndex)
        {
            SpritesCommas[commaIndex].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sizes are measured with NGUIText.CalculatePrintedSize scaled by the font's default size. A
    /// message that fits is set unchanged. Otherwise it loses one character at a time until the
    /// prefix is narrower than maxWidth minus the width of "...", and the ellipsis is appended.
    /// maxWidth must exceed the ellipsis width; if it does not, no prefix fits, maxIndex drops
    /// below zero and Substring throws. With no label or bitmap font, the text is left as it was.
    /// </summary>
    public static void ConcatElipseString(string message, UILabel label, int maxWidth)
    {
        if (label == null || label.bitmapFont == null)
            return;

        string elipse = "...";
        Vector3 elipseSize = NGUIText.CalculatePrintedSize(elipse) * label.bitmapFont.defaultSize;
        Vector3 labelSize = NGUIText.CalculatePrintedSize(message) * label.bitmapFont.defaultSize;
        int maxIndex = message.Length;
        if (labelSize.x > maxWidth)
        {
            while (true)
            {
                --maxIndex;
                string substring = message.Substring(0, maxIndex);
                labelSize = NGUIText.CalculatePrintedSize(substring) * label.bitmapFont.defaultSize;
                if (labelSize.x < maxWidth - elipseSize.x)
                {
                    message = substring + elipse;
                    break;
                }
            }
        }
        label.text = message;
    }

	/// <summary>
	/// Returns the localized stat name for the four abilities; any other value gives an empty
	/// string.
	/// </summary>
	public static string GetAbilityName(eAbility ability)
	{
		string ability_name = string.Empty;
		switch (ability)
		{
			case eAbility.POWER:
				ability_name = Localization.Get("STAT_POWER");
				break;
			case eAbility.MENTAL:
				ability_name = Localization.Get("STAT_MENTAL");
				break;
			case eAbility.IMPACT:
				ability_name = Localization.Get("STAT_IMPACT");
				break;
			case eAbility.CONTROL:
				ability_name = Localization.Get("STAT_CONTROL");
				break;
		}

		return ability_name;
	}

	/// <summary>
	/// The four ADD_STAT bonus types reuse the same stat keys as GetAbilityName, and gold gain has
	/// its own key. Every other bonus type returns an empty string.
	/// </summary>
	public static string GetEnchantTypeName(eEnchantBonusType type)
	{
		string type_name = string.Empty;
		switch (type)
		{
			case eEnchantBonusType.ADD_STAT_POWER:
				type_name = Localization.Get("STAT_POWER");
				break;
			case eEnchantBonusType.ADD_STAT_MENTAL:
				type_name = Localization.Get("STAT_MENTAL");
				break;
			case eEnchantBonusType.ADD_STAT_IMPACT:
				type_name = Localization.Get("STAT_IMPACT");
				break;
			case eEnchantBonusType.ADD_STAT_CONTROL:
				type_name = Localization.Get("STAT_CONTROL");
				break;
			case eEnchantBonusType.GB_GOLD_GAIN:
				type_name = Localization.Get("ALL_STAT_GOLD_GAIN");
				break;
		}
		return type_name;
	}

	/// <summary>
	/// Returns null, not an empty string, for unlisted types and for unmatched HOLE_IN cases.
	/// </summary>
	public static string eScoreTypeToString(eGlobalScoreType type, int calcPar = -1, int ta = 0)
    {
        switch (type)
        {
            case eGlobalScoreType.NICE_SHOT:
                return Localization.Get("ALL_TITLE_NICE_SHOT");
            case eGlobalScoreType.PERFECT_SHOT:
                return Localization.Get("ALL_TITLE_PERFECT_SHOT");
            case eGlobalScoreType.OB:
                return Localization.Get("ALL_TITLE_OB");
            case eGlobalScoreType.WATER_HAZARD:
                return Localization.Get("ALL_TITLE_WATER_HAZARD");
            case eGlobalScoreType.FAIRWAY:
                return Localization.Get("ALL_TITLE_FAIRWAY");
            case eGlobalScoreType.GREEN:
                return Localization.Get("ALL_TITLE_GREEN");
            case eGlobalScoreType.APPROACH:
                return Localization.Get("ALL_TITLE_APPROACH");
            case eGlobalScoreType.CHIP_IN:
                return Localization.Get("ALL_TITLE_CHIP_IN");
            case eGlobalScoreType.LONG_PUTTING:
                return Localization.Get("ALL_TITLE_LONG_PUTTING");
            case eGlobalScoreType.FIRST_HOLE_OUT:
                return Localization.Get("ALL_TITLE_FIRST_HOLE_OUT");
            case eGlobalScoreType.ONGREEN:
                return Localization.Get("ALL_TITLE_ON_GREEN");
			case eGlobalScoreType.HOLE_IN:
				// For HOLE_IN, ta == 1 wins over calcPar and always gives the hole-in-one title.
				// Otherwise calcPar is strokes relative to par. For example, calcPar -2 gives the
				// eagle title and -4 or lower gives hole-in-one. Because calcPar defaults to -1, a
				// caller that omits it gets the birdie title. A positive calcPar falls through to
				// null.
				if (ta == 1) return Localization.Get("ALL_TITLE_HOLE_IN_ONE");
				if (calcPar == 0) return Localization.Get("ALL_TITLE_PAR");
                if (calcPar == -1) return Localization.Get("ALL_TITLE_BIRDIE");
                if (calcPar == -2) return Localization.Get("ALL_TITLE_EAGLE");
                if (calcPar == -3) return Localization.Get("ALL_TITLE_ALBATROSS");
				if (calcPar <= -4) return Localization.Get("ALL_TITLE_HOLE_IN_ONE");
                return null;
            default:
        	    return null;
        }
    }

    public static int GetChangeOptionPrice(int item_idx)
    {
		var item_info = EquipItemTable.GetInfo(item_idx);

        // 가격은 없앰
        return 0;
    }

    /// <summary>
    /// Skill indexes 501 to 509 each map to one skill animation. Any other index falls back to
    /// LOBBY_IDLE_1, which GetAnimationHitTiming does not list and so gives 0.
    /// </summary>
    public static eAnimation GetAnimationBySkill(int skill_index)
    {
	    switch (skill_index)
	    {
	    	case 501:
		    	return eAnimation.SKILL_SAFETY;
	    	case 502:
		    	return eAnimation.SKILL_WINDCONTROL;
	    	case 506:
		    	return eAnimation.SKILL_POWER;
	    	case 503:
		    	return eAnimation.SKILL_DIGDUG;
	    	case 508:
		    	return eAnimation.SKILL_BACKSPIN;
	    	case 507:
		    	return eAnimation.SKILL_BOMB;
	    	case 504:
		    	return eAnimation.SKILL_RIGHT_CURVE;
	    	case 505:
		    	return eAnimation.SKILL_LEFT_CURVE;
	    	case 509:
		    	return eAnimation.SKILL_BLACKHOLE;
			default:
				return eAnimation.LOBBY_IDLE_1;
	    }
    }

    /// <summary>
    /// The hit timing is looked up in two stages. The two default character codes first get their
    /// own values for the four drive and approach animations. Anything they do not match, and any
    /// other character code, falls through to the shared table below. Example: DEFAULT_GIRL with
    /// SHOT_PUTTING_1 reaches the shared table and gets 0.9333. Another character with SHOT_DRIVE
    /// matches nothing and gets 0.
    /// </summary>
    public static float GetAnimationHitTiming(eAnimation anim, CharacterCode code = CharacterCode.DEFAULT_GUY)
    {
	    // 드라이버, 3번, 웨지 어프로치, 웨지 피칭은 캐릭터별, 공통 분기.
	    if (code == CharacterCode.DEFAULT_GUY)
	    {
		    switch (anim)
		    {
			    case eAnimation.SHOT_DRIVE:
				    return 0.792f;
			    case eAnimation.SHOT_DRIVE_2:
				    return 0.33f;
			    case eAnimation.SHOT_APPROACH:
				    return 0.858f;
			    case eAnimation.SHOT_APPROACH_2:
				    return 0.363f;
		    }
	    }
	    else if (code == CharacterCode.DEFAULT_GIRL)
		{
		    switch (anim)
		    {
			    case eAnimation.SHOT_DRIVE:
				    return 0.726f;
			    case eAnimation.SHOT_DRIVE_2:
				    return 0.165f;
			    case eAnimation.SHOT_APPROACH:
				    return 0.891f;
			    case eAnimation.SHOT_APPROACH_2:
				    return 0.429f;
		    }
	    }

	    // Putting and skill timings are shared by every character code. The two left/right curve
	    // skills share one value, as do the idle-putting pair.
	    switch (anim)
	    {
			// 퍼팅 3종은 동일.
		    case eAnimation.SHOT_PUTTING_1:
		    case eAnimation.SHOT_PUTTING_2:
		    case eAnimation.SHOT_PUTTING_3:
			    return 0.9333f;
		    case eAnimation.SHOT_IDLE_PUTTING_1:
		    case eAnimation.SHOT_IDLE_PUTTING_2:
			    return 2.00f;
		    //SKILL
			    case eAnimation.SKILL_DIGDUG:
			    return 1.92f;
		    case eAnimation.SKILL_BACKSPIN:
			    return 1.1f;
		    case eAnimation.SKILL_BLACKHOLE:
			    return 2.06f;
		    case eAnimation.SKILL_BOMB:
			    return 2.48f;
		    case eAnimation.SKILL_WINDCONTROL:
			    return 4.07f;
		    case eAnimation.SKILL_SAFETY:
			    return 2.50f;
		    case eAnimation.SKILL_POWER:
			    return 2.01f;
		    case eAnimation.SKILL_LEFT_CURVE:
		    case eAnimation.SKILL_RIGHT_CURVE:
			    return 3.40f;
	    }

	    return 0;
    }

    /// <summary>
    /// Returns the sign of (fwd × targetDir) · up as +1, -1 or 0. In Unity's left-handed axes,
    /// fwd=(0,0,1), targetDir=(1,0,0) and up=(0,1,0) give a cross product of (0,1,0) and so +1.
    /// Parallel or opposite vectors give 0.
    /// </summary>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir > 0.0f)
		{
			return 1.0f;
		}
		else if (dir < 0.0f)
		{
			return -1.0f;
		}
		else
		{
			return 0.0f;
		}
	}

	/// <summary>
	/// Several bonus types share one icon, for example the tee-shot distance and putting-guide
	/// groups. Any type not listed gets the fallback "ug99".
	/// </summary>
	public static string GetEnchantIconSpriteName(eEnchantBonusType type)
	{
		string sprite_name = string.Empty;
		switch (type)
		{
			case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE:
			case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL:
				sprite_name = "ug01";
				break;
			case eEnchantBonusType.GB_DEC_WIND:
			case eEnchantBonusType.GB_DEC_WIND_BALL:
			case eEnchantBonusType.GB_DEC_WIND_CLUB:
				sprite_name = "ug03";
				break;
			case eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY:
			case eEnchantBonusType.GB_DEC_ROUGH_PENALTY:
			case eEnchantBonusType.GB_DEC_BUNKER_PENALTY:
			case eEnchantBonusType.GB_DEC_ROUGH_PENALTY_BALL:
			case eEnchantBonusType.GB_DEC_BUNKER_PENALTY_BALL:
				sprite_name = "ug05";
				break;
			case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE:
			case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BALL:
				sprite_name = "ug02";
				break;
			case eEnchantBonusType.GB_INC_DISTANCE_METER:
				sprite_name = "ug01"; //임시, 미스틱 블루 아이콘
				break;
			case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH:
			case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BALL:
				sprite_name = "ug04";
				break;
			case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED:
			case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL:
			case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_PERCENT:
				sprite_name = "ug03";
				break;
			case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH:
			case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BALL:
				sprite_name = "ug01";
				break;
			case eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH:
				sprite_name = "ug01"; //임시
				break;
			default:
				sprite_name = "ug99";
				break;
		}
		return sprite_name;
	}

	/// <summary>
	/// Returns the localized title for club-skin skill bonus types; any type not listed gives an
	/// empty string.
	/// </summary>
	public static string GetClubSkinSkillTitle(eEnchantBonusType type)
	{
		string title = string.Empty;
		switch (type)
		{
			case eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_DEC_ROUGH_BUNKER_PENALTY");
				break;
			case eEnchantBonusType.GB_DEC_CON_WIND_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_DEC_REDUCE_WIND");
				break;
			case eEnchantBonusType.GB_INC_CON_RIGHT_CURVE_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_RIGHT_CURVE");
				break;
			case eEnchantBonusType.GB_INC_CON_LEFT_CURVE_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_LEFT_CURVE");
				break;
			case eEnchantBonusType.GB_INC_CON_DISTANCE_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_INC_DISTANCE");
				break;
			case eEnchantBonusType.GB_INC_CON_SHOT_ZONE_LENGTH_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_INC_NICE_SHOT_ZONE_LENGTH");
				break;
			case eEnchantBonusType.GB_DEC_CON_POWER_GAUGE_SPEED_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_DEC_POWER_GAUGE_SPEED");
				break;
			case eEnchantBonusType.GB_INC_CON_PUTTING_GUIDE_LENGTH_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_INC_PUTTING_GUIDE_LENGTH");
				break;
			case eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL:
				title = Localization.Get("ALL_NAME_SKILL_DEC_ROUGH_BUNKER_PENALTY");
				break;
		}

		return title;
	}

	/// <summary>
	/// Ball, club and skill variants of the same bonus are grouped onto one localized description.
	/// GetJewelAbility uses the returned text as a format string. Any type not listed returns an
	/// empty string.
	/// </summary>
	public static string eEnchantBonusTypeToString(eEnchantBonusType type)
    {
        string desc = String.Empty;
        switch (type)
        {
	        // 능력치
            case eEnchantBonusType.ADD_STAT_CONTROL: desc = Localization.Get("ALL_DESC_ADD_STAT_CONTROL"); break;
            case eEnchantBonusType.ADD_STAT_MENTAL: desc = Localization.Get("ALL_DESC_ADD_STAT_MENTAL"); break;
            case eEnchantBonusType.ADD_STAT_POWER: desc = Localization.Get("ALL_DESC_ADD_STAT_POWER"); break;
            case eEnchantBonusType.ADD_STAT_IMPACT: desc = Localization.Get("ALL_DESC_ADD_STAT_IMPACT"); break;
	        case eEnchantBonusType.GB_EXP_GAIN : desc = Localization.Get("ALL_DESC_GB_EXP_GAIN"); break;
	        case eEnchantBonusType.GB_GOLD_GAIN : desc = Localization.Get("ALL_DESC_GB_GOLD_GAIN"); break;

			// 스킬 공통
	        case eEnchantBonusType.GB_DEC_BUNKER_PENALTY:
	        case eEnchantBonusType.GB_DEC_BUNKER_PENALTY_BALL:        
				desc = Localization.Get("ALL_DESC_DEC_BUNKER_PENALTY");
				break;
			case eEnchantBonusType.GB_DEC_ROUGH_PENALTY:
	        case eEnchantBonusType.GB_DEC_ROUGH_PENALTY_BALL:     
				desc = Localization.Get("ALL_DESC_DEC_ROUGH_PENALTY");
				break;
	        case eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY:     
	        case eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL:     
				desc = Localization.Get("ALL_DESC_NERF_BUNKER_ROUGH_PANELTY");
				break;
	        case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH:
	        case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BALL:     
	        case eEnchantBonusType.GB_INC_CON_SHOT_ZONE_LENGTH_SKILL:     
				desc = Localization.Get("ALL_DESC_INC_NICE_SHOT_ZONE_LENGTH");
				break;
			case eEnchantBonusType.GB_INC_DISTANCE_PERCENTAGE:
				desc = Localization.Get("ALL_DESC_INC_DISTANCE_PERCENTAGE");
				break;
			// 엔하임 클럽
	        case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE:
	        case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL:     
				desc = Localization.Get("ALL_DESC_INC_TEESHOT_DISTANCE");
				break;
			// 미스틱 블루의 비거리 변경
	        case eEnchantBonusType.GB_INC_DISTANCE_METER:     
	        case eEnchantBonusType.GB_INC_DISTANCE_METER_BALL:    
	        case eEnchantBonusType.GB_INC_CON_DISTANCE_SKILL:     
				desc = Localization.Get("ALL_DESC_INC_DISTANCE_METER");
				break;
	        case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE:
	        case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BALL:     
	        case eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL:     
				desc = Localization.Get("ALL_DESC_DEC_LANDING_AREA");
				break;
	        case eEnchantBonusType.GB_DEC_WIND:   
	        case eEnchantBonusType.GB_DEC_WIND_BALL: 
	        case eEnchantBonusType.GB_DEC_WIND_CLUB: 
	        case eEnchantBonusType.GB_DEC_CON_WIND_SKILL:
				desc = Localization.Get("ALL_DESC_GB_DEC_WIND"); break;
			case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH:
	        case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BALL:
	        case eEnchantBonusType.GB_INC_CON_PUTTING_GUIDE_LENGTH_SKILL:
				desc = Localization.Get("ALL_DESC_INC_PUTTING_GUIDE_LENGTH");
				break;
	        case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED:    
	        case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL:
	        case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_PERCENT:
	        case eEnchantBonusType.GB_DEC_CON_POWER_GAUGE_SPEED_SKILL:
				desc = Localization.Get("ALL_DESC_DEC_POWER_GAUGE_SPEED");
				break;
	        case eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH: 
				desc = Localization.Get("ALL_DESC_INC_AUTO_PUTTING_LENGTH");
				break;
	        case eEnchantBonusType.GB_INC_CON_RIGHT_CURVE_SKILL:
				desc = Localization.Get("ALL_DESC_SKILL_RIGHT_CURVE");
				break;
	        case eEnchantBonusType.GB_INC_CON_LEFT_CURVE_SKILL:
				desc = Localization.Get("ALL_DESC_SKILL_LEFT_CURVE");
				break;
		}
        return desc;
    }

	/// <summary>
	/// The description is used as a composite format string, with the ability's value as argument
	/// {0}. An unlisted type gives an empty string whatever the value.
	/// </summary>
	public static string GetJewelAbility(JewelAbility ability)
	{
		string display = eEnchantBonusTypeToString(ability.type);
		return string.Format(display, ability.value);
	}

	/// <summary>
	/// Ranks 1 to 5 append the letters e down to a, so rank 5 gets "a". Any other rank leaves the
	/// bare prefix as the sprite name. In every case the sprite is resized and activated.
	/// </summary>
	public static void SetCaddyClass(int rank, string prefix, UISprite sprite_Class)
	{
		string spr_caddy = prefix;
		switch (rank)
		{
			case 1:
				spr_caddy += "e";
				break;
			case 2:
				spr_caddy += "d";
				break;
			case 3:
				spr_caddy += "c";
				break;
			case 4:
				spr_caddy += "b";
				break;
			case 5:
				spr_caddy += "a";
				break;
			default: break;
		}

		sprite_Class.spriteName = spr_caddy;
		sprite_Class.MakePixelPerfect();
		sprite_Class.gameObject.SetActive(true);
	}

	/// <summary>
	/// The true argument includes inactive children. GetComponentsInChildren also returns a
	/// UITexture on parent itself, so parent can be destroyed as well. For each texture, the
	/// mainTexture asset is destroyed first and the reference cleared, then the object is
	/// destroyed. DestroyImmediate acts at once, so everything is gone before this returns.
	/// </summary>
	public static void DestroyCDNImageObjInParent(GameObject parent)
	{
		if (parent == null) return;

		UITexture[] textures = parent.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < textures.Length; ++i)
		{
			UITexture texture = textures[i];

			if (texture != null && texture.gameObject != null)
			{
				UnityEngine.Object.DestroyImmediate(texture.mainTexture);
				texture.mainTexture = null;
				UnityEngine.Object.DestroyImmediate(texture.gameObject);
			}
		}
	}


	/// <summary>
	/// Acts only when obj itself carries a UITexture; otherwise nothing is destroyed. Unlike the
	/// parent version it uses deferred Destroy, so the texture and object are removed at the end of
	/// the current frame.
	/// </summary>
	public static void DestroyCDNImageObj(GameObject obj)
	{
		if (obj == null) return;

		UITexture texture = obj.GetComponent<UITexture>();
		if (texture != null)
		{
			UnityEngine.Object.Destroy(texture.mainTexture);
			texture.mainTexture = null;
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// The remaining time is measured against local DateTime.Now. It is whole days when at least
	/// one day is left, otherwise whole hours. For example, 1 day 5 hours gives "1" with the day
	/// suffix, and 23 hours 59 minutes gives "23" with the hour suffix. An expiry three hours in
	/// the past gives "-3" with the hour suffix.
	/// </summary>
	public static string RemainTimeToString(DateTime expire_time)
	{
		string remain_time = string.Empty;
		TimeSpan remainTS = expire_time.Subtract(DateTime.Now);

		if (remainTS.Days >= 1)
		{
			remain_time = (remainTS.Days).ToString() + "일";
		}
		else
		{
			remain_time = (remainTS.Hours). ToString() + "시간";
		}

		return remain_time;
	}

    /// <summary>
    /// The checks run in order. One stroke is always a hole in one. Next, a score of at least twice
    /// par counts as a give-up unless the last shot holed out. Otherwise the strokes-minus-par
    /// delta picks a result, and deltas outside -3..5 give GIVE_UP. Example: par 4 with 8 strokes
    /// is P4 if the last shot was HOLE_IN and GIVE_UP otherwise; par 3 with 6 holed strokes is a
    /// triple bogey.
    /// </summary>
    public static eHoleResultType CalcHoleResult(int map_par, byte result_par, eShotResultType last_shot_result)
    {
        int result_delta = result_par - map_par;
        if (result_par == 1)
        {
            // 기브업이 아니고 타수가 1일 때
			// 홀인
			return eHoleResultType.HOLE_IN_ONE;
        }
        
        else if (map_par*2 <= result_par && last_shot_result != Shared.eShotResultType.HOLE_IN)
        {
            // 기브업으로 빠져나간 경우
            // 또는 파의 두배 이상이상일 때
			return eHoleResultType.GIVE_UP;
        }

        // 나머지
        switch (result_delta)
        {
            case -3:
                return eHoleResultType.ALBATROSS;
            case -2:
                return eHoleResultType.EAGLE;
            case -1:
                return eHoleResultType.BIRDIE;
            case 0:
                return eHoleResultType.PAR;
            case 1:
                return eHoleResultType.BOGEY;
            case 2:
                return eHoleResultType.DOUBLE_BOGEY;
            case 3:
                return eHoleResultType.TRIPLE_BOGEY;
            case 4:
                return eHoleResultType.P4;
            case 5:
                return eHoleResultType.P5;
            default:
                return eHoleResultType.GIVE_UP;
        }
    }

    /// <summary>
    /// Maps mission success to COMPLETE and anything else to FAIL.
    /// </summary>
    public static eHoleResultType CalcMissionResult(bool isMissionComplete)
    {        
		if (isMissionComplete)
        {
            return Shared.eHoleResultType.COMPLETE;
		}

		return Shared.eHoleResultType.FAIL;
    }

    /// <summary>
    /// Returns fixed literal strings rather than Localization keys, so this overload does not
    /// follow the game language. Unlisted types give an empty string.
    /// </summary>
    public static string ToStringItemType(eItemType type)
    {
        switch (type)
        {
            case eItemType.BALL: return "공";
            case eItemType.CHARACTER: return "캐릭터";
            case eItemType.CLUB_SET: return "클럽세트";
            case eItemType.CLUBSET_JEWEL: return "보석";
            case eItemType.CLUBSET_MATERIAL: return "클럽재료"; 
            case eItemType.COMSUMABLE: return "소모품";
            case eItemType.COUNT: return "갯수";
            case eItemType.EQUIP: return "장착품";
            case eItemType.ETC:  return "기타품목";
            case eItemType.EXP: return "경험치";
            case eItemType.STAR_POINT: return "별포인트";
            case eItemType.GOLD: return "골드";
            case eItemType.PLAYGOLFBALL: return "골프공";
            case eItemType.SKILL: return "스킬";
            case eItemType.STAGE_REWARD: return "스테이지 보상";
            case eItemType.TROPHY: return "트로피";

            default:
                return string.Empty;
        }
    }

	/// <summary>
	/// Localized overload for the global item type. ToStringRewardItemsDict relies on it after
	/// classifying an item index with GetItemTypeFromIndex.
	/// </summary>
	public static string ToStringItemType(eGlobal_ItemType type)
	{
		switch(type)
		{
			case eGlobal_ItemType.CLOTHES: return Localization.Get("SHOP_TITLE_COSTUME");
			case eGlobal_ItemType.CLOTHES_DRAW: return Localization.Get("ALL_NAME_VOUCHER_COSTUME_OUTFIT");
			case eGlobal_ItemType.BASE_CLUB: return Localization.Get("SHOP_EQUIP_BUTTON_TITLE_CLUB");
			case eGlobal_ItemType.BALL: return Localization.Get("ALL_TITLE_BALL");
			case eGlobal_ItemType.CLUB_MATERIAL: return Localization.Get("ALL_TITLE_CLUB_MATERIAL");
			case eGlobal_ItemType.CLUB_MATERIAL_DRAW: return Localization.Get("ALL_NAME_VOUCHER_EQUIP_MATERIAL_ALL");
			case eGlobal_ItemType.BUFF: return Localization.Get("ALL_TITLE_BUFF");
			case eGlobal_ItemType.BEAUTY: return Localization.Get("ALL_TITLE_BEAUTY_ITEM");
			case eGlobal_ItemType.CASH: return Localization.Get("ALL_TITLE_GEM");
			case eGlobal_ItemType.GOLD: return Localization.Get("ALL_TITLE_GOLD");
			case eGlobal_ItemType.PLAY_TOKEN: return Localization.Get("ALL_TITLE_TEEPEG");
			case eGlobal_ItemType.EXP: return Localization.Get("ALL_TITLE_EXP");
			case eGlobal_ItemType.STAR: return Localization.Get("ALL_TITLE_STAR_POINT");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// P4 and P5 return fixed "+4" and "+5". HOLE_IN_ONE and GIVE_UP are not listed, so they return
	/// an empty string.
	/// </summary>
	public static string ToStringHoleResultType(eHoleResultType type)
	{
		switch (type)
		{
			case eHoleResultType.ALBATROSS		:	return Localization.Get("ALL_TITLE_ALBATROSS");
			case eHoleResultType.EAGLE			:	return Localization.Get("ALL_TITLE_EAGLE");
			case eHoleResultType.BIRDIE			:	return Localization.Get("ALL_TITLE_BIRDIE");
			case eHoleResultType.PAR			:	return Localization.Get("ALL_TITLE_PAR");
			case eHoleResultType.BOGEY			:	return Localization.Get("ALL_TITLE_BOGEY");
			case eHoleResultType.DOUBLE_BOGEY	:	return Localization.Get("ALL_TITLE_DOUBLE_BOGEY");
			case eHoleResultType.TRIPLE_BOGEY	:	return Localization.Get("ALL_TITLE_TRIPLE_BOGEY");		
			case eHoleResultType.P4				:	return "+4";
			case eHoleResultType.P5				:	return "+5";
		}

		return string.Empty;
	}

    /// <summary>
    /// Returns the localized model-type name for the four club families, or an empty string for any
    /// other value.
    /// </summary>
    public static string ToStringClubModelType(eClubModelType type)
    {
        string title = String.Empty;
        switch (type)
        {
            case eClubModelType.WOOD:
                title = Localization.Get("ALL_TITLE_WOOD");
                break;
            case eClubModelType.IRON:
                title = Localization.Get("ALL_TITLE_IRON");
                break;
            case eClubModelType.PUTTER:
                title = Localization.Get("ALL_TITLE_PUTTER");
                break;
            case eClubModelType.WEDGE:
                title = Localization.Get("ALL_TITLE_WEDGE");
                break;
        }
        return title;
    }

    /// <summary>
    /// Fills a localized club name and a two-letter short code. Enum value 0 stands for all clubs.
    /// Both putters share the short code "PT". Any other value gets question-mark placeholders.
    /// </summary>
    public static void ToStringClubDetailType(eClubDetailType type, ref string clubStr, ref string clubTypeStr)
    {
        switch (type)
        {
            case 0: clubStr = Localization.Get("ALL_TITLE_ALL"); clubTypeStr = "ALL"; break;

            case eClubDetailType.DRIVER: clubStr = Localization.Get("ALL_TITLE_1_WOOD"); clubTypeStr = "1W"; break;
            case eClubDetailType.WOOD_3: clubStr = Localization.Get("ALL_TITLE_3_WOOD"); clubTypeStr = "3W"; break;
            case eClubDetailType.WOOD_5: clubStr = Localization.Get("ALL_TITLE_5_WOOD"); clubTypeStr = "5W"; break;
            
            case eClubDetailType.IRON_4: clubStr = Localization.Get("ALL_TITLE_4_IRON"); clubTypeStr = "4I"; break;
            case eClubDetailType.IRON_5: clubStr = Localization.Get("ALL_TITLE_5_IRON"); clubTypeStr = "5I"; break;
            case eClubDetailType.IRON_6: clubStr = Localization.Get("ALL_TITLE_6_IRON"); clubTypeStr = "6I"; break;
            case eClubDetailType.IRON_7: clubStr = Localization.Get("ALL_TITLE_7_IRON"); clubTypeStr = "7I"; break;
            case eClubDetailType.IRON_8: clubStr = Localization.Get("ALL_TITLE_8_IRON"); clubTypeStr = "8I"; break;
            case eClubDetailType.IRON_9: clubStr = Localization.Get("ALL_TITLE_9_IRON"); clubTypeStr = "9I"; break;

			case eClubDetailType.PUTT_LONG: clubStr = Localization.Get("ALL_TITLE_LONG_PUTT"); clubTypeStr = "PT"; break;
            case eClubDetailType.PUTT_SHORT: clubStr = Localization.Get("ALL_TITLE_SHORT_PUTT"); clubTypeStr = "PT"; break;


            case eClubDetailType.WEDGE_APPROACH: clubStr = Localization.Get("ALL_TITLE_APPROACH_WEDGE"); clubTypeStr = "AW"; break;
            case eClubDetailType.WEDGE_LOB: clubStr = Localization.Get("ALL_TITLE_LOB_WEDGE"); clubTypeStr = "LW"; break;
            case eClubDetailType.WEDGE_PITCHING: clubStr = Localization.Get("ALL_TITLE_PITCHING_WEDGE"); clubTypeStr = "PW"; break;
            case eClubDetailType.WEDGE_SAND: clubStr = Localization.Get("ALL_TITLE_SAND_WEDGE"); clubTypeStr = "SW"; break;
            default:
                clubStr = "????????";
                clubTypeStr = "??";
                break;
        }
    }

    /// <summary>
    /// Fills a family number (1 wood, 2 iron, 3 wedge, 4 putter, matching GetIndexByClubModelType)
    /// and a one-character label. A detail type not listed leaves both ref values unchanged.
    /// </summary>
    public static void ToStringClubDetailType(eClubDetailType type, ref int clubModelType, ref string clubAcronym)
    {
        /*
        1: Wood
        2: Iron
        3: Wedge
        4: Putter
        */
        switch (type)
        {
            case eClubDetailType.DRIVER: clubModelType = 1; clubAcronym = "1"; break;
            case eClubDetailType.WOOD_3: clubModelType = 1; clubAcronym = "3"; break;
            case eClubDetailType.WOOD_5: clubModelType = 1; clubAcronym = "5"; break;

            case eClubDetailType.IRON_4: clubModelType = 2; clubAcronym = "4"; break;
            case eClubDetailType.IRON_5: clubModelType = 2; clubAcronym = "5"; break;
            case eClubDetailType.IRON_6: clubModelType = 2; clubAcronym = "6"; break;
            case eClubDetailType.IRON_7: clubModelType = 2; clubAcronym = "7"; break;
            case eClubDetailType.IRON_8: clubModelType = 2; clubAcronym = "8"; break;
            case eClubDetailType.IRON_9: clubModelType = 2; clubAcronym = "9"; break;

            case eClubDetailType.WEDGE_PITCHING: clubModelType = 3; clubAcronym = "P"; break;
            case eClubDetailType.WEDGE_APPROACH: clubModelType = 3; clubAcronym = "A"; break;
            case eClubDetailType.WEDGE_SAND: clubModelType = 3; clubAcronym = "S"; break;
            case eClubDetailType.WEDGE_LOB: clubModelType = 3; clubAcronym = "L"; break;


            case eClubDetailType.PUTT_LONG: clubModelType = 4; clubAcronym = "L"; break;
            case eClubDetailType.PUTT_SHORT: clubModelType = 4; clubAcronym = "S"; break;
        }
    }

    /// <summary>
    /// Code 0 returns the empty string at once. Only the listed types get a name; the rest,
    /// including the skill variants and GB_DEC_WIND itself, return an empty string, so callers that
    /// concatenate names skip them.
    /// </summary>
    public static string ToStringOptionCDName(eEnchantBonusType option, string format = "")
	{
		string optionStr = string.Empty;
		if(option == 0 )
		{
			return optionStr;
		}


		switch (option)
		{
			case eEnchantBonusType.GB_INC_DISTANCE_METER:
            case eEnchantBonusType.GB_INC_DISTANCE_METER_BALL:
					optionStr += Localization.Get("ALL_DESC_INC_DISTANCE_METER");										
					break;
			case eEnchantBonusType.GB_DEC_ROUGH_PENALTY:
			case eEnchantBonusType.GB_DEC_ROUGH_PENALTY_BALL:
					optionStr += Localization.Get("ALL_DESC_DEC_ROUGH_PENALTY");										
					break;
			case eEnchantBonusType.GB_DEC_BUNKER_PENALTY:
			case eEnchantBonusType.GB_DEC_BUNKER_PENALTY_BALL:
					optionStr += Localization.Get("ALL_DESC_DEC_BUNKER_PENALTY");										
					break;
            case eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY:
                optionStr += Localization.Get("ALL_DESC_NERF_BUNKER_ROUGH_PANELTY");
                break;
			case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED:
			case eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL:
					optionStr += Localization.Get("ALL_DESC_DEC_POWER_GAUGE_SPEED");										
					break;
			case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH:
			case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BALL:
					optionStr += Localization.Get("ALL_DESC_INC_NICE_SHOT_ZONE_LENGTH");										
					break;
			case eEnchantBonusType.GB_DEC_LANDING_AREA:
			case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BALL:
					optionStr += Localization.Get("ALL_DESC_DEC_LANDING_AREA");										
					break;
			case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE:
			case eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL:
					optionStr += Localization.Get("ALL_DESC_INC_TEESHOT_DISTANCE");										
					break;
			case eEnchantBonusType.GB_INC_DISTANCE_PERCENTAGE:
					optionStr += Localization.Get("ALL_DESC_INC_DISTANCE_PERCENTAGE");										
					break;
			case eEnchantBonusType.GB_DEC_WIND_BALL:
					optionStr += Localization.Get("ALL_DESC_GB_DEC_WIND");										
					break;		
			case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BALL:
					optionStr += Localization.Get("ALL_DESC_INC_PUTTING_GUIDE_LENGTH");										
					break;		

			default:
				break;
		}
        
        return optionStr;
    }

	/// <summary>
	/// Concatenates the option names with no separator. option_cd and option_value are read as
	/// parallel lists, so option_value must have at least as many entries as option_cd.
	/// </summary>
	public static string ToStringClubMaterialInstance(Global_ClubMaterialItemInstance instance)
    {
        string names = String.Empty;

        for (int i = 0; i < instance.option_cd.Count; ++i)
        {
            byte optionCode = instance.option_cd[i];
            float optionValue = instance.option_value[i];
			names += ToStringOptionCDName((eEnchantBonusType)optionCode);
		}

		return names;
    }
    
	/// <summary>
	/// Appends to whatever the ref strings already hold. A newline goes before every entry except
	/// the first, so names and values stay on matching lines. Each value is formatted with
	/// eEnchantBonusTypeToValueFormat; for example, 12.5 for a PERCENT-named type becomes "12.5%".
	/// </summary>
	public static void GetDescClubMaterialInstance(Global_ClubMaterialItemInstance instance, ref string matDescStr, ref string matDescValueStr)
    {
	    for (int i = 0; i < instance.option_cd.Count; ++i)
	    {
		    if (i != 0)
		    {
			    matDescStr += "\n";
			    matDescValueStr += "\n";
		    }
		    byte optionCode = instance.option_cd[i];
		    float optionValue = instance.option_value[i];
		    matDescStr += ToStringOptionCDName((eEnchantBonusType) optionCode);
		    matDescValueStr += string.Format(eEnchantBonusTypeToValueFormat((eEnchantBonusType) optionCode), optionValue.ToString());
	    }
	}

    /// <summary>
    /// Unlike most lookups here, an unknown material type returns null rather than an empty string.
    /// </summary>
    public static string ToStringClubMaterialType(eClubMaterialType type)
    {
        string name = null;
        switch (type)
        {
            case eClubMaterialType.GRIP: name = Localization.Get("ALL_TITLE_GRIP"); break;
            case eClubMaterialType.SHAFT: name = Localization.Get("ALL_TITLE_SHAFT"); break;
            case eClubMaterialType.HEAD: name = Localization.Get("ALL_TITLE_HEAD"); break;
            default:
                // InvalidArgument
                break;
        }
        return name;
    }

	/// <summary>
	/// Returns the minimum level for each passive grade. Any grade not listed, including MAX,
	/// returns 99999, which acts as the open upper bound for the highest grade in
	/// GetClubPassiveGradeByLevel.
	/// </summary>
	public static int GetMinClubPassiveLevel(eClubPassiveGrade grade)
	{
		int limitLevel = 0;
		switch (grade)
		{
			case eClubPassiveGrade.LEGEND:
				limitLevel = 500;
				break;
			case eClubPassiveGrade.MASTER:
				limitLevel = 400;
				break;
			case eClubPassiveGrade.CHAMP:
				limitLevel = 300;
				break;
			case eClubPassiveGrade.UNIQUE:
				limitLevel = 200;
				break;
			case eClubPassiveGrade.DIAMOND:
				limitLevel = 150;
				break;
			case eClubPassiveGrade.PLATINUM:
				limitLevel = 100;
				break;
			case eClubPassiveGrade.GOLD:
				limitLevel = 50;
				break;
			case eClubPassiveGrade.SILVER:
				limitLevel = 20;
				break;
			case eClubPassiveGrade.BRONZE:
				limitLevel = 0;
				break;
			default:
				limitLevel = 99999;
				break;
		}

		return limitLevel;
	}

	/// <summary>
	/// For each grade value i, the band runs from its minimum level up to, but not including, the
	/// minimum of value i+1. The first band that contains level wins. The last grade before MAX is
	/// bounded by the 99999 fallback. A level below every minimum, such as a negative one, or at
	/// 99999 and above matches no band and returns the BRONZE default.
	/// </summary>
	public static eClubPassiveGrade GetClubPassiveGradeByLevel(int level)
	{
		eClubPassiveGrade grade = eClubPassiveGrade.BRONZE;

		for (int i = 0; i < (int)eClubPassiveGrade.MAX; ++i)
		{
			eClubPassiveGrade curGrade = (eClubPassiveGrade) i;
			eClubPassiveGrade nxtGrade = (eClubPassiveGrade) (i + 1);
			int minLv = GetMinClubPassiveLevel(curGrade);
			int nxtLv = GetMinClubPassiveLevel(nxtGrade);

			if (level >= minLv && level < nxtLv)
			{
				grade = curGrade;
				break;
			}
		}

		return grade;
	}

	/// <summary>
	/// Zero-based mapping: 0 is WOOD and 3 is PUTTER. GetIndexByClubModelType is one-based and
	/// orders wedge before putter the same way, so the two methods are not inverses. Other values
	/// give MAX.
	/// </summary>
	public static eClubModelType GetClubModelTypeByIndex(int i)
	{
		switch (i)
		{
			case 0: return eClubModelType.WOOD;
			case 1: return eClubModelType.IRON;
			case 2: return eClubModelType.WEDGE;
			case 3: return eClubModelType.PUTTER;
		}
		return eClubModelType.MAX;
	}

	/// <summary>
	/// Matching is case-sensitive, and unknown or null names give MAX. "DR" and "1W" both mean the
	/// driver, and "PT" means the long putter. Because ToStringClubDetailType labels both putters
	/// "PT", feeding its code back here turns a short putter into a long one.
	/// </summary>
	public static eClubDetailType GetClubDetailTypeByShortName(string name)
	{
		switch (name)
		{
			case "DR": case "1W": return eClubDetailType.DRIVER;
			case "3W": return eClubDetailType.WOOD_3;
			case "5W": return eClubDetailType.WOOD_5;
			case "4I": return eClubDetailType.IRON_4;
			case "5I": return eClubDetailType.IRON_5;
			case "6I": return eClubDetailType.IRON_6;
			case "7I": return eClubDetailType.IRON_7;
			case "8I": return eClubDetailType.IRON_8;
			case "9I": return eClubDetailType.IRON_9;
			case "PW": return eClubDetailType.WEDGE_PITCHING;
			case "AW": return eClubDetailType.WEDGE_APPROACH;
			case "SW": return eClubDetailType.WEDGE_SAND;
			case "LW": return eClubDetailType.WEDGE_LOB;
			case "PT": return eClubDetailType.PUTT_LONG;
			case "SP": return eClubDetailType.PUTT_SHORT;
		}
		return eClubDetailType.MAX;
	}

	/// <summary>
	/// One-based family index: WOOD 1, IRON 2, WEDGE 3, PUTTER 4. Any other value gives 0.
	/// </summary>
	public static int GetIndexByClubModelType(eClubModelType modelType)
	{
		switch (modelType)
		{
			case eClubModelType.WOOD: return 1;
			case eClubModelType.IRON: return 2;
			case eClubModelType.WEDGE: return 3;
			case eClubModelType.PUTTER: return 4;
		}

		return 0;
	}

	/// <summary>
	/// Groups each detail club into its family; unlisted values such as MAX give
	/// eClubModelType.MAX.
	/// </summary>
	public static eClubModelType GetClubModelTypeByDetailType(eClubDetailType detailType)
	{
		switch (detailType)
		{
			case eClubDetailType.DRIVER:
			case eClubDetailType.WOOD_3:
			case eClubDetailType.WOOD_5:
				return eClubModelType.WOOD;

			case eClubDetailType.IRON_4:
			case eClubDetailType.IRON_5:
			case eClubDetailType.IRON_6:
			case eClubDetailType.IRON_7:
			case eClubDetailType.IRON_8:
			case eClubDetailType.IRON_9:
				return eClubModelType.IRON;

			case eClubDetailType.WEDGE_PITCHING:
			case eClubDetailType.WEDGE_APPROACH:
			case eClubDetailType.WEDGE_SAND:
			case eClubDetailType.WEDGE_LOB:
				return eClubModelType.WEDGE;

			case eClubDetailType.PUTT_LONG:
			case eClubDetailType.PUTT_SHORT:
				return eClubModelType.PUTTER;
		}

		return eClubModelType.MAX;
	}

	/// <summary>
	/// A count of 0 is taken as a give-up and 1 as a hole in one, before par is considered. The
	/// delta from par is then named for -5..5. Unlike CalcHoleResult, there is no twice-par rule:
	/// par 3 with 7 strokes gives "+4" here. Deltas outside the listed range give the give-up
	/// title.
	/// </summary>
	public static string GetShotName(int pHoleShotCount, int holeParCount)
    {
	    if (pHoleShotCount == 0)
	    {// 기브업
		    return Localization.Get("ALL_TITLE_GIVE_UP");
	    }

        if (pHoleShotCount == 1)
        {// 홀인원!
            return Localization.Get("ALL_TITLE_HOLE_IN_ONE");
        }

        int result = pHoleShotCount - holeParCount;
        switch (result)
        {
            case 0:
                return Localization.Get("ALL_TITLE_PAR");
            case 1:
                return Localization.Get("ALL_TITLE_BOGEY");
            case 2:
                return Localization.Get("ALL_TITLE_DOUBLE_BOGEY");
            case 3:
                return Localization.Get("ALL_TITLE_TRIPLE_BOGEY");
            case -1:
                return Localization.Get("ALL_TITLE_BIRDIE");
            case -2:
                return Localization.Get("ALL_TITLE_EAGLE");
            case -3:
                return Localization.Get("ALL_TITLE_ALBATROSS");
            case 4:
				return "+4";
			case 5:
				return "+5";
			case -4:
				return "-4";
			case -5:
				return "-5";
        }
		return Localization.Get("ALL_TITLE_GIVE_UP");
	}

    /// <summary>
    /// Returns a fraction, not a percentage. Example: previous threshold 100, next 300 and current
    /// 150 give 50 / 200 = 0.25. The cast makes the division floating point, so equal thresholds
    /// give NaN or infinity rather than throwing.
    /// </summary>
    public static float GetCurrentExpPercentage()
    {
        float result = (float)(CommonDataCenter.GetEXP() - CommonDataCenter.GetPrevLevelExp()) /
        (CommonDataCenter.GetNextLevelExp() - CommonDataCenter.GetPrevLevelExp());
        return result;
    }

    /// <summary>
    /// An unknown type returns a single space rather than an empty string.
    /// </summary>
    public static string ToSpriteNameHoleResultType(eHoleResultType type)
    {
        switch (type)
        {
            case eHoleResultType.HOLE_IN_ONE: return "hole_in_one";        
            case eHoleResultType.ALBATROSS: return "albatross";        
            case eHoleResultType.EAGLE: return "eagle";        
            case eHoleResultType.BIRDIE: return "birdie";        
            case eHoleResultType.PAR: return "par";        
            case eHoleResultType.BOGEY: return "bogey";        
            case eHoleResultType.DOUBLE_BOGEY: return "double_bogey";        
            case eHoleResultType.TRIPLE_BOGEY: return "triple_bogey";        
            case eHoleResultType.P4: return "plus4";        
            case eHoleResultType.P5: return "plus5";        
            default: return " ";
        }
    }

	/// <summary>
	/// Returns the localized title for star counts 1 to 5; any other count gives an empty string.
	/// </summary>
	public static string ToStringOptionStarCount(int count)
	{
		string title = string.Empty;
		switch (count)
		{
			case 1: title = Localization.Get("SHOP_CLUB_MATERIAL_TITLE_1_STAR"); break;
			case 2: title = Localization.Get("SHOP_CLUB_MATERIAL_TITLE_2_STAR"); break;
			case 3: title = Localization.Get("SHOP_CLUB_MATERIAL_TITLE_3_STAR"); break;
			case 4: title = Localization.Get("SHOP_CLUB_MATERIAL_TITLE_4_STAR"); break;
			case 5: title = Localization.Get("SHOP_CLUB_MATERIAL_TITLE_5_STAR"); break;
			default: title = string.Empty; break;
		}

		return title;
	}

    /// <summary>
    /// The sequence is checked against inventory base clubs first, then balls. If neither holds it,
    /// EXP is returned as a catch-all.
    /// </summary>
    public static eGlobal_ItemType GetItemTypeFromSequence(long seq)
    {
        eGlobal_ItemType result = eGlobal_ItemType.EXP;

        if (CommonDataCenter.m_Inventory.GetBaseClub(seq) != null)
        {
            result = eGlobal_ItemType.BASE_CLUB;
        }
        else if (CommonDataCenter.m_Inventory.GetBall(seq) != null)
        {
            result = eGlobal_ItemType.BALL;
        }

        return result;
    }

    /// <summary>
    /// Item indexes are classified by numeric range, checked from the top down. Examples: 45000 is
    /// BASE_CLUB, 150 is CLOTHE_PACK and 3000 is BALL. Indexes 1 to 99 are cast straight to the
    /// enum. Values not covered (gaps such as 2000–4999 and 500–999, 90000 and above, zero and
    /// negatives) keep the BALL default.
    /// </summary>
    public static eGlobal_ItemType GetItemTypeFromIndex(int index)
    {
        eGlobal_ItemType result = eGlobal_ItemType.BALL;

        if (index >= 80000 && index < 90000)
        {
            result = eGlobal_ItemType.CLUB_BAG;
        }
        else if (index >= 50000 && index < 80000)
        {
            result = eGlobal_ItemType.CLUB_MATERIAL;
        }
        else if (index >= 40000 && index < 50000)
        {
            result = eGlobal_ItemType.BASE_CLUB;
        }
        else if (index >= 30000 && index < 40000)
        {
            result = eGlobal_ItemType.BALL;
        }
        else if (index >= 10000 && index < 30000)
        {
            result = eGlobal_ItemType.CLOTHES;
        }
        else if (index >= 5000 && index < 10000)
        {
            result = eGlobal_ItemType.BEAUTY;
        }
        else if (index >= 1000 && index < 2000)
        {
            result = eGlobal_ItemType.CLUB_SKIN;
        }
		else if (index >= 400 && index < 500)
		{
			result = eGlobal_ItemType.ENCHANT_STONE;
		}
        else if (index >= 300 && index < 400)
        {
            result = eGlobal_ItemType.CLUB_MATERIAL_DRAW;
        }
        else if (index >= 200 && index < 300)
        {
            result = eGlobal_ItemType.BUFF;
        }
        else if (index >= 150 && index < 200)
        {
            result = eGlobal_ItemType.CLOTHE_PACK;
        }
        else if (index >= 100 && index < 150)
        {
            result = eGlobal_ItemType.CLOTHES_DRAW;
        }
        else if (index > 0 && index < 100)
        {
            result = (eGlobal_ItemType)index;
        }

        return result;
    }

    /// <summary>
    /// Sums remain_count over every enchant stone the player holds. GetEnchantStone must return an
    /// instance for each listed sequence, since its result is dereferenced without a check.
    /// </summary>
    public static int GetRemainEnchantStoneCount()
    {
        int result = 0;

        // 팔각돌 넣는곳 보유 수량
        List<long> enchantStones = CommonDataCenter.m_Inventory.GetPlayerEnchantStones();
        for (int i = 0; i < enchantStones.Count; ++i)
        {                        
            long item_seq = enchantStones[i];
            ItemInstance instance = CommonDataCenter.m_Inventory.GetEnchantStone(item_seq);            
			result += instance.remain_count;
        }
    
        return result;
    }

	/// <summary>
	/// An item_index of 0 counts every clothes pack. Any other value counts only packs with that
	/// item index.
	/// </summary>
	public static int GetRemainClothesPackCount(int item_index = 0)
	{
		int result = 0;

		List<long> items = CommonDataCenter.m_Inventory.GetPlayerClothesPackItems();
		for (int i = 0; i < items.Count; ++i)
		{
			long item_seq = items[i];
			ItemInstance instance = CommonDataCenter.m_Inventory.GetClothesPackItem(item_seq).instance;
			if(item_index != 0)
			{
				if(instance.item_index == item_index)
				{
					result += instance.remain_count;
				}
			}
			else
			{
                result += instance.remain_count;
            }
		}

		return result;
	}

    /// <summary>
    /// Same counting rule as GetRemainClothesPackCount, applied to buff items.
    /// </summary>
    public static int GetRemainBuffItemCount(int item_index = 0)
    {
        int result = 0;

        List<long> items = CommonDataCenter.m_Inventory.GetBuffItems();
        for (int i = 0; i < items.Count; ++i)
        {
            long item_seq = items[i];
			ItemInstance instance = CommonDataCenter.m_Inventory.GetBuffItem(item_seq).instance;
			if(item_index != 0)
			{
				if(instance.item_index == item_index)
				{
					result += instance.remain_count;
				}
			}
			else
			{
                result += instance.remain_count;
            }
        }

        return result;
    }

    public static bool IsAlreadyUseClubMaterial(List<long> targetSeqList, long matSeq)
    {
	    for (int i = 0; i < targetSeqList.Count; ++i)
	    {
			long targetSeq = targetSeqList[i];
		    InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> invItem = CommonDataCenter.m_Inventory.GetBaseClub(targetSeq);
		}

	    return false;
    }

	/// <summary>
	/// Only SLOW, NORMAL and FAST can come out. VERY_SLOW and FASTEST are never returned, and the
	/// MAX start value is always replaced. For example, 1.5 is NORMAL. A NaN fails both comparisons
	/// and becomes FAST.
	/// </summary>
	public static eGaugeSpeedType GetGaugeSpeedTypeFromValue(float value)
	{
		eGaugeSpeedType type = eGaugeSpeedType.MAX;

		// SLOW			1.65 <CG>
		// NORMAL		1.35 <= CG < 1.65
		// FAST			CG < 1.35
		if (value >= 1.65)
		{
			type = eGaugeSpeedType.SLOW;
		}
		else if (value >= 1.35 && value < 1.65)
		{
			type = eGaugeSpeedType.NORMAL;
		}
		else
		{
			type = eGaugeSpeedType.FAST;
		}

		return type;
	}

	/// <summary>
	/// Covers all five speed labels; MAX or any other value gives an empty string.
	/// </summary>
	public static string GetGaugeSpeedStrFromType(eGaugeSpeedType type)
	{
		string title = string.Empty;
		switch (type)
		{
			case eGaugeSpeedType.VERY_SLOW:
				title = Localization.Get("ALL_TITLE_VERY_SLOW");
				break;
			case eGaugeSpeedType.SLOW:
				title = Localization.Get("ALL_TITLE_SLOW");
				break;
			case eGaugeSpeedType.NORMAL:
				title = Localization.Get("ALL_TITLE_NORMAL");
				break;
			case eGaugeSpeedType.FAST:
				title = Localization.Get("ALL_TITLE_FAST");
				break;
			case eGaugeSpeedType.FASTEST:
				title = Localization.Get("ALL_TITLE_FASTEST");
				break;
		}
		return title;
	}

	#region Logger

	public static void Log(string logMsg, eHTMLColor color, int size = 11)
    {
    }

    public static void Log(object logMsg, eHTMLColor color, int size = 11)
    {
        Log(logMsg.ToString(), color, size);
    }

	public static void LOOOG(string logMsg)
	{
		Log(logMsg, eHTMLColor.yellow, 20);
	}

	#endregion

	#region Math Func

	// Slope function : (0, 0) -> (peakTime, limit*2),
	public static float Slope(float elapsedTime, float limit = 1.0f, float peakTime = Mathf.PI)
	{
		// A cosine ease from 0 at time 0 to exactly limit at peakTime, held at limit afterwards.
		// At peakTime/2, 1 - cos(π/2) = 1, so the value is limit/2. With the defaults, elapsedTime
		// π returns 1.
		float cr_ret = 0.0f;
		if (elapsedTime < peakTime)
		{
			cr_ret = (1.0f - Mathf.Cos(elapsedTime * Mathf.PI / peakTime));
		}
		else
		{
			cr_ret = 2.0f;
		}
		return cr_ret * limit / 2.0f;
	}
	#endregion

	/// <summary>
	/// Clears particles on every ParticleSystem under the object, inactive ones included. Returns
	/// whether any were found, without stopping or restarting them.
	/// </summary>
	public static bool ResetEffectsInGameObject (GameObject targetObject)
	{
		bool isInsideEffect;

		var childParticleSystems = targetObject.GetComponentsInChildren<ParticleSystem>(true);

		if (childParticleSystems.Length > 0)
		{
			isInsideEffect = true;
			for (int i=0; i < childParticleSystems.Length; ++i)
			{
				var particleSystem = childParticleSystems[i];
				particleSystem.Clear();
			}
		}
		else
		{
			isInsideEffect = false;
		}

		return isInsideEffect;
	}

	// 의상 강화

	public static Global_ClothesItemEnchantInfo GetEnchantInfo(byte type, int grade, int level)
	{
		List<Global_ClothesItemEnchantInfo> enchant_list = Global_ClothesItemEnchantTable.GetItemInfo(type);
		for (int i = 0; i < enchant_list.Count; ++i)
		{
			var info = enchant_list[i];
			if (info.clothes_grade_cd == grade && info.enchant_level == level)
			{
				return info;
			}
		}

		return null;
	}

	/// <summary>
	/// Scans the rows of the given grade in table order. A row matches when acc_exp lies in
	/// [accumulate_exp, accumulate_exp + need_exp). Example: rows 0/100 and 100/150 put acc_exp 120
	/// in the second row. A row with need_exp 0 matches any exp once the scan reaches it, so exp
	/// past the last range resolves to it.
	/// </summary>
	public static Global_ClothesItemEnchantInfo GetEnchantInfo(byte type, int grade, long acc_exp)
	{
		List<Global_ClothesItemEnchantInfo> enchant_list = Global_ClothesItemEnchantTable.GetItemInfo(type);
		for (int i = 0; i < enchant_list.Count; ++i)
		{
			var info = enchant_list[i];
			if (grade == info.clothes_grade_cd)
			{
				if (info.accumulate_exp <= acc_exp && acc_exp < (info.accumulate_exp + info.need_exp))
				{
					return enchant_list[i];
				}
				else if (info.need_exp == 0)
				{
					return enchant_list[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the row for grade and level, then returns the row offset positions away. It returns
	/// null if that position is outside the list or belongs to another grade. Because the bounds
	/// check allows negative offsets, offset -1 gives the previous level. This relies on table rows
	/// being ordered by level within each grade.
	/// </summary>
	public static Global_ClothesItemEnchantInfo GetNextEnchantInfo(byte type, int grade, int level, int offset = 1)
	{
		List<Global_ClothesItemEnchantInfo> enchant_list = Global_ClothesItemEnchantTable.GetItemInfo(type);
		for (int i = 0; i < enchant_list.Count; ++i)
		{
			var info = enchant_list[i];
			if (info.clothes_grade_cd == grade && info.enchant_level == level)
			{
				if (0 <= (i+offset) && (i+offset) < enchant_list.Count)
				{
					if (info.clothes_grade_cd == enchant_list[i+offset].clothes_grade_cd)
					{
						return enchant_list[i+offset];
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Scans from the end and returns the last row in list order for this grade whose
	/// accumulate_exp is at or below acc_exp. The (i+1) &lt; Count test means the very last row of
	/// the whole list is never returned.
	/// </summary>
	public static Global_ClothesItemEnchantInfo GetNextEnchantInfoByExp(byte type, int grade, long acc_exp)
	{
		List<Global_ClothesItemEnchantInfo> enchant_list = Global_ClothesItemEnchantTable.GetItemInfo(type);
		for (int i = enchant_list.Count-1; i >= 0; --i)
		{
			var info = enchant_list[i];
			if (info.clothes_grade_cd == grade && acc_exp >= info.accumulate_exp && (i+1) < enchant_list.Count)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a new list each call, keeping table order, with only the rows of the given grade.
	/// </summary>
	public static List<Global_ClothesItemEnchantInfo> GetEnchantList(byte type, int grade)
	{
		List<Global_ClothesItemEnchantInfo> enchant_list = Global_ClothesItemEnchantTable.GetItemInfo(type);
		List<Global_ClothesItemEnchantInfo> result_list = new List<Global_ClothesItemEnchantInfo>();
		for (int i = 0; i < enchant_list.Count; ++i)
		{
			if (enchant_list[i].clothes_grade_cd == grade)
			{
				result_list.Add(enchant_list[i]);
			}
		}

		return result_list;
	}

	/// <summary>
	/// The grade code is split into a class and a level: class = (int)(gradeCode * 0.1) - 1, and
	/// the group is gradeLevel. For example, gradeCode 35 gives (int)3.5 - 1 = 2. The result array
	/// is {class, group}.
	/// </summary>
	public static int[] GetGrade(int prize)
	{
		GradeRangeItem grade = BattleGradeRange.GetGradeByPrizeMoney(prize);

		int battle_class = (int)(grade.gradeCode * 0.1f) - 1;
		int battle_group = grade.gradeLevel;

		int[] result = new int[]{battle_class, battle_group};

		return result;
	}

	/// <summary>
	/// Applies the same class and group split as GetGrade to both prize amounts. Returns true when
	/// either part differs, so moving between levels inside one class also counts as a change.
	/// </summary>
	public static bool CheckChangeGrade(int myPrize, int prize)
	{
		bool result = false;

		// 현재 내 등급
		GradeRangeItem grade = BattleGradeRange.GetGradeByPrizeMoney(myPrize);

		int battle_class = (int)(grade.gradeCode * 0.1f) - 1;
		int battle_group = grade.gradeLevel;

		// 변경된 등급
		GradeRangeItem changeGrade = BattleGradeRange.GetGradeByPrizeMoney(prize);

		int changeBattle_class = (int)(changeGrade.gradeCode * 0.1f) - 1;
		int changeBattle_group = changeGrade.gradeLevel;

		bool isAccost = (battle_group == changeBattle_group && battle_class == changeBattle_class) ? false : true;
		result = isAccost;

		return result;
	}

	/// <summary>
	/// Grade codes 3 and 4 both display as "S"; any other code gives an empty string.
	/// </summary>
	public static string GetClothesGradeName(int clothes_grade_cd)
	{
		switch (clothes_grade_cd)
		{
			case 0: return "C";
			case 1: return "B";
			case 2: return "A";
			case 3: return "S";
			case 4: return "S";
		}
		return string.Empty;
	}

	/// <summary>
	/// Codes 0 to 3 follow the POWER, MENTAL, IMPACT, CONTROL order used by GetAbilityName.
	/// </summary>
	public static string GetClothesAbilityTypeName(int type)
	{
		switch (type)
		{
			case 0: return Localization.Get("STAT_POWER");
			case 1: return Localization.Get("STAT_MENTAL");
			case 2: return Localization.Get("STAT_IMPACT");
			case 3: return Localization.Get("STAT_CONTROL");
		}
		return string.Empty;
	}

	/// <summary>
	/// Degrees to radians; 180 gives π.
	/// </summary>
	public static float ToRadian(float degree)
	{
		return degree * Mathf.Deg2Rad;
	}

	// 옵션 값 표시 형식: 비율(퍼센트, 패널티 감소, 획득량)은 "{0}%", 나머지는 "{0}"
	public static string eEnchantBonusTypeToValueFormat(eEnchantBonusType type)
	{
		// The choice is made on the enum name text. GB_DEC_WIND gives "{0}", while GB_GOLD_GAIN
		// and GB_DEC_PER_LANDING_AREA_SKILL give "{0}%". An undefined numeric value turns into
		// digits under Enum.ToString and so gets "{0}".
		string name = type.ToString();
		if (name.Contains("PERCENT") || name.Contains("PENALTY") || name.Contains("PANELTY") || name.Contains("_GAIN") || name.Contains("_PER_"))
			return "{0}%";
		return "{0}";
	}

	/// <summary>
	/// Codes 1 to 5 name the clothes slots; any other code gives an empty string.
	/// </summary>
	public static string GetClothesTypeName(int clothes_type_cd)
	{
		switch (clothes_type_cd)
		{
			case 1: return Localization.Get("ALL_TITLE_CLOTHES_ONE_PIECE");
			case 2: return Localization.Get("ALL_TITLE_CLOTHES_TOP");
			case 3: return Localization.Get("ALL_TITLE_CLOTHES_BOTTOMS");
			case 4: return Localization.Get("ALL_TITLE_CLOTHES_GLOVE");
			case 5: return Localization.Get("ALL_TITLE_CLOTHES_SHOES");
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns one sprite per club family; values outside the four families give an empty string.
	/// </summary>
	public static string GetClubTypeSpriteName(eClubDetailType type)
	{
		string sprite_name = string.Empty;
		switch (type)
		{
			// 아이언
			case eClubDetailType.IRON_4:
			case eClubDetailType.IRON_5:
			case eClubDetailType.IRON_6:
			case eClubDetailType.IRON_7:
			case eClubDetailType.IRON_8:
			case eClubDetailType.IRON_9:
				sprite_name = "box_40";
				break;
			// 웨지
			case eClubDetailType.WEDGE_PITCHING:
			case eClubDetailType.WEDGE_APPROACH:
			case eClubDetailType.WEDGE_SAND:
			case eClubDetailType.WEDGE_LOB:
				sprite_name = "box_41";
				break;
			// 우드
			case eClubDetailType.DRIVER:
			case eClubDetailType.WOOD_3:
			case eClubDetailType.WOOD_5:
				sprite_name = "box_43";
				break;
			// 퍼터
			case eClubDetailType.PUTT_LONG:
			case eClubDetailType.PUTT_SHORT:
				sprite_name = "box_44";
				break;

		}
		return sprite_name;
	}

	/// <summary>
	/// Zero and negatives come back as plain digits with no suffix or color tags. A number ending
	/// in 11, 12 or 13 takes "th" (112 gives 112th); otherwise the last digit picks st, nd, rd or
	/// th. The result wraps the number and the suffix in two different color tags, so 22 gives
	/// "[FFF200]22[FFFFFF]nd".
	/// </summary>
	public static string AddOrdinal(int num)
	{
		if (num <= 0) return num.ToString();

		string adding = string.Empty;
		switch (num % 100)
		{
			case 11:
			case 12:
			case 13:
				adding = "th";
				break;
		}

		if (adding == string.Empty)
		{
			switch (num % 10)
			{
				case 1:
					adding = "st";
					break;
				case 2:
					adding = "nd";
					break;
				case 3:
					adding = "rd";
					break;
				default:
					adding = "th";
					break;
			}
		}
		return string.Format("[FFF200]{0}[FFFFFF]{1}", num, adding);
	}

	/// <summary>
	/// Seconds are ignored. When at least one day remains, only the day text is produced. Otherwise
	/// the hour text appears only when hours are above zero and the minute text always follows, so
	/// 2 hours 5 minutes gives both, and 40 seconds gives "0" minutes.
	/// </summary>
	public static string ToStringTimeSpan(TimeSpan span)
    {
        StringBuilder sb = new StringBuilder();

        int days = span.Days;
        int hours = span.Hours;
        int minutes = span.Minutes;
    
        if (days > 0)
            sb.Append(String.Format(Localization.Get("MAIN_FRIENDS_DESC_TIME_DAY"), days.ToString()));
        else
        {
            if (hours > 0)
            {
                sb.Append(String.Format(Localization.Get("MAIN_FRIENDS_DESC_TIME_HOUR"), hours.ToString()));
            }        
            sb.Append(String.Format(Localization.Get("MAIN_FRIENDS_DESC_TIME_MINUTE"), minutes.ToString()));
        }
        
        return sb.ToString();
    }

	/// <summary>
	/// Picks which mission argument is the target count, depending on the mission code.
	/// Pass-or-fail codes return 1 and the tutorial returns 0. Codes not listed also return 1.
	/// </summary>
	public static int MissionTargetNum(StageMission mission)
	{
		Shared.eStageMissionCode type = mission.missionCode;

		int arg1 = mission.arg1;
		int arg2 = mission.arg2;
		int arg3 = mission.arg3;

		switch (type)
		{
			// 점수 (주어진 점수 이하, 주어진 점수 이상 등)
			case Shared.eStageMissionCode.RESULT_UPPER:
			case Shared.eStageMissionCode.SCORE_UPPER:
			case Shared.eStageMissionCode.NICESHOT_UPPER:
			case Shared.eStageMissionCode.SHOT_COUNT:
			case Shared.eStageMissionCode.PERFECTSHOT_UPPER:
			case Shared.eStageMissionCode.RESULT_SUM_UPPER:
			case Shared.eStageMissionCode.RANK_IN:
				return arg1;
			// arg2 
			case Shared.eStageMissionCode.PUTTING_CONTINUE:
			case Shared.eStageMissionCode.PUTTING_UPPER:
			case Shared.eStageMissionCode.PUTTING_LIMIT:
			case Shared.eStageMissionCode.SHOT_TYPE_LOWER:
			case Shared.eStageMissionCode.ITEM_USE:
			case Shared.eStageMissionCode.RESULT_TYPE_UPPER:
				return arg2;
			// 코인
			case Shared.eStageMissionCode.COIN_UPPER:
			case Shared.eStageMissionCode.COIN_THIS:
				return arg3;
			// 특정값에 대한 비교로서, 주어진 값에 대해 비교하여 참을 반환 기능
			case Shared.eStageMissionCode.RESULT:
			case Shared.eStageMissionCode.SKILL:
			case Shared.eStageMissionCode.NO_SKILL:
			case Shared.eStageMissionCode.TARGET:
			case Shared.eStageMissionCode.COIN_ALL:
			case Shared.eStageMissionCode.COIN_NOTTHIS:
			case Shared.eStageMissionCode.COIN_MUST:
			case Shared.eStageMissionCode.SHOT_TYPE:
			case Shared.eStageMissionCode.SHOT_TYPE_MUST:
			case Shared.eStageMissionCode.SHOT_TYPE_LIMIT:
			case Shared.eStageMissionCode.CHECK_OBJECT_SHOT:
			case Shared.eStageMissionCode.DISTANCE_UPPER:
			case Shared.eStageMissionCode.DISTANCE_MUST:
			case Shared.eStageMissionCode.COMPLETE_STEP:
			case Shared.eStageMissionCode.SKILL_BALL:
				return 1;
			case Shared.eStageMissionCode.TUTORIAL:
				return 0;
		}
		return 1;
	}

	/// <summary>
	/// Builds five label lines and five value lines in the same order so they can sit side by side.
	/// The last entry of each has no trailing newline. Each value is wrapped in color tags. The
	/// gauge speed is turned into a word through GetGaugeSpeedTypeFromValue; for example, 1.4 shows
	/// the NORMAL title.
	/// </summary>
	public static void GetBaseClubStatString(float driv_dist, float landing_factor, float rb_penalty_dec, float power_gauge_speed, float niceshot_area, ref string statDesc, ref string statValue)
	{
		StringBuilder desc = new StringBuilder();
		desc.AppendLine(Localization.Get("ALL_DESC_CLUB_DISTANCE"));
		desc.AppendLine(Localization.Get("ALL_DESC_CLUB_LANDING_AREA"));
		desc.AppendLine(Localization.Get("ALL_DESC_NERF_BUNKER_ROUGH_PANELTY"));
		desc.AppendLine(Localization.Get("ALL_DESC_CLUB_GAUGE_SPEED"));
		desc.Append(Localization.Get("ALL_DESC_CLUB_NICESHOT_AREA_INIT"));
		statDesc = desc.ToString();

		StringBuilder val = new StringBuilder();
		val.AppendFormat("[c][FDF200]{0}m[-][/c]\n", driv_dist);
		val.AppendFormat("[c][FDF200]{0}[-][/c]\n", landing_factor);
		val.AppendFormat("[c][FDF200]- {0}%[-][/c]\n", rb_penalty_dec);
		Shared.eGaugeSpeedType gaugeType = NSUtils.GetGaugeSpeedTypeFromValue(power_gauge_speed);
		string gaugeSpeed = NSUtils.GetGaugeSpeedStrFromType(gaugeType);
		val.AppendFormat("[c][FDF200]{0}[-][/c]\n", gaugeSpeed);
		val.AppendFormat("[c][FDF200]{0}[-][/c]", niceshot_area);
		statValue = val.ToString();
	}

	/// <summary>
	/// Overwrites both ref strings rather than appending to them. Option code 0 entries are skipped
	/// for both label and value. option_value must be at least as long as option_cd.
	/// </summary>
	private static void GetEquipItemStatString(List<byte> option_cd, List<float> option_value, ref string statDesc, ref string statValue)
	{
		StringBuilder desc = new StringBuilder();
		StringBuilder val = new StringBuilder();
		for (int i = 0; i < option_cd.Count; ++i)
		{
			eEnchantBonusType optionCode = (eEnchantBonusType)option_cd[i];
			if (optionCode == 0)
				continue;

			desc.AppendLine(ToStringOptionCDName(optionCode));
			float optionValue = option_value[i];
			val.AppendFormat(eEnchantBonusTypeToValueFormat(optionCode), optionValue.ToString());
		}
		statDesc = desc.ToString();
		statValue = val.ToString();
	}

	/// <summary>
	/// Wraps the single ball option in one-element lists so it goes through the shared equipment
	/// formatter. If the ball's option code is 0, both strings end up empty.
	/// </summary>
	public static void GetBallStatString(InventoryItem<Global_BallItemInfo, Global_BallItemInstance> invItem, ref string statDesc, ref string statValue)
	{
		// 값이 있는 옵션에 대해 노출하기만 하고 임시 종료
		List<byte> option = new List<byte>();
		option.Add(invItem.info.ball_option_cd);
		List<float> value = new List<float>();
		value.Add((invItem.info.ball_option_value));

		GetEquipItemStatString(option, value, ref statDesc, ref statValue);
	}

	/// <summary>
	/// Negative records get the Down color and positive ones the Up color, both with isStroke set
	/// to true. Zero clears isStroke and picks the plain color for the local player or for others.
	/// Example: -2 with isMe true still gets the Down color.
	/// </summary>
	public static Color GetRecordColor(int record, ref bool isStroke, bool isMe = false)
	{
		if (record < 0)
		{
			isStroke = true;
			return color_RecordDown;
		}
		else if (record > 0)
		{
			isStroke = true;
			return color_RecordUp;
		}

		isStroke = false;
		if (isMe)
			return color_RecordNoneMe;
		return color_RecordNoneDefault;
	}

    /// <summary>
    /// Produces uppercase RRGGBB and drops alpha; for example, Color32(255,128,0,any) gives
    /// "FF8000".
    /// </summary>
    public static string ColorToHex(UnityEngine.Color32 color)
    {
        return System.String.Format("{0}{1}{2}", color.r.ToString("X2"), color.g.ToString("X2"), color.b.ToString("X2"));
    }

    /// <summary>
    /// Strips "0x" and "#", then reads three hex pairs, plus an optional fourth pair as alpha when
    /// exactly eight digits remain; otherwise alpha is 255. "#FF8000" gives (255,128,0,255). At
    /// least six hex digits are required, or Substring or Byte.Parse throws.
    /// </summary>
    public static UnityEngine.Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = System.Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = System.Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = System.Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = System.Byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new UnityEngine.Color32(r, g, b, a);
    }

	/// <summary>
	/// Compares the lowercased code against each store country code, also lowercased. Returns the
	/// lowercased input on a match and "us" otherwise. The argument must not be null.
	/// </summary>
	public static string GetCountryCodeByCashShop(string nmCountryCode)
	{
		bool isStore = false;
		string strPlayCountry = "us";
		string strCountry = nmCountryCode.ToLower();
		List<string> countryCodeList = ChargeInfoTable_GEM.GetStoreCountryCodeList();
		for(int i = 0; i < countryCodeList.Count; i++)
		{
			string countryCode = countryCodeList[i].ToLower();
			if(strCountry.Equals(countryCode))
			{
				isStore = true;
				break;
			}
		}

		if(isStore == false)
			strCountry = strPlayCountry;

		return strCountry;
	}

	/// <summary>
	/// Reads the LANGUAGE_CODE entry for the given language. A result equal to the key itself is
	/// treated as no entry, and the fallback is used.
	/// </summary>
	public static string GetLanguageCode(string localizationStr)
	{
		string languageCode = Localization.Get("LANGUAGE_CODE", localizationStr);
		if(languageCode != "LANGUAGE_CODE")
		{
			return languageCode;
		}
		// 거의 대부분의 나라는 en_us를 사용함
		return "en_us";
	}

	/// <summary>
	/// Lowercases the input but compares it to each table code as stored, so only lowercase table
	/// entries can match. Returns the first matching known language, or "English".
	/// </summary>
	public static string GetLanguageKey(string languageCode)
	{
		string code = languageCode.ToLower();

		for(int i = 0; i < Localization.knownLanguages.Length; i++)
		{
			string curCode = Localization.Get("LANGUAGE_CODE", Localization.knownLanguages[i]);
			if(code == curCode)
			{
				return Localization.knownLanguages[i];
			}
		}

		return "English";
	}

	/// <summary>
	/// Uses the same missing-key test as GetLanguageCode. With no LANGUAGE_NAME entry, the language
	/// string passed in is returned unchanged.
	/// </summary>
	public static string GetLocalLanguageString(string localizationStr)
	{
		string languageKey = Localization.Get("LANGUAGE_NAME", localizationStr);
		if(languageKey != "LANGUAGE_NAME")
		{
			return languageKey;
		}
		// 언어가 없는 애들은 원본언어를 반환함
		return localizationStr;
	}

	/// <summary>
	/// Uses the same missing-key test. With no LANGUAGE_FLAG entry, the fixed unknown-flag sprite
	/// is returned.
	/// </summary>
	public static string GetLocalFlagSpriteName(string localizationStr)
	{
		string languageKey = Localization.Get("LANGUAGE_FLAG", localizationStr);
		if(languageKey != "LANGUAGE_FLAG")
		{
			return languageKey;
		}

		return "Flag_Unknown";
	}

	public static string GetSpriteName_TypeIconSmall(int reward_index)
	{
		string spr_name = string.Empty;
		// The index is first tried as an enum value, so the three currency types are matched
		// directly. Everything else is classified by GetItemTypeFromIndex; for example, 45000 is
		// BASE_CLUB and gets "icon_club_s". Types with no case, and buffs missing from the buff
		// table, return an empty string.
		switch ((eGlobal_ItemType)reward_index)
		{
		case eGlobal_ItemType.GOLD: spr_name = "gold"; break;
		case eGlobal_ItemType.CASH: spr_name = "trophy"; break;
		case eGlobal_ItemType.PLAY_TOKEN: spr_name = "pin"; break;
		default:
			eGlobal_ItemType item_type = GetItemTypeFromIndex(reward_index);

			switch (item_type)
			{
				case eGlobal_ItemType.CLOTHES_DRAW:
					// Only draw indexes 100 to 105 have their own small icon. Other draw indexes,
					// such as 121, use the generic costume icon.
					switch (reward_index)
					{
						case 100:	spr_name = "icon_costume_s"; break;
						case 101:	spr_name = "icon_c_costume_s"; break;
						case 102:	spr_name = "icon_b_costume_s"; break;
						case 103:	spr_name = "icon_a_costume_s"; break;
						case 104:	spr_name = "icon_s_costume_s"; break;
						case 105:	spr_name = "icon_ss_costume_s"; break;
						default: spr_name = "icon_costume_s"; break;
					}
					break;
				case eGlobal_ItemType.CLUB_MATERIAL_DRAW: spr_name = "metarial_drawbox_s"; break;
				case eGlobal_ItemType.BASE_CLUB: spr_name = "icon_club_s"; break;
				case eGlobal_ItemType.CLOTHES: spr_name = "icon_costume_s"; break;
				case eGlobal_ItemType.BALL: spr_name = "icon_ball_s"; break;
				case eGlobal_ItemType.CLUB_MATERIAL: spr_name = "metarial_drawbox_s"; break;
				case eGlobal_ItemType.CLUB_BAG: spr_name = "icon_bag_s"; break;
				case eGlobal_ItemType.BUFF:
					BuffItemInfo info = Global_BuffItemTable.GetBuffItemInfo(reward_index);
					if (info == null)
						break;

					// The small icon adds the "icon_" prefix to the table image name; the big
					// variant uses the image name alone.
					spr_name = string.Format("icon_{0}", info.imgName);
					break;
				case eGlobal_ItemType.CLOTHE_PACK: spr_name = "card_pack_normal"; break;
				case eGlobal_ItemType.ENCHANT_STONE: spr_name = "jewelry_b"; break;
				case eGlobal_ItemType.CLUB_SKIN: spr_name = "icon_club_s"; break;
			}
			break;
		}
		return spr_name;
	}

	public static string GetSpriteName_TypeIconBig(int reward_index)
	{
		string spr_name = string.Empty;
		switch ((eGlobal_ItemType)reward_index)
		{
			case eGlobal_ItemType.GOLD: spr_name = "gold_big"; break;
			case eGlobal_ItemType.CASH: spr_name = "trophy_big"; break;
			case eGlobal_ItemType.PLAY_TOKEN: spr_name = "pin_big"; break;
			default:
			eGlobal_ItemType item_type = GetItemTypeFromIndex(reward_index);

			switch (item_type)
			{
				case eGlobal_ItemType.CLOTHES_DRAW:
					// Draw indexes are grouped into the same four grades as GetCardPackGrade and
					// GetCardPackSpriteName. Index 100 and unknown draw indexes get the generic
					// costume icon.
					switch (reward_index) 
					{
						case 100:		spr_name = "icon_costume"; break;
						case 101:
						case 102:
						case 103:
						case 104:
						case 105:
						case 121:
							spr_name = "icon_c_costume"; 
							break;
						case 106:
						case 107:
						case 108:
						case 109:
						case 110:
						case 122: 
							spr_name = "icon_b_costume"; 
							break;
						case 111:
						case 112:
						case 113:
						case 114:
						case 115:
						case 123:
							spr_name = "icon_a_costume"; 
							break;
						case 116:
						case 117:
						case 118:
						case 119:
						case 120:
						case 124:
							spr_name = "icon_s_costume"; 
							break;
						default: spr_name = "icon_costume"; break;
					}
					break;
				case eGlobal_ItemType.CLUB_MATERIAL_DRAW: spr_name = "metarial_drawbox"; break;
				case eGlobal_ItemType.BASE_CLUB: spr_name = "icon_club"; break;
				case eGlobal_ItemType.CLOTHES: spr_name = "icon_costume"; break;
				case eGlobal_ItemType.BALL: spr_name = "icon_ball"; break;
				case eGlobal_ItemType.CLUB_MATERIAL: spr_name = "metarial_drawbox"; break;
				case eGlobal_ItemType.CLUB_BAG: spr_name = "icon_bag"; break;
				case eGlobal_ItemType.BUFF:
					BuffItemInfo info = Global_BuffItemTable.GetBuffItemInfo(reward_index);
					if (info == null)
						break;
					spr_name = info.imgName;
					break;
				case eGlobal_ItemType.CLOTHE_PACK: spr_name = "card_pack_normal"; break;
				case eGlobal_ItemType.ENCHANT_STONE: spr_name = "jewelry_b_big"; break;
				case eGlobal_ItemType.CLUB_SKIN: spr_name = "icon_club"; break;
			}
			break;
		}
		return spr_name;
	}

	public static string GetAttributeName(int attribute)
	{
        // The int is cast to eFieldTheme, so any number outside the listed themes gives an empty
        // string.
        var themeType = (eFieldTheme) attribute;
		string name = string.Empty;

		switch (themeType)
		{
		case eFieldTheme.NONE: name = Localization.Get("ATTRIBUTE_NONE"); break;
		case eFieldTheme.ROMANTIC_ISLAND: name = Localization.Get("ATTRIBUTE_ROMANTIC_ISLAND"); break;
		case eFieldTheme.BURNING_DESERT: name = Localization.Get("ATTRIBUTE_BURNING_DESERT"); break;
		case eFieldTheme.SNOW_VILLAGE: name = Localization.Get("ATTRIBUTE_SNOW_VILLAGE"); break;
		case eFieldTheme.SWEET_TOWN: name = Localization.Get("ATTRIBUTE_SWEET_TOWN"); break;
		case eFieldTheme.CHILLY_CEMETERY: name = Localization.Get("ATTRIBUTE_CHILLY_CEMETERY"); break;
		case eFieldTheme.FUNNY_FACTORY: name = Localization.Get("ATTRIBUTE_FUNNY_FACTORY"); break;
		}
		return 	name;
	}

	/// <summary>
	/// Difficulty 0 and values above 3 give an empty string; 1 to 3 are shown as digits.
	/// </summary>
	public static string GetDifficultyName(byte difficulty)
	{
		string diffStr = string.Empty;
		switch (difficulty)
		{
			case 0:
				break;
			case 1:
				diffStr = "1";
				break;
			case 2:
				diffStr = "2";
				break;
			case 3:
				diffStr = "3";
				break;
		}
		return diffStr;
    }

    /// <summary>
    /// The limit is in bytes as encoded with code page 949. When the input is too long, characters
    /// are added one at a time until the byte count first exceeds the limit. That last character is
    /// kept, then the result is trimmed and "..." appended. Example: "abcdef" with length 4 gives
    /// "abcde...". Input within the limit is returned as is.
    /// </summary>
    public static string StringTransfer(string input, int length)
    {
        string result = string.Empty;
        System.Text.Encoding ksc5601 = null;
        ksc5601 = System.Text.Encoding.GetEncoding(949);
        int nlength = System.Convert.ToInt32(ksc5601.GetBytes(input).GetLength(0));
        if (nlength > length)
        {
            for (int i = 0; i < input.Length; i++)
            {
                result += input.Substring(i, 1);
                nlength = ksc5601.GetBytes(result).Length;
                if (nlength > length)
                {
                    break;
                }
            }

            result = result.Trim() + "...";
        }
        else
        {
            result = input;
        }
        return result;
    }

    /// <summary>
    /// Index 100 and unknown indexes give -1. The rest fall into grades 0 to 3 in blocks of five,
    /// with 121 to 124 each joining one block.
    /// </summary>
    public static int GetCardPackGrade(int draw_item_index)
    {
        switch (draw_item_index)
        {
            case 100: return -1;
			case 101:		case 102:
			case 103:		case 104:		case 105:	case 121: return 0;
			case 106:		case 107:
			case 108:		case 109:		case 110:	case 122: return 1;
			case 111:		case 112:
			case 113:		case 114:		case 115:	case 123: return 2;
			case 116:		case 117:
			case 118:		case 119:		case 120:	case 124: return 3;
        }

        return -1;
    }

    /// <summary>
    /// Uses the same grouping as GetCardPackGrade. Index 100 and unknown indexes give the normal
    /// pack sprite.
    /// </summary>
    public static string GetCardPackSpriteName(int draw_item_index)
    {
        switch (draw_item_index)
        {
            case 100:   return "card_pack_normal";
            case 101:		case 102:
            case 103:		case 104:		case 105:		case 121:	return "card_pack_c";
            case 106:		case 107:
            case 108:		case 109:		case 110:		case 122:	return "card_pack_b";	
            case 111:		case 112:
            case 113:		case 114:		case 115:		case 123:	return "card_pack_a";
            case 116:		case 117:
            case 118:		case 119:		case 120:		case 124:	return "card_pack_s";
        }

        return "card_pack_normal";
    }

	/// <summary>
	/// Counts UTF-16 code units. A unit with a zero high byte (U+0000 to U+00FF) counts 1 and any
	/// other unit counts 2. So "Aé" followed by one character at U+AC00 gives 1 + 1 + 2 = 4, and a
	/// surrogate pair counts 4.
	/// </summary>
	public static int GetStringLength(string STR)
    {
        char[] charStr = STR.ToCharArray();

        int intLen = 0;

        for (int i = 0; i < charStr.Length; i++)
        {
            // 상위 Byte를 얻는다.
            byte AscB1 = (byte)((charStr[i] & 0xff00) >> 8);

            // 하위 Byte를 얻는다.
            byte AscB2 = (byte)(charStr[i] & 0xff);

            //상위 Byte가 0x00이면 영문이라는 소리.
            if (AscB1 == 0x00)
            {
                intLen += 1;
            }
            else
            {
                intLen += 2;
            }
        }

        return intLen;
    }

	// 의상 카드(CostumeCard_BigNew)와 같은 속성 아이콘. 무지개(100000) 등 목록에 없는 값은 빈 이름.
	public static string GetAttributeSpriteName(int attribute)
	{
		// SWEET_TOWN and FUNNY_FACTORY share the same icon. Any theme not listed returns an empty
		// string.
		switch ((eFieldTheme)attribute)
		{
		case eFieldTheme.NONE: return "at_00";
		case eFieldTheme.ROMANTIC_ISLAND: return "at_05";
		case eFieldTheme.BURNING_DESERT: return "at_03";
		case eFieldTheme.SNOW_VILLAGE: return "at_04";
		case eFieldTheme.SWEET_TOWN: return "at_01";
		case eFieldTheme.CHILLY_CEMETERY: return "at_02";
		case eFieldTheme.FUNNY_FACTORY: return "at_01";
		}
		return string.Empty;
	}

	// 화면이 기준 비율(800x480)보다 넓으면 CameraRectChange 가 카메라 rect 높이를 그 비율만큼 키우므로,
	// 캐릭터 위치와 크기를 이 값으로 나누어 화면에서의 크기를 맞춘다. 좁은 화면은 1.
	public static float GetCharacterScaleFactor()
	{
		// Example: a 1920x1080 screen has aspect 1.778 against the base 1.667, giving about 1.067.
		// A 4:3 screen computes about 0.8, which is raised to 1.
		float scaleRatio = ((float)Screen.width / Screen.height) / (800f / 480f);
		return (scaleRatio > 1f) ? scaleRatio : 1f;
	}

	// 테마 썸네일: 작은 것(map_s..)은 친구 대전 방, 중간 것(map_m..)은 테마 선택 팝업과 같은 번호. 그 밖의 테마는 랜덤 아이콘.
	public static string GetThemeSpriteName(eFieldTheme theme, bool isSmall)
	{
		// For example, SWEET_TOWN gives "map_s04" when small and "map_m04" otherwise. NONE and
		// unlisted themes get "map_random".
		string prefix = isSmall ? "map_s" : "map_m";
		switch (theme)
		{
		case eFieldTheme.ROMANTIC_ISLAND: return prefix + "01";
		case eFieldTheme.BURNING_DESERT: return prefix + "03";
		case eFieldTheme.SWEET_TOWN: return prefix + "04";
		case eFieldTheme.SNOW_VILLAGE: return prefix + "05";
		case eFieldTheme.CHILLY_CEMETERY: return prefix + "06";
		case eFieldTheme.FUNNY_FACTORY: return prefix + "07";
		}
		return "map_random";
	}

	// 계급 코드(GradeRangeItem.Key = 계급 + 단계) -> "계급이름 단계". 표에 없는 코드는 숫자 그대로.
	public static string ToStringGradeCD(int grade_cd)
	{
		// Scans the grade list in order for a row whose Key equals the code. The output is the
		// localized grade name, a space, and the level.
		List<GradeRangeItem> list = BattleGradeRange.GetList();
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Key == grade_cd)
				return string.Format("{0} {1}", Localization.Get(list[i].gradeName), list[i].gradeLevel);
		}
		return grade_cd.ToString();
	}

	// 투어 설명 윗부분: 참가 계급 범위와 홀 수, 한 줄씩(뒤에 참가자 줄이 이어 붙는다).
	public static string ToStringTourModeInfo(Global_TourMode_Info info)
	{
		StringBuilder sb = new StringBuilder();
		// The min and max grade codes fill the two placeholders of the range text. The hole count
		// comes from the tour map table for the mode's map pattern.
		sb.AppendLine(string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE"), ToStringGradeCD(info.grade_range_min), ToStringGradeCD(info.grade_range_max)));
		sb.AppendLine(string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), Global_TourMapTable.GetMaxHole(info.map_pattern)));
		return sb.ToString();
	}

	// 투어 보상 그룹에서 순위와 참가자 수에 맞는 보상 행들. 없으면 빈 목록.
	public static List<Global_TourRankingReward_Info> GetMatchedRankRewardsList(Global_TourMode_Info info, int rank, int participants)
	{
		// Never returns null: a null info or a missing reward group gives an empty list. Every
		// matching row is kept, in table order, so several rows can apply to one rank.
		List<Global_TourRankingReward_Info> result = new List<Global_TourRankingReward_Info>();
		if (info == null)
			return result;
		List<Global_TourRankingReward_Info> rewards = Global_TourRankingRewardTable.GetInfosFromRewardIndex(info.reward_index);
		if (rewards == null)
			return result;
		for (int i = 0; i < rewards.Count; i++)
		{
			if (rewards[i].IsMatchedRank(rank, participants))
				result.Add(rewards[i]);
		}
		return result;
	}

	// 보상 행의 순위 표시: 개인 "N위", 범위 "N위~M위", 퍼센트 "N%".
	public static string ToStringRankType(Global_TourRankingReward_Info info)
	{
		string format = Localization.Get("PVP_TOUR_DESC_MY_RANK_NUMBER_FORMAT");
		// Any ranking type other than range or percent is shown as an individual rank using the
		// localized rank format. The percent form ignores that format.
		switch ((eRankingType)info.ranking_type)
		{
		case eRankingType.Range_Rank: return string.Format(format, info.ranking) + "~" + string.Format(format, info.ranking_range);
		case eRankingType.Percent_Rank: return string.Format("{0}%", info.ranking);
		}
		return string.Format(format, info.ranking);
	}

	// 보상 아이템 번호별 수량 합계.
	public static Dictionary<int, int> GetTourRewardItemsDict(List<Global_TourRankingReward_Info> rewards)
	{
		// TryGetValue leaves qty at 0 for a new key, so rows with the same item index add up. For
		// example, rows (7, 2) and (7, 3) give {7: 5}.
		Dictionary<int, int> dict = new Dictionary<int, int>();
		for (int i = 0; i < rewards.Count; i++)
		{
			int qty = 0;
			dict.TryGetValue(rewards[i].reward_item_index, out qty);
			dict[rewards[i].reward_item_index] = qty + rewards[i].reward_item_qty;
		}
		return dict;
	}

	// "아이템 종류 X 수량" 을 쉼표로 잇는다.
	public static string ToStringRewardItemsDict(Dictionary<int, int> dict)
	{
		// Each key is classified with GetItemTypeFromIndex and shown by its localized type name.
		// The quantity uses N0 grouping for the current culture, so 1200 may show as "1,200".
		// Entries follow the dictionary's enumeration order, and an empty dictionary gives an
		// empty string.
		List<string> items = new List<string>();
		foreach (KeyValuePair<int, int> pair in dict)
			items.Add(string.Format("{0} X {1:N0}", ToStringItemType(GetItemTypeFromIndex(pair.Key)), pair.Value));
		return string.Join(", ", items.ToArray());
	}
}
