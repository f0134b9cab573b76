/*
 * Scrolling list of base clubs built on NGUI's UIWrapContent, which recycles a few child objects
 * and calls SetListItem with each one's real index. UpdateSeqsList copies the clubs and stores the
 * skin index and close callback that every slot receives. It then sets the index range for the
 * scroll direction and resets the content. Finally, it turns scrolling off when all clubs fit
 * inside the panel's clip region.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent_ClubList : UIWrapContent
{
    // Local variable.

	int skinIndex;
	
	System.Action Action_OnCloseUpgradePopup;	//! 실행시 CloseUpgradePopup()를 실행시킨다.
	
	List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> List_BaseClub = new List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();
	
	
	
	//  Mono.
	void Start() 
	{	
		// Assigned before base.Start so the first layout already fills items through SetListItem.
		onInitializeItem = SetListItem;
		base.Start();
	}
	
    public void UpdateSeqsList(List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> clubList, 
		int clubSkinIndex = 1000, System.Action CloseUpgradePopup = null) {
        skinIndex = clubSkinIndex;
        Action_OnCloseUpgradePopup = CloseUpgradePopup;

		List_BaseClub.Clear();
        List_BaseClub.AddRange(clubList);

        GameObject parentObject = transform.parent.gameObject;
        UIScrollView scrollView = parentObject.GetComponent<UIScrollView>();
        scrollView.enabled = true;

        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            minIndex = 0;
            maxIndex = (List_BaseClub.Count - 1);
        }
        else
        {
            // Vertical lists use negative real indices: 4 clubs give a range of -3 to 0, and
            // SetListItem takes the absolute value.
            minIndex = -(List_BaseClub.Count - 1);
            maxIndex = 0;
        }

        Reset(true);

        UIPanel panel = parentObject.GetComponent<UIPanel>();
        int maxShownItemCount = 1;
        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // For example, a clip width of 600 and an itemSize of 200 fit 3 items, so 3 or fewer
            // clubs disable scrolling.
            maxShownItemCount = Mathf.FloorToInt(panel.finalClipRegion.z / itemSize);
        }
        else
        {
            maxShownItemCount = Mathf.FloorToInt(panel.finalClipRegion.w / itemSize);
        }
        if (List_BaseClub.Count <= maxShownItemCount)
        {
            scrollView.enabled = false;
        }
    }
	


	// Event method.

	protected virtual void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
		int index = Mathf.Abs(realIndex);
		
		// Real indices past the end of the list hide the recycled object instead of filling it.
		if (index < 0 || index >= List_BaseClub.Count || List_BaseClub.Count==0){
			go.SetActive(false);
			return;
		}
		// will show Item soon
		go.SetActive(true);
		
		// get Item Slot
		var script = go.GetComponent<Slot_ClubList>();
		
		if(null == script) return;
		
		// set Item Data
		var clubItem = List_BaseClub[index];
		
		// Every slot gets the same skin index and close callback that the last UpdateSeqsList call
		// stored.
		script.SetInfo(clubItem,skinIndex, Action_OnCloseUpgradePopup);
	
	}


}
