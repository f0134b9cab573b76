/*
 * Shows a friendship lotto prize. Show stores the gift index, and Init fills the sprite and label
 * from the reward and item tables. The object is then activated and the effect starts. Update adds
 * frame time and, once past two seconds, opens the gift popup; clearing the effect flag makes it
 * open only once per Show.
 */
using Shared;
using UnityEngine;

public class Friendship_Pick : MonoBehaviour
{
	public UISprite Sprite_Gift;

	public UILabel Label_Gift;

	public GameObject m_Effect;

	public GameObject m_Popup_gift;

	public int m_Gift_idx;

	private bool is_effect;

	private float t;

	private float effect_time = 2f;

	private void Update()
	{
		if (is_effect)
		{
			// The comparison is strictly greater, so the popup appears on the first frame after
			// two full seconds have built up.
			if (t > effect_time)
			{
				m_Popup_gift.SetActive(true);
				is_effect = false;
			}
			else
			{
				t += Time.deltaTime;
			}
		}
	}

	public void Init()
	{
		// The gift picked: its reward row and that row's item, as the friendship lotto reads them.
		GiftBoxReward reward = ThreadSafeSingleton<Global_GiftBoxRewardTable>.Instance.GetRewardInfo(m_Gift_idx);
		ItemInfo item = Global_ItemTable.GetItemInfo(reward.itemIndex);
		GiftBoxInfo gift_box_info = new GiftBoxInfo { index = m_Gift_idx, name = item.item_name, gift_type = (eItemType)item.item_type_cd, item_index = reward.itemIndex, gift_value = reward.itemQty };
		string sprite_name = string.Empty;
		string message = string.Empty;
		// Golf ball, skill and consumable prizes leave the sprite name empty. Types not listed
		// leave both the sprite and the message empty.
		switch (gift_box_info.gift_type)
		{
		case eItemType.PLAYGOLFBALL:
			message = "골프공 획득!";
			break;
		case eItemType.GOLD:
			sprite_name = "item_gold";
			message = gift_box_info.gift_value + "골드 획득!";
			break;
		case eItemType.SKILL:
			message = "스킬 획득!";
			break;
		case eItemType.EXP:
			sprite_name = "item_xp";
			message = gift_box_info.gift_value + "경험치 획득!";
			break;
		case eItemType.TROPHY:
			sprite_name = "item_trophy";
			message = gift_box_info.gift_value + "트로피 획득!";
			break;
		case eItemType.COMSUMABLE:
			message = "캐디 소환권 획득!";
			break;
		}
		Sprite_Gift.spriteName = sprite_name;
		Sprite_Gift.MakePixelPerfect();
		Label_Gift.text = message;
	}

	public void Show(int idx)
	{
		m_Gift_idx = idx;
		Init();
		base.gameObject.SetActive(true);
		Effect_Show();
	}

	private void Effect_Show()
	{
		is_effect = true;
		m_Effect.SetActive(true);
		t = 0f;
	}

	/// <summary>
	/// Hides the popup and the effect but leaves this object active.
	/// </summary>
	public void OnBtn_Close()
	{
		m_Popup_gift.SetActive(false);
		m_Effect.SetActive(false);
	}
}
