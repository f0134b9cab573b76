/*
 * Draws the friend-point gauge and lotto-chance badge from the user's friend points, refreshing
 * whenever the stored value differs from the cached one. Every 100 points makes one lotto chance,
 * and that count is also passed to the lotto popup.
 */
using UnityEngine;

public class Friendship_Point : MonoBehaviour
{
	public UISlider FPoint_Slider;

	public UILabel FPoint_Label;

	public UISprite FPoint_Background;

	public UILabel FPoint_LottoChance;

	private int m_FPoint_Max;

	/// <summary>
	/// Starting at -1 forces a refresh on the first Update.
	/// </summary>
	private int m_FPoint = -1;

	private void Start()
	{
		m_FPoint_Max = 100;
	}

	private void Update()
	{
		if (m_FPoint != CommonDataCenter.m_userInfo.friendpoint)
		{
			Set_Value();
		}
	}

	public void Set_Value()
	{
		m_FPoint = CommonDataCenter.m_userInfo.friendpoint;
		// With 250 points this gives 2 chances, a slider at 0.5 and the label 50/100. Start must
		// have set the max first, since it is the divisor.
		int chanceCount = m_FPoint / m_FPoint_Max;
		int leftoverPoints = m_FPoint % m_FPoint_Max;
		FPoint_Slider.value = (float)leftoverPoints / m_FPoint_Max;
		FPoint_Label.text = leftoverPoints + "/" + m_FPoint_Max;
		if (FPoint_Background != null && FPoint_LottoChance != null)
		{
			if (chanceCount > 0)
			{
				FPoint_LottoChance.gameObject.SetActive(true);
				FPoint_Background.gameObject.SetActive(true);
				// Above 99 the badge shows 99+ in a smaller font.
				if (chanceCount > 99)
				{
					FPoint_LottoChance.text = "99+";
					FPoint_LottoChance.fontSize = 10;
				}
				else
				{
					FPoint_LottoChance.text = chanceCount.ToString();
					FPoint_LottoChance.fontSize = 14;
				}
			}
			else
			{
				FPoint_LottoChance.gameObject.SetActive(false);
				FPoint_Background.gameObject.SetActive(false);
			}
		}
		Popup_FriendshipPointLotto.instance.Set_Chance_Num(m_FPoint / m_FPoint_Max);
	}
}
