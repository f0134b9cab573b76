/*
 * Draws the newer large costume card. Init(int) looks up the clothes entry and then runs the
 * background, name, enchant, image, attribute and state setters in order, and restacks depths
 * last. A missing entry shows a blank card and stops early. Ownership is checked against the
 * character's equipped costume list and the inventory, either by item sequence or by item index.
 * Only the sequence-based check records the sequence and the in-use flag that GetSeq and
 * GetState_InUse return.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class CostumeCard_BigNew : CostumeCard {
	public UISprite Sprite_Background_Under;
	public UILabel Label_Name;
	public GameObject GameObject_Enchant;
	public UISprite Sprite_Background_Enchant;
	public UILabel Label_EnchantCount;
	public UISprite Sprite_Background_Attribute;
	public UISprite Sprite_Icon_Attribute;
	public GameObject GameObject_State;
	public UISprite Sprite_Background_State;
	public UILabel Text_State;
	public UIButton Button;
	
	/// <summary>
	/// Outline colors for each grade, applied to the name label and enchant label through
	/// effectColor; C_GRADE is RGB 76,76,76 on a 0 to 255 scale.
	/// </summary>
	private Color GradeColor_C = new Color(76.0f/255.0f, 76.0f/255.0f, 76.0f/255.0f);
	private Color GradeColor_B = new Color(6.0f/255.0f, 134.0f/255.0f, 128.0f/255.0f);
	private Color GradeColor_A = new Color(157.0f/255.0f, 86.0f/255.0f, 17.0f/255.0f);
	private Color GradeColor_S = new Color(121.0f/255.0f, 14.0f/255.0f, 19.0f/255.0f);
	private Color GradeColor_SS = new Color(83.0f/255.0f, 21.0f/255.0f, 62.0f/255.0f);
	
	/// <summary>
	/// Both fields are written only by CheckInUse(long); Init(int) resets m_seq to -1 before that
	/// check can run again.
	/// </summary>
	private bool m_isUsed =  false;
	private long m_seq = -1;
	
	/// <summary>
	/// The last base depth applied, so the parameterless SortWidgetDepth can reapply it.
	/// </summary>
	public int minDepth;

	/// <summary>
	/// The index-based Init already sets a state from the item index, and the SetState call that
	/// follows overwrites that badge using the instance's item_seq.
	/// </summary>
	public void Init(Global_ClothesItemInstance instance) {
		Init(instance.item_index, instance.enchant_level);
		SetState(instance.item_seq);
	}

	/// <summary>
	/// The order matters: SetCDNImage creates the image with the current img_depth, and the final
	/// SortWidgetDepth restacks every widget, including that new image.
	/// </summary>
	public override void Init(int itemIndex, int enchantCount = 0) {
		base.Init(itemIndex, enchantCount);
		
		m_seq = -1;
		
		Global_ClothesItemInfo item = Global_ClothesItemTable.GetItemInfo(itemIndex);
		
		// 아이템 인덱스가 마이너스면 블랭크 카드
		if(item == null)
		{
			// The returned path skips the image, attribute, state and depth steps. The previous
			// image is not destroyed but is hidden along with its parent, which SetCDNImage later
			// reactivates.
			SetEmptyCard ();
			return;
		}

		int gradeCd = item.grade_cd;
		SetCardBackground (gradeCd);
		SetCostumeName (item.item_name, gradeCd);
		SetEnchant (enchantCount, gradeCd);
		SetCDNImage (itemIndex);
		SetAttribute (item.attribute);

		SetState(itemIndex);
		
		SortWidgetDepth ();
	}
		
	/// <summary>
	/// The blank card reuses the same sprite names as the B grade background.
	/// </summary>
	private void SetEmptyCard()
	{
		GameObject_ImageParent.SetActive(false);
		Sprite_Background_Card.spriteName = "cd_02";
		Sprite_Background_Head.spriteName = "g_02";
		Sprite_Background_Under.spriteName = "bm_02";
		Label_Name.text = string.Empty;
	}
	
	/// <summary>
	/// Grade drives the background only for C, B, A and S; any other non-negative grade leaves the
	/// three sprites as they were.
	/// </summary>
	private void SetCardBackground(int grade)
	{
		eClothesGrade gradeEnum = (eClothesGrade)grade;
				
		if(grade < 0)
		{
			SetEmptyCard();
		}
		else
		{
			switch(gradeEnum) 
			{
			case eClothesGrade.C_GRADE:
				Sprite_Background_Card.spriteName = "cd_01";
				Sprite_Background_Head.spriteName = "g_01";
				Sprite_Background_Under.spriteName = "bm_01";
				
				break;
			case eClothesGrade.B_GRADE:
				Sprite_Background_Card.spriteName = "cd_02";
				Sprite_Background_Head.spriteName = "g_02";
				Sprite_Background_Under.spriteName = "bm_02";
				
				break;
			case eClothesGrade.A_GRADE:
				Sprite_Background_Card.spriteName = "cd_03";
				Sprite_Background_Head.spriteName = "g_03";
				Sprite_Background_Under.spriteName = "bm_03";
				
				break;
			case eClothesGrade.S_GRADE:
				Sprite_Background_Card.spriteName = "cd_04";
				Sprite_Background_Head.spriteName = "g_04";
				Sprite_Background_Under.spriteName = "bm_04";

				break;
			}
			
			// Setting every button color to white means the button applies no tint in any state,
			// so the grade sprite shows unchanged.
			if(Button != null) {
				Button.normalSprite = Sprite_Background_Card.spriteName;
				Button.defaultColor = Color.white;
				Button.hover = Color.white;
				Button.pressed = Color.white;
				Button.disabledColor = Color.white;
			}
		}
	}
	
	/// <summary>
	/// The name is localized from the table key, and a grade not listed keeps the label's previous
	/// outline color.
	/// </summary>
	private void SetCostumeName(string nameKey, int grade)
	{
		eClothesGrade gradeEnum = (eClothesGrade)grade;
		
		Label_Name.text = Localization.Get(nameKey);
		
		switch(gradeEnum) 
		{
		case eClothesGrade.C_GRADE:
			Label_Name.effectColor = GradeColor_C;
			break;
		case eClothesGrade.B_GRADE:
			Label_Name.effectColor = GradeColor_B;
			break;
		case eClothesGrade.A_GRADE:
			Label_Name.effectColor = GradeColor_A;
			break;
		case eClothesGrade.S_GRADE:
			Label_Name.effectColor = GradeColor_S;
			break;
		case eClothesGrade.SS_GRADE:
			Label_Name.effectColor = GradeColor_SS;
			break;
		}
	}
	
	/// <summary>
	/// A count of 3 shows "Lv. 3". The badge sprite and outline color follow the grade, and zero
	/// hides the badge.
	/// </summary>
	private void SetEnchant(int enchantCount, int grade)
	{
		eClothesGrade gradeEnum = (eClothesGrade)grade;
		
		if(enchantCount != 0) 
		{
			GameObject_Enchant.SetActive(true);
			Label_EnchantCount.text = string.Format("Lv. {0}", enchantCount);
			
			switch(gradeEnum) 
			{
			case eClothesGrade.C_GRADE:
				Sprite_Background_Enchant.spriteName = "lv_01";
				Label_EnchantCount.effectColor = GradeColor_C;
				break;
			case eClothesGrade.B_GRADE:
				Sprite_Background_Enchant.spriteName = "lv_02";
				Label_EnchantCount.effectColor = GradeColor_B;
				break;
			case eClothesGrade.A_GRADE:
				Sprite_Background_Enchant.spriteName = "lv_03";
				Label_EnchantCount.effectColor = GradeColor_A;
				break;
			case eClothesGrade.S_GRADE:
				Sprite_Background_Enchant.spriteName = "lv_04";
				Label_EnchantCount.effectColor = GradeColor_S;
				break;
			case eClothesGrade.SS_GRADE:
				Label_EnchantCount.effectColor = GradeColor_SS;
				break;
			}
		}
		else 
		{
			GameObject_Enchant.SetActive(false);
		}
	}
	
	/// <summary>
	/// The parent is reactivated on every call to undo SetEmptyCard, even when the index is
	/// unchanged and no new image is made.
	/// </summary>
	private void SetCDNImage(int item_index)
	{
		GameObject_ImageParent.SetActive(true);
		
		// m_item_idx changes only here, so it tracks the last index that reached this step.
		// Indices of 0 or below destroy the old image without creating another.
		if(m_item_idx != item_index) {
			m_item_idx = item_index;
			
			// 기존 이미지가 있으면 지운다
			if(GameObject_Image != null) {
				Destroy(GameObject_Image);
				GameObject_Image = null;
			}
			
			if(item_index > 0) {
				GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(item_index, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, GameObject_ImageParent, img_depth);
			}
		}
	}
	
	/// <summary>
	/// Maps the field theme to an icon sprite, and SWEET_TOWN and FUNNY_FACTORY share one icon. An
	/// unlisted value keeps the previous sprite, but the attribute background is always hidden and
	/// the icon shown at its sprite's native size.
	/// </summary>
	private void SetAttribute(int attribute)
	{
		eFieldTheme attr = (eFieldTheme) attribute;
		switch (attr) {
		case eFieldTheme.NONE:
			Sprite_Icon_Attribute.spriteName = "at_00";
			break;
		case eFieldTheme.ROMANTIC_ISLAND:
			Sprite_Icon_Attribute.spriteName = "at_05";
			break;
		case eFieldTheme.BURNING_DESERT:
			Sprite_Icon_Attribute.spriteName = "at_03";
			break;
		case eFieldTheme.SNOW_VILLAGE:
			Sprite_Icon_Attribute.spriteName = "at_04";
			break;
		case eFieldTheme.SWEET_TOWN:
			Sprite_Icon_Attribute.spriteName = "at_01";
			break;
		case eFieldTheme.CHILLY_CEMETERY:
			Sprite_Icon_Attribute.spriteName = "at_02";
			break;
		case eFieldTheme.FUNNY_FACTORY:
			Sprite_Icon_Attribute.spriteName = "at_01";
			break;
		default:
			break;
		}
		Sprite_Background_Attribute.enabled = false;
		Sprite_Icon_Attribute.enabled = true;
		Sprite_Icon_Attribute.MakePixelPerfect();
	}
	
	/// <summary>
	/// Being in use takes priority over being owned: possession is checked only when the item is
	/// not equipped, so only one badge appears.
	/// </summary>
	public void SetState(long item_seq)
	{
		bool inUse = CheckInUse(item_seq);
		if(inUse)
		{
			SetInUse(inUse);
		}
		else
		{
			bool possess = CheckPossess(item_seq);
			SetPossess(possess);
		}
	}
	
	/// <summary>
	/// Scans the character's costume list for a matching sequence. It stores the sequence and
	/// result as a side effect, which GetSeq and GetState_InUse report later.
	/// </summary>
	public bool CheckInUse(long item_seq)
	{
		m_seq = item_seq;
		
		bool isInUse = false;
		
		CharacterInstanceDetail seyanaDetail = CommonDataCenter.GetCharacterDetail();
		for(int i=0; i<seyanaDetail.costume_item_list.Count; i++)
		{
			if(item_seq == seyanaDetail.costume_item_list[i].item_seq)
			{
				isInUse = true;
				break;
			}	
		}
		
		m_isUsed = isInUse;
		return isInUse;
	}
	
	/// <summary>
	/// The item counts as owned when the inventory returns an entry for that sequence.
	/// </summary>
	public bool CheckPossess(long seq)
	{
		bool isPossess = false;
		
		InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> clother = CommonDataCenter.m_Inventory.GetClothesItem(seq);			
		if(clother != null)
		{
			isPossess = true;
		}		
		
		return isPossess;
	}
	
	/// <summary>
	/// Follows the same flow as the sequence-based version but matches on item index, and it leaves
	/// m_seq and m_isUsed untouched.
	/// </summary>
	public void SetState(int item_index)
	{
		bool inUse = CheckInUse(item_index);
		if(inUse)
		{
			SetInUse(inUse);
		}
		else
		{
			bool possess = CheckPossess(item_index);
			SetPossess(possess);
		}
	}
	
	/// <summary>
	/// Any equipped costume with the same item index counts, whichever copy it is.
	/// </summary>
	public bool CheckInUse(int item_index)
	{
		bool isInUse = false;
		
		CharacterInstanceDetail seyanaDetail = CommonDataCenter.GetCharacterDetail();
		for(int i=0; i<seyanaDetail.costume_item_list.Count; i++)
		{
			if(item_index == seyanaDetail.costume_item_list[i].item_index)
			{
				isInUse = true;
				break;
			}	
		}
		
		return isInUse;
	}
	
	/// <summary>
	/// Looks up every sequence the player owns and stops at the first whose table index matches, so
	/// the cost grows with inventory size.
	/// </summary>
	public bool CheckPossess(int item_index)
	{
		bool isPossess = false;
		
		List<long> seqList =  CommonDataCenter.m_Inventory.GetPlayerClothesItems();
		for(int i=0; i<seqList.Count; i++)
		{
			InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item = CommonDataCenter.m_Inventory.GetClothesItem(seqList[i]);
			if(item.info.item_index == item_index)
			{
				isPossess = true;
				break;				
			}	
		}
		
		return isPossess;
	}
	
	/// <summary>
	/// Shows the in-use badge as one line that shrinks to fit a width of 100.
	/// </summary>
	private void SetInUse(bool isUse)
	{
		if(isUse)
		{
			GameObject_State.SetActive(isUse);
			Text_State.text = Localization.Get("COSTUME_STATE_INUSE");
			Text_State.overflowMethod = UILabel.Overflow.ShrinkContent;
			Text_State.maxLineCount = 1;
			Text_State.width = 100;
			Sprite_Background_State.spriteName = "box_46";
		}
		else
		{
			GameObject_State.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the owned badge with the same text layout as SetInUse but a different box sprite.
	/// </summary>
	private void SetPossess(bool isPossess)
	{		
		if(isPossess)
		{
			GameObject_State.SetActive(isPossess);
			Text_State.text = Localization.Get("COSTUME_STATE_POSSESS");
			Text_State.overflowMethod = UILabel.Overflow.ShrinkContent;
			Text_State.maxLineCount = 1;
			Text_State.width = 100;
			Sprite_Background_State.spriteName = "box_45";
		}
		else
		{
			GameObject_State.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reflects only the last sequence-based check, not the index-based one.
	/// </summary>
	public bool GetState_InUse()
	{
		return m_isUsed;
	}
	
	public long GetSeq()
	{
		return m_seq;
	}
	
	/// <summary>
	/// Returns the index last passed to SetCDNImage, which does not change when Init hits a missing
	/// table entry.
	/// </summary>
	public int GetItemIndex()
	{
		return m_item_idx;
	}

	/// <summary>
	/// ContextMenu exposes this in the Inspector so the stored minDepth can be reapplied by hand.
	/// </summary>
	[ContextMenu("SortWidgetDepth")]
	public void SortWidgetDepth() {
		SortWidgetDepth (minDepth);
	}

	/// <summary>
	/// With minDepth 10, the card is at 10, the image at 11, head and under at 12 and the name at
	/// 13. The enchant, state and attribute backgrounds share 14, and their label or icon shares
	/// 15.
	/// </summary>
	public override void SortWidgetDepth (int minDepth)
	{
		this.minDepth = minDepth;
		
		Sprite_Background_Card.depth = minDepth;
		Sprite_Background_Head.depth = minDepth + 2;
		Sprite_Background_Under.depth = minDepth + 2;
		Label_Name.depth = minDepth + 3;
				
		img_depth = minDepth + 1;
		if(GameObject_Image != null) {
			UITexture t = GameObject_Image.GetComponent<UITexture>();
			
			if(t != null) {
 				t.depth = minDepth + 1;
			}
		}			

		Sprite_Background_Enchant.depth = minDepth + 4;
		Label_EnchantCount.depth = minDepth + 5;
		
		Sprite_Background_State.depth = minDepth + 4;
		Text_State.depth = minDepth + 5;
		
		Sprite_Background_Attribute.depth = minDepth + 4;
		Sprite_Icon_Attribute.depth = minDepth + 5;
	}
}
