/*
 * One enchant stat row whose plus and minus buttons report level steps through
 * Action_OnModifiedEnchantLevel as (type, +1 or -1). Levels are not tracked here: SetStatInfo
 * receives them and then updates the value label, the button states and the two sliders. A click
 * sends one step. Holding a button sets a press flag that LateUpdate turns into a repeated step
 * every TIME_PRESS_INTERVAL of real time until release. SetInfo must run before SetStatInfo,
 * because the value format depends on the stored type.
 */
using UnityEngine;

public class StatUpgradeBox : MonoBehaviour
{

    // Inspector variable.

	public UISprite Sprite_Background;
    public UISprite Sprite_Icon;
    public UILabel Label_StatName;
    public UILabel Label_StatValue;
    public UIButton Button_PlusLevel;
    public UIButton Button_MinusLevel;
    public UISlider Slider_CurrentStat; // 현재 적용된 Stat Value.
    public UISlider Slider_FutureStat;  // 강화시 적용될 Stat Value.
    public UILabel Label_RequiredStoneCount;



    // Local variable.
    Shared.eEnchantBonusType currentEnchantType;
    int currentEnchantCost;
    /// <summary>
    /// Real-time stamp until which held-button repeats wait; plus and minus share it.
    /// </summary>
    float nextPressedTime;
    bool isPressedPlusStat;
    bool isPressedMinusStat;

    readonly float TIME_PRESS_INTERVAL = 0.1f;

	public System.Action<Shared.eEnchantBonusType, int> Action_OnModifiedEnchantLevel;
	
	
	
    // Mono.

	void Start () 
	{
	}

    /// <summary>
    /// Uses realtimeSinceStartup, so repeats keep going when timeScale is 0. isEnabled is checked
    /// every frame, so a held repeat stops as soon as SetStatInfo disables that button.
    /// </summary>
    void LateUpdate()
    {
        if ((isPressedPlusStat == true)
            && (Time.realtimeSinceStartup > nextPressedTime)
            && (Button_PlusLevel.isEnabled == true))
        {
            nextPressedTime = Time.realtimeSinceStartup + TIME_PRESS_INTERVAL;

            if (null != Action_OnModifiedEnchantLevel)
            {
                Action_OnModifiedEnchantLevel(currentEnchantType, 1);
            }
        }
        if ((isPressedMinusStat == true)
            && (Time.realtimeSinceStartup > nextPressedTime)
            && (Button_MinusLevel.isEnabled == true))
        {
            nextPressedTime = Time.realtimeSinceStartup + TIME_PRESS_INTERVAL;

            if (null != Action_OnModifiedEnchantLevel)
            {
                Action_OnModifiedEnchantLevel(currentEnchantType, -1);
            }
        }
    }



    // Public method
    public Shared.eEnchantBonusType GetCurrentEnchantType()
    {
        return currentEnchantType;
    }

    public void Init()
    {
        Label_StatName.text = " ";
        Label_StatValue.text = " ";
        Label_RequiredStoneCount.text = "0";
    }

    public void SetInfo(Shared.eEnchantBonusType type)
    {
        // Init clears the labels and stone count before the new type's icon and name are set.
        Init();

        currentEnchantType = type;

        Sprite_Icon.spriteName = NSUtils.GetEnchantIconSpriteName(type);
        Label_StatName.text = NSUtils.eEnchantBonusTypeToString(type);
    }

    public void SetStatInfo(int currentLevel, int futureLevel, int maxLevel, float futureStatValue, bool isAbleEnchant)
    {
        string valueFormat = NSUtils.eEnchantBonusTypeToValueFormat(currentEnchantType);
        Label_StatValue.text = string.Format(valueFormat, futureStatValue);

		// Minus is off while no level is pending, that is, while future equals current.
		if (currentLevel == futureLevel) {
			Button_MinusLevel.isEnabled = false;
		} else {
			Button_MinusLevel.isEnabled = true;
		}
		// Plus is off when enchanting is not allowed or when the pending level has reached the
		// maximum.
		if (!isAbleEnchant) {
			Button_PlusLevel.isEnabled = false;
		} 
		else if(futureLevel == maxLevel)
		{
			Button_PlusLevel.isEnabled = false;
		}else {
			Button_PlusLevel.isEnabled = true;
        }

        // Sliders show fractions of the maximum: current 3, future 5 and max 10 give 0.3 and 0.5.
        // maxLevel must be positive to get a 0 to 1 value.
        Slider_CurrentStat.value = currentLevel / (float)maxLevel;
        Slider_FutureStat.value = futureLevel / (float)maxLevel;
    }

	public void SetEnchantCost(string cost) {
		Label_RequiredStoneCount.text = cost;
	}
    public void SetEnchantCost(int cost)
    {
		// N0 adds group separators and no decimals, for example 12500 becomes "12,500" under an
		// English culture.
		Label_RequiredStoneCount.text = string.Format("{0:N0}", cost);
    }
	
    public void OnClick_Plus()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        if (null != Action_OnModifiedEnchantLevel)
        {
            Action_OnModifiedEnchantLevel(currentEnchantType, 1);
        }
    }
    public void OnPress_Plus()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        // Only one hold is tracked at a time: pressing plus while minus is held is ignored.
        if (isPressedMinusStat == false)
        {
            isPressedPlusStat = true;
        }
    }
    public void OnRelease_Plus()
    {
        isPressedPlusStat = false;
    }
    public void OnClick_Minus()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        if (null != Action_OnModifiedEnchantLevel)
        {
            Action_OnModifiedEnchantLevel(currentEnchantType, -1);
        }
    }
    public void OnPress_Minus()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        // Mirrors OnPress_Plus, so a held plus blocks the minus hold.
        if (isPressedPlusStat == false)
        {
            isPressedMinusStat = true;
        }
    }
    public void OnRelease_Minus()
    {
        isPressedMinusStat = false;
    }
}
