/*
 * Shows the result of one gift in one of two layouts. SmallPopup uses a fixed sprite for golf
 * balls, gold, trophies and experience; LargePopup shows a name and a hint, plus a CDNImageDrawer
 * image for equipment and balls. ShowPopup activates the panel, then calls the SetData overload
 * for a GiftBoxInfo or a MailItemInfo; both overloads hide every effect object and store the
 * confirm callback. OnBtn_Close runs that callback and hides the panel. Separately, Update runs a
 * 0.75 s timer while is_effect is set, then hides the medal effects and shows SmallPopup.
 */
using UnityEngine;
using System;
using Shared;

public class Panel_GiftConfirmPopup : MonoBehaviour
{
	/// <summary>
	/// Each handled item type turns on one of these and turns off the other.
	/// </summary>
	public GameObject LargePopup;
	public GameObject SmallPopup;

	public UISprite Sprite_Gift;
	public UILabel Text_Name;
	public UILabel Text_Desc;

    public UILabel Text_Name2;
    public UILabel Text_Desc2;

    public UISprite Sprite_CaddieLotto;
    public UISprite Sprite_Caddie;

    /// <summary>
    /// m_CDNImage is made under m_CDNImageParent, and the next mail SetData destroys it before
    /// anything else is shown.
    /// </summary>
    public GameObject m_CDNImageParent;
    private GameObject m_CDNImage;

    public GameObject Caddie_SpecialCardEffect;
    public GameObject Package_SpecialCardEffect;
    public GameObject Jewel_Effect;
    public GameObject[] Medal_EF;
	/// <summary>
	/// May be null, in which case closing only hides the panel.
	/// </summary>
	private Action m_confirmFunc;

    private readonly string strSpriteNameGolfBall = "item_ball";
	private readonly string strSpriteNameGold =  "item_gold";
	private readonly string strSpriteNameTrophy = "item_trophy";
	private readonly string strSpriteNameXP = "item_xp_kr";

    private GiftBoxInfo selectedGift;

    /// <summary>
    /// Local positions reused by every small-layout case for the gift sprite and the description
    /// label.
    /// </summary>
    private Vector3 sprite_pos = new Vector3 (2, 15, 0);
    private Vector3 sprite_stage_pos = new Vector3 (2, 20, 0);
    private Vector3 text_pos = new Vector3 (0, -20, -1);
    private Vector3 text_stage_pos = new Vector3 (0, -40, -1);

    private bool is_effect = false;
    private bool is_medal_EF = false;
    private float effect_time = 0.75f;
    private float t = 0;

    // Use this for initialization
	void Start () {



    }
	

	// Update is called once per frame
	void Update () 
	{
        if (is_effect)
        {
            t += Time.deltaTime;
            // With effect_time at 0.75, that is about 45 frames at 60 fps. t is reset so a later
            // run times from zero.
            if (t > effect_time)
            {
                for (int i = 0; i < Medal_EF.Length; i++)
                {
                    Medal_EF[i].SetActive(false);
                }

                SmallPopup.gameObject.SetActive(true);

                is_effect = false;
                t = 0;
            }
        }
    }
	
	public void ShowPopup(GiftBoxInfo GiftBoxInfo, Action confirmFunc = null)
	{
		// The panel is active before SetData runs; the mail overload relies on this order when it
		// hides the panel again on a failed lookup.
		this.gameObject.SetActive(true);

		SetData(GiftBoxInfo, confirmFunc);
	}
    public void ShowPopup(MailItemInfo gift_Item, Action confirmFunc = null)
    {
        this.gameObject.SetActive(true);

        SetData(gift_Item, confirmFunc);
    }

