/*
 * Shows one equipment item in a slot and opens its item-info popup when tapped. SetEquipSlot
 * replaces any earlier image, builds a club or ball image under Obj_ImgParent with a matching
 * position and scale, and hides the slot for other item types; OnBtn_Slot later reads the stored
 * index.
 */
using UnityEngine;

public class Slot_ReleaseEquip : MonoBehaviour
{
	public GameObject Obj_ImgParent;
	private GameObject Obj_Img;

	private int m_equip_index;
	
	public void SetEquipSlot(int equip_index)
	{
		if (Obj_Img != null)
		{
			// Destroying first means a reused slot never holds two images; for a type that only
			// hides the slot, no image remains.
			GameObject.Destroy(Obj_Img);
			Obj_Img = null;
		}

		m_equip_index = equip_index;
		
		Shared.eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex(equip_index);
		
		switch(itemType)
		{
		case Shared.eGlobal_ItemType.BASE_CLUB:
			Obj_Img = CDNImageDrawer.instance.Global_MakeOriginalItemImageObject(equip_index, CDNImageDrawer.eItemImageDrawerType.CLUB, Obj_ImgParent, 9, -1);
			Obj_ImgParent.transform.localPosition = new Vector3 (0.0f,-29.0f,0.0f);
			Obj_ImgParent.transform.localScale = new Vector3(0.34f,0.34f,1.0f);
			break;
		case Shared.eGlobal_ItemType.BALL:
			Obj_Img = CDNImageDrawer.instance.Global_MakeOriginalItemImageObject(equip_index, CDNImageDrawer.eItemImageDrawerType.BALL, Obj_ImgParent, 9, -1);
			Obj_ImgParent.transform.localPosition = new Vector3 (0.0f,0.0f,0.0f);
			Obj_ImgParent.transform.localScale = new Vector3(0.7f,0.7f,1.0f);
			break;
		default:
			this.Hide ();
			break;
		}
	}
	
	public void OnBtn_Slot()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        UIPanel panel = PanelManager.GetPanel("Popup_BuyItemInfo");
		
		// If the popup panel or its component is missing, the tap only plays the sound.
		if( panel != null )
		{
			Popup_BuyItemInfo unlockPopup = panel.GetComponent<Popup_BuyItemInfo>();
			
			if( unlockPopup != null )
			{				
				Shared.eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex( m_equip_index );
				unlockPopup.ShowItemInfo(m_equip_index, itemType);
			}
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
