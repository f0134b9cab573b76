/*
 * Draws a large costume card from a clothes table entry. Init picks grade-based card and head
 * sprites, the localized name and the enchant badge, and rebuilds the item image only when the
 * index changes. SortWidgetDepth then stacks the widgets above a given base depth. Calling
 * SortWidgetDepth before Init makes a newly created image use the sorted depth through img_depth.
 */
using UnityEngine;
using Shared;

public class CostumeCard_Big : CostumeCard {
	public UILabel Label_Name;
	public GameObject GameObject_Enchant;
	public UISprite Sprite_Background_Enchant;
	public UILabel Label_EnchantCount;
	public UIButton Button;

	void Start () {
		
	}
	
	public override void Init(int itemIndex, int enchantCount = 0) {
		base.Init(itemIndex, enchantCount);
		
		// 아이템 인덱스가 마이너스면 블랭크 카드
		if(itemIndex < 0) {
			Sprite_Background_Card.spriteName = "card_0";
			Label_Name.text = string.Empty;
		}
		else {
			// When no table entry exists for a non-negative index, the sprites, button and name
			// keep their previous values.
			Global_ClothesItemInfo clothesInfo = Global_ClothesItemTable.GetItemInfo(itemIndex);
			
			if(clothesInfo != null) {
				switch(clothesInfo.grade_cd) {
					case (int)eClothesGrade.C_GRADE:
						Sprite_Background_Card.spriteName = "card_c";
						Sprite_Background_Head.spriteName = "card_c_head";						
						break;
					case (int)eClothesGrade.B_GRADE:
						Sprite_Background_Card.spriteName = "card_b";
						Sprite_Background_Head.spriteName = "card_b_head";						
						break;
					case (int)eClothesGrade.A_GRADE:
						Sprite_Background_Card.spriteName = "card_a";
						Sprite_Background_Head.spriteName = "card_a_head";						
						break;
					case (int)eClothesGrade.S_GRADE:
						Sprite_Background_Card.spriteName = "card_s";
						Sprite_Background_Head.spriteName = "card_s_head";						
						break;
					case (int)eClothesGrade.SS_GRADE:
						Sprite_Background_Card.spriteName = "card_ss";
						Sprite_Background_Head.spriteName = "card_ss_head";						
						break;
				}
								
				// The button's normal sprite is set to the chosen card sprite so that the button's
				// normal state shows this grade's sprite, not an older one.
				if(Button != null) {
					Button.normalSprite = Sprite_Background_Card.spriteName;
				}
				
				Label_Name.text = Localization.Get(clothesInfo.item_name);
			}
		}
		
		// Only zero hides the badge, so a negative count is still shown as text.
		if(enchantCount != 0) {
			GameObject_Enchant.SetActive(true);
			Label_EnchantCount.text = enchantCount.ToString();
		}
		else {
			GameObject_Enchant.SetActive(false);
		}
		
		// The image is rebuilt only when the index changes. Calling Init(12) twice keeps the first
		// image, and Init(-1) afterwards destroys it and creates none.
		if(m_item_idx != itemIndex) {
			m_item_idx = itemIndex;
		
			// 기존 이미지가 있으면 지운다
			if(GameObject_Image != null) {
				Destroy(GameObject_Image);
				GameObject_Image = null;
			}
			
			// Index 0 and negative indices leave the slot without an image.
			if(itemIndex > 0) {
				GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, GameObject_ImageParent, img_depth);
			}
		}
	}
	
	/// <summary>
	/// Stacks the widgets from the bottom up. With minDepth 10, the card is at 10, the name and
	/// image at 11, the enchant background at 12 and the count at 13.
	/// </summary>
	public override void SortWidgetDepth(int minDepth) {		
		Sprite_Background_Card.depth = minDepth;
		Label_Name.depth = minDepth + 1;

		// img_depth applies to images made later; an image already created is given the same depth here.
		img_depth = minDepth + 1;
		if(GameObject_Image != null) {
			UITexture t = GameObject_Image.GetComponent<UITexture>();
			if(t != null) {
				t.depth = img_depth;
			}
		}			

		Sprite_Background_Enchant.depth = minDepth + 2;
		Label_EnchantCount.depth = minDepth + 3;
	}
}