	/// <summary>
	/// Fills only the small layout. Types other than the four handled leave both layouts as they
	/// were, though the gift sprite is still activated.
	/// </summary>
	public void SetData(GiftBoxInfo m_GiftBoxInfo, Action confirmFunc)
	{
        Caddie_SpecialCardEffect.gameObject.SetActive(false);
        Package_SpecialCardEffect.gameObject.SetActive(false);
        Jewel_Effect.gameObject.SetActive(false);

        for (int i = 0; i < Medal_EF.Length; i++)
        {
            Medal_EF[i].SetActive(false);
        }

        selectedGift = m_GiftBoxInfo;

		m_confirmFunc = confirmFunc;

		Text_Name.text = string.Empty;
		Text_Desc.text = string.Empty;

		switch(m_GiftBoxInfo.gift_type)
		{
		case eItemType.PLAYGOLFBALL:
			SmallPopup.gameObject.SetActive(true);
			LargePopup.gameObject.SetActive(false);

			Sprite_Gift.spriteName = strSpriteNameGolfBall;
            Sprite_Gift.transform.localPosition = sprite_pos;
			// name goes into the heading and gift_value into the description; for gold, n0 shows
			// 1500 as "1,500" under an English culture.
			Text_Name.text = string.Format("{0:G} 획득!", m_GiftBoxInfo.name);
			Text_Desc.text = string.Format("골프공 {0:G}개", m_GiftBoxInfo.gift_value);
            Text_Desc.transform.localPosition = text_pos;
			break;
		case eItemType.GOLD:
			SmallPopup.gameObject.SetActive(true);
			LargePopup.gameObject.SetActive(false);

			Sprite_Gift.spriteName = strSpriteNameGold;
            Sprite_Gift.transform.localPosition = sprite_pos;
			Text_Name.text = string.Format("{0:G} 획득!", m_GiftBoxInfo.name);
			Text_Desc.text = string.Format("골드 {0:n0}", m_GiftBoxInfo.gift_value);
            Text_Desc.transform.localPosition = text_pos;
			break;
		case eItemType.TROPHY:
			SmallPopup.gameObject.SetActive(true);
			LargePopup.gameObject.SetActive(false);

			Sprite_Gift.spriteName = strSpriteNameTrophy;
            Sprite_Gift.transform.localPosition = sprite_pos;
			Text_Name.text = string.Format("{0:G} 획득!", m_GiftBoxInfo.name);
			Text_Desc.text = string.Format("트로피 {0:G}개", m_GiftBoxInfo.gift_value);
            Text_Desc.transform.localPosition = text_pos;
			break;
		case eItemType.EXP:
			SmallPopup.gameObject.SetActive(true);
			LargePopup.gameObject.SetActive(false);

			Sprite_Gift.spriteName = strSpriteNameXP;
            Sprite_Gift.transform.localPosition = sprite_pos;
			Text_Name.text = string.Format("{0:G} 획득!", m_GiftBoxInfo.name);
			Text_Desc.text = string.Format("경험치+{0:G}", m_GiftBoxInfo.gift_value);
            Text_Desc.transform.localPosition = text_pos;
			break;
		}

		// Runs for every type, so an unhandled type shows whatever sprite name was left from the
		// previous call.
		Sprite_Gift.MakePixelPerfect();
		Sprite_Gift.gameObject.SetActive(true);
	}

