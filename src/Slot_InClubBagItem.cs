/*
 * Shows the contents of one club bag as a fixed row of item cards, and opens an info popup when a
 * card is tapped. InitSlot first hides every card and fills them only if the sequence list is
 * non-null and exactly as long as the card array. Each sequence is looked up as a ball first and
 * as a base club otherwise. A tapped button is matched to its card by array position, so
 * Array_ItemCard and Array_ItemCardButton must line up. After a successful equip in either popup,
 * the parent wrap content is reset so the list redraws.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_InClubBagItem : MonoBehaviour {

	public UIWrapContent_Locker_InClubBagItem Wrap_Parent;

	public InClubBagItemCard_Big[] Array_ItemCard;
	public UIButton[] Array_ItemCardButton;

	List<long> List_ItemSeq;

	/// <summary>
	/// Starts at -1 and is set only when InitSlot accepts a list, so a rejected list leaves the
	/// earlier bag sequence in place.
	/// </summary>
	long m_clubBagSeq = -1;

	void Start () {
	
	}

	public void InitSlot(List<long> itemSeqsList, long clubBagSeq) {
		for(int i = 0; i < Array_ItemCard.Length; ++i) {
			var slot = Array_ItemCard[i];
			slot.gameObject.SetActive(false);
		}
		List_ItemSeq = itemSeqsList; 
		if (null == List_ItemSeq) return;
		if (List_ItemSeq.Count != Array_ItemCard.Length)
			return;
		m_clubBagSeq = clubBagSeq;
		
		Shared.CharacterInstanceDetail charDetail = CommonDataCenter.GetCharacterDetail();
		
		for (int i=0; i<List_ItemSeq.Count; ++i) {

			int itemIndex = -1;
			long seq = List_ItemSeq[i];
			// A sequence of zero or below marks an empty position, and its card stays hidden.
			if (seq<=0) continue;
			var balls = CommonDataCenter.m_Inventory.GetBall(seq);
			if(null == balls) {
				var clubes = CommonDataCenter.m_Inventory.GetBaseClub(seq);
				// A sequence that is neither a ball nor a club ends the whole loop, so the cards
				// after it stay hidden.
				if(null == clubes) return;
				itemIndex = clubes.info.item_index;
			}
			else {
				itemIndex = balls.info.item_index;
			}

			var slot = Array_ItemCard[i];
			slot.gameObject.SetActive(true);
			slot.SetItemInfo( itemIndex, seq, 1, m_clubBagSeq );
		}
	}
	
	void UpdateList() {
		if (null == Wrap_Parent) return;
		Wrap_Parent.Reset(false);
	}

	void OnCompleteEquip(bool isSuccess) {
		if (!isSuccess) {
			return;
		} else {
			UpdateList();
		}
	}

	public virtual void OnButton_ItemCard(UIButton button) {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		for (int i=0; i<Array_ItemCardButton.Length; ++i) {
			
			UIButton itemButton = Array_ItemCardButton[i];
			if (itemButton != button) continue;
			
			var card = Array_ItemCard[i];
			long seq = card.GetItemSeq();
			int itemIndex = card.GetItemIndex();
			// The item type comes from the card's item index; any type other than BASE_CLUB is
			// sent to the ball popup.
			Shared.eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex(itemIndex);
			if (Shared.eGlobal_ItemType.BASE_CLUB == itemType) {
				var panel = PanelManager.GetPanel("Popup_BaseClubInfo");
				if (null != panel) {
					var popup = panel.GetComponent<Popup_BaseClubInfo>();
					
					popup.SetOnCompleteEquipAction( OnCompleteEquip );
					popup.ShowBaseClubInfo(seq, m_clubBagSeq);
				}
			}else {
				var panel = PanelManager.GetPanel("Popup_BallInfo");
				if (null != panel) {
					var popup = panel.GetComponent<Popup_BallInfo>();
					popup.SetOnCompleteEquipAction( OnCompleteEquip );
					popup.ShowBallInfo(seq, m_clubBagSeq);
				}
			}
			
		}
	}
}
