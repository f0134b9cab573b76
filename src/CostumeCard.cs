/*
 * Base for costume cards: shared background and head sprites, an image parent, the last drawn item
 * index and image depth, with no-op Init and SortWidgetDepth.
 */
using UnityEngine;
using Shared;

public class CostumeCard : MonoBehaviour {	
	public UISprite Sprite_Background_Card;
	public UISprite Sprite_Background_Head;
	public GameObject GameObject_ImageParent;
	
	protected GameObject GameObject_Image;
	protected int m_item_idx;
	public int img_depth = 1;

	void Start () {
		
	}
	
	public virtual void Init(int itemIndex, int enchantCount = 0) {
		
	}
	
	public virtual void SortWidgetDepth(int minDepth) {
		
	}
}
