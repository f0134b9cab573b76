/*
 * Popup that shows an item's title, description and optional image, and can be reused by calling
 * Initialize again.
 */
using UnityEngine;

public class ItemPopup : PopupAnimation
{
	public UILabel label_Title;
	public UILabel label_Description;
	public GameObject slot_Item;
	public GameObject parent;
	
	protected int itemIdx;
	protected Shared.eEquipItemGrade itemGrade;

	private GameObject item_Image;

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// An empty title keeps the previous one, and the grade keeps its previous value when the table
	/// has no entry for item_idx.
	/// </summary>
	public void Initialize(	string title, string description,
						int item_idx, bool isCreateImageImage)
	{
		if(!string.IsNullOrEmpty(title))
			label_Title.text = title;

		if(label_Description != null)
			label_Description.text = description;
		
		itemIdx = item_idx;

		// 아이템 등급 설정
		Shared.BaseEquipItemInfo info = Shared.EquipItemTable.GetInfo(item_idx);
		if(info != null)
			itemGrade = info.item_grade;

		// 이미 이미지가 있는 상태라면 그것을 제거한다.
		if(item_Image != null)
			GameObject.Destroy(item_Image);

		// The old image is destroyed first so repeated calls don't stack images; when the flag is
		// false, the slot is left empty.
		if(isCreateImageImage)			
		item_Image = CDNImageDrawer.instance.MakeItemImageObject( 
			itemIdx, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM,
			slot_Item, 0 );
	}

	/// <summary>
	/// Hides the popup rather than destroying it, so the same instance can be initialized again.
	/// </summary>
	protected override void OnBtn_Close ()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		this.gameObject.SetActive(false);
	}
}
