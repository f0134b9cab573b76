/*
 * Shows a gear score as a tier sprite and a grouped number, then rebuilds the equipped club-skin
 * image under Img_Parent from the current character data. Each call replaces the image from the
 * previous call.
 */
using Shared;
using UnityEngine;

public class ClubBox : MonoBehaviour
{
    public GameObject Img_Parent;

    // 기어스코어 스프라이트
    public UISprite sprite_gearscore;
    public UILabel label_gearscore;

    GameObject Obj_ClubSkin;

    public void Set_ClubInfo( int gearCount )
    {
        // Strict thresholds: 2500 gives fgs_03, 1500 gives fgs_02, and exactly 2000 still gives
        // fgs_02.
        if (gearCount > 2000)
		{
			sprite_gearscore.spriteName = "fgs_03";
		}
		else if (gearCount > 1000)
		{
			sprite_gearscore.spriteName = "fgs_02";
		}
		else
		{
			sprite_gearscore.spriteName = "fgs_01";
		}

		label_gearscore.text = string.Format("{0:N0}", gearCount);

        int iClubIdx = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
        // A character with no club skin index shows item 1000 instead.
        if (iClubIdx <= 0)
            iClubIdx = 1000;

        if (Obj_ClubSkin != null)
		{
			// The old image is destroyed first, so only one club image sits under Img_Parent.
			DestroyImmediate(Obj_ClubSkin);
			Obj_ClubSkin = null;
		}		
        Obj_ClubSkin = CDNImageDrawer.instance.Global_MakeItemImageObject(iClubIdx, CDNImageDrawer.eItemImageDrawerType.CLUB_BAG_SMALL, Img_Parent.gameObject, 3, -1);
	}
}
