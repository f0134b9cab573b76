/*
 * Shows one costume slot. Set picks the frame sprites from the item's kind and grade, and
 * MakeCDNImage swaps in the item picture. The kind comes from lookups in a fixed order: the club
 * table first, then the ball table, else clothing. The picture object is held in item_image and
 * destroyed before a new one is made or the slot goes away, so each slot has at most one.
 */
using UnityEngine;
using Shared;

public class CostumeItem : MonoBehaviour {
	
    public  UISprite  Sprite_Background;					// 배경 이미지
	public	UISprite	Sprite_Border;						// 외곽 이미지
    public	UISprite	Sprite_NoImg;                       // 이미지 X

	public  GameObject  Icon;                               // CDN image drawer's
	public  GameObject  item_image;                         // 이미지 

	Shared.eEquipType           itemType                = Shared.eEquipType.CLOTH;          // 아이템 종류

    /// <summary>
    /// Index that marks an empty slot; it shows the no-image sprite instead of a picture.
    /// </summary>
    private const int           INDEX_CLEAR             = -1;
    
    void OnDestroy()
    {
        if(item_image != null)
        {
            // The picture object is made by CDNImageDrawer and held only through this field, so it
            // is removed here with the slot.
            DestroyImmediate(item_image);
            item_image = null;
        }
    }

	public void MakeCDNImage(int index)
    { 
        // 이전 이미지 삭제
        if(item_image != null)
        {
            DestroyImmediate(item_image);
            item_image = null;
        }
        
        // 새 이미지 등록
        if(index != INDEX_CLEAR)
        {    
            Sprite_NoImg.gameObject.SetActive(false);
            // The object CDNImageDrawer returns is kept so that the next call or OnDestroy can
            // destroy it.
            item_image = CDNImageDrawer.instance.MakeItemImageObject(index, CDNImageDrawer.eItemImageDrawerType.LIST_ITEM, Icon, 3);
        }
        else
        {
            Sprite_NoImg.gameObject.SetActive(true);
        }
	}
	
	public void Set(int itemIndex)
	{		
        // 기본 이미지 등록(기본 이미지는 ball, club 관련이 아닌 모든 아이템에 표시 된다.
        Sprite_Background.spriteName = "item_box1";
        Sprite_Border.spriteName = "item_box1_01";

        // An empty slot keeps the plain box sprites set above and gets no picture.
        if(itemIndex == INDEX_CLEAR)
        {
            // no image
            Sprite_NoImg.gameObject.SetActive(true);
        }
        else
        {
            // item type check
            Global_BaseClubItemInfo clubLIstInfo = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(itemIndex);
            // A hit in the club table wins over one in the ball table; only an index found in
            // neither is treated as clothing.
            if(clubLIstInfo == null)
            {
                Global_BallItemInfo ballListInfo = Global_BallItemTable.GetItemInfo(itemIndex);
                if( ballListInfo != null )
                {
					itemType = Shared.eEquipType.BALL;
                }
                else
                {
                    // 옷
                    itemType = Shared.eEquipType.CLOTH;
                }
            }
            else
            {
                itemType = Shared.eEquipType.CLUBBAG;
            }

            switch (itemType)
            {
                case Shared.eEquipType.BALL:
                    Sprite_Background.spriteName = "item_box1";
                    Sprite_Border.spriteName = "item_box6_01";
                    break;
                case Shared.eEquipType.CLUBBAG:
                    Sprite_Background.spriteName = "item_box1";
                    Sprite_Border.spriteName = "item_box5_01";
                    break;
                default:
                    // Only clothing reaches this lookup. PREMIUM grade gets the item_box2 pair,
                    // and any other grade gets the plain item_box1 pair.
                    BaseEquipItemInfo info = EquipItemTable.GetInfo(itemIndex);

                    Icon.gameObject.SetActive(true);

                    if (info.item_grade == Shared.eEquipItemGrade.PREMIUM)
                    {
                        Sprite_Background.spriteName = "item_box2";
                        Sprite_Border.spriteName = "item_box2_01";
                    }
                    else
                    {
                        Sprite_Background.spriteName = "item_box1";
                        Sprite_Border.spriteName = "item_box1_01";
                    }
                    break;
            }


            // Runs after the frame is chosen, and also hides the no-image sprite.
            MakeCDNImage(itemIndex);
        }
	}
}