    /// <summary>
    /// Headings here come from itemQty or from a table lookup by itemIndex. Images made here are
    /// owned through m_CDNImage.
    /// </summary>
    private void SetData(MailItemInfo gift_item, Action confirmFunc)
    {
        m_confirmFunc = confirmFunc;
        Text_Desc.text = string.Empty;
        // The image from the previous mail popup is destroyed first, so images do not pile up
        // under m_CDNImageParent.
        if (m_CDNImage != null)
        {
            Destroy(m_CDNImage.gameObject);
            m_CDNImage = null;
        }

        Caddie_SpecialCardEffect.gameObject.SetActive(false);
        Package_SpecialCardEffect.gameObject.SetActive(false);
        Jewel_Effect.gameObject.SetActive(false);

        for (int i = 0; i < Medal_EF.Length; i++)
        {
            Medal_EF[i].SetActive(false);
        }

        // itemIndex is cast to eItemType to choose the case. The same value is the key for
        // CharacterTable, EquipItemTable and CDNImageDrawer below.
        switch ((eItemType)gift_item.itemIndex)
        {
            case eItemType.PLAYGOLFBALL:
                SmallPopup.gameObject.SetActive(true);
                LargePopup.gameObject.SetActive(false);

                Sprite_Gift.spriteName = strSpriteNameGolfBall;
                Sprite_Gift.transform.localPosition = sprite_pos;
                Text_Name.text = "골프공 획득!";
                Text_Desc.text = string.Format("골프공 {0:G}개", gift_item.itemQty);
                break;
            case eItemType.GOLD:
                SmallPopup.gameObject.SetActive(true);
                LargePopup.gameObject.SetActive(false);

                Sprite_Gift.spriteName = strSpriteNameGold;
                Sprite_Gift.transform.localPosition = sprite_pos;
                Text_Name.text = string.Format("{0:G} 골드 획득!", gift_item.itemQty);
                Text_Desc.text = string.Format("골드 {0:n0}", gift_item.itemQty);
                break;
            case eItemType.TROPHY:
                SmallPopup.gameObject.SetActive(true);
                LargePopup.gameObject.SetActive(false);

                Sprite_Gift.spriteName = strSpriteNameTrophy;
                Sprite_Gift.transform.localPosition = sprite_pos;
                Text_Name.text = string.Format("트로피 {0:G}개 획득!", gift_item.itemQty);
                Text_Desc.text = string.Format("트로피 {0:n0}개", gift_item.itemQty);
                break;
            case eItemType.EXP:
                SmallPopup.gameObject.SetActive(true);
                LargePopup.gameObject.SetActive(false);

                Sprite_Gift.spriteName = strSpriteNameXP;
                Sprite_Gift.transform.localPosition = sprite_pos;
                Text_Name.text = string.Format("경험치 획득!");
                Text_Desc.text = string.Format("경험치+{0:G}", gift_item.itemQty);
                Text_Desc.transform.localPosition = text_pos;
                break;
            case eItemType.CHARACTER:
                SmallPopup.gameObject.SetActive(false);
                LargePopup.gameObject.SetActive(true);

                Sprite_CaddieLotto.gameObject.SetActive(false);
                Sprite_Caddie.gameObject.SetActive(false);

                BaseCharacterInfo character = CharacterTable.Get(gift_item.itemIndex);
                // With no table entry, the panel is hidden and the method returns before any label
                // is written.
                if (character == null)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
                Text_Name2.text = string.Format("{0:G} 획득", character.name);
                Text_Desc2.text = "상점/락커룸의 캐릭터관리에서 확인하세요";
                break;
            case eItemType.EQUIP:
                SmallPopup.gameObject.SetActive(false);
                LargePopup.gameObject.SetActive(true);

                Sprite_CaddieLotto.gameObject.SetActive(false);
                Sprite_Caddie.gameObject.SetActive(false);

                if (EquipItemTable.GetInfo(gift_item.itemIndex) == null)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
                Text_Name2.text = string.Format("{0:G} 획득!", EquipItemTable.GetInfo(gift_item.itemIndex).name);
                // The image is kept in m_CDNImage so the next mail call can destroy it.
                m_CDNImage = CDNImageDrawer.instance.MakeItemImageObject(gift_item.itemIndex, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, m_CDNImageParent);
                Text_Desc2.text = "아이템은 락커룸에서 확인하세요";
                break;
            case eItemType.BALL :
                SmallPopup.gameObject.SetActive(false);
                LargePopup.gameObject.SetActive(true);

                Sprite_CaddieLotto.gameObject.SetActive(false);
                Sprite_Caddie.gameObject.SetActive(false);

                Text_Name2.text = string.Empty;
                m_CDNImage = CDNImageDrawer.instance.MakeItemImageObject(gift_item.itemIndex, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, m_CDNImageParent);
                Text_Desc2.text = "아이템은 락커룸에서 확인하세요";
                break;
            
            // Unknown types change neither layout, but the sprite lines after the switch still
            // run.
            default:
                break;
        }

        Sprite_Gift.MakePixelPerfect();
        Sprite_Gift.gameObject.SetActive(true);
    }

	/// <summary>
	/// The callback runs before the panel is hidden, so it sees this popup still active.
	/// </summary>
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_confirmFunc != null)
		{
			m_confirmFunc();
		}

		this.gameObject.SetActive(false);
	}
}
