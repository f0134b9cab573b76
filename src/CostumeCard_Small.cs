/*
 * Draws a small costume card. Init picks the grade's small card and head sprites, toggles the
 * enchant count and rebuilds the slot image whenever the item index changes. A negative index sets
 * the blank card sprite but leaves the head sprite as it was. A non-negative index with no table
 * entry leaves both sprites unchanged.
 */
using UnityEngine;
using Shared;

public class CostumeCard_Small : CostumeCard {
	public GameObject GameObject_Enchant;
	public UISprite Sprite_Background_Enchant;
	public UILabel Label_EnchantCount;
	
	public override void Init(int itemIndex, int enchantCount = 0) {
		base.Init(itemIndex, enchantCount);
		
		// 아이템 인덱스가 마이너스면 블랭크 카드
		if(itemIndex < 0) {
			Sprite_Background_Card.spriteName = "card_0";
		}
		else {
			Global_ClothesItemInfo clothesInfo = Global_ClothesItemTable.GetItemInfo(itemIndex);
			
			if(clothesInfo != null) {
				switch(clothesInfo.grade_cd) {
					case (int)eClothesGrade.C_GRADE:
						Sprite_Background_Card.spriteName = "card_c_s";
						Sprite_Background_Head.spriteName = "card_c_s_head";						
						break;
					case (int)eClothesGrade.B_GRADE:
						Sprite_Background_Card.spriteName = "card_b_s";
						Sprite_Background_Head.spriteName = "card_b_s_head";						
						break;
					case (int)eClothesGrade.A_GRADE:
						Sprite_Background_Card.spriteName = "card_a_s";
						Sprite_Background_Head.spriteName = "card_a_s_head";						
						break;
					case (int)eClothesGrade.S_GRADE:
						Sprite_Background_Card.spriteName = "card_s_s";
						Sprite_Background_Head.spriteName = "card_s_s_head";						
						break;
					case (int)eClothesGrade.SS_GRADE:
						Sprite_Background_Card.spriteName = "card_ss_s";
						Sprite_Background_Head.spriteName = "card_ss_s_head";						
						break;
				}								
			}
		}
		
		// Only zero hides the enchant badge, and the count is shown as a plain number.
		if(enchantCount != 0) {
			GameObject_Enchant.SetActive(true);
			Label_EnchantCount.text = enchantCount.ToString();
		}
		else {
			GameObject_Enchant.SetActive(false);
		}
		
		// Unlike the large card, there is no positive-index guard, so every new index, including 0
		// and negatives, is passed to the drawer with the SLOT type.
		if(m_item_idx != itemIndex) {
			m_item_idx = itemIndex;
		
			// 기존 이미지가 있으면 지운다
			if(GameObject_Image != null) {
				Destroy(GameObject_Image);
				GameObject_Image = null;
			}
			
			GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, CDNImageDrawer.eItemImageDrawerType.SLOT, GameObject_ImageParent, img_depth);
		}
	}
}
