/*
 * Shows an item card for a club bag slot. SetItemInfo stores the item index and sequence,
 * SetCDNImage builds the image for the stored index, and Reset returns the card to empty.
 * SetItemInfo must run before SetCDNImage because the image is drawn from itemIndex.
 */
using UnityEngine;
using Shared;

public class InClubBagItemCard : MonoBehaviour {    	
	public UISprite Sprite_Background;
    public UISprite Sprite_ItemTypeBackground;
    public UILabel Label_ItemType;
    public UISprite Sprite_InUseBackground;
	public GameObject GameObject_ImageParent;	

	protected GameObject GameObject_Image;
    protected int itemIndex = -1;
    protected long itemSeq = -1;

	void Start () {

	}

    /// <summary>
    /// DestroyImmediate removes the old image at once, instead of at the end of the frame, before
    /// the new one is created under the same parent.
    /// </summary>
    public void SetCDNImage(CDNImageDrawer.eItemImageDrawerType drawerType, int depth = 1)
    {
        // 기존 이미지가 있으면 지운다
        if (GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }

        GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, drawerType, GameObject_ImageParent, depth);
    }

    /// <summary>
    /// Clears both ids to -1, makes the type sprite transparent, empties the label and hides the
    /// in-use marker.
    /// </summary>
    public virtual void Reset()
    {
        itemIndex = -1;
        itemSeq = -1;
        Sprite_ItemTypeBackground.spriteName = "transparent_all";
        Label_ItemType.text = string.Empty;
        Sprite_InUseBackground.gameObject.SetActive(false);

        // 기존 이미지가 있으면 지운다
        if (GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }
    }

    /// <summary>
    /// The base version stores index and seq only and draws nothing; SetCDNImage must be called to
    /// show the image.
    /// </summary>
    public virtual void SetItemInfo(int index, long seq, int imageDepth = 1, long inClubBagSeq = -1)
    {
        itemIndex = index;
        itemSeq = seq;
    }
}
