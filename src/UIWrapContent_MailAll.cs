/*
 * Feeds mail entries to an NGUI wrap list. Each recycled row is mapped to a list entry, which is
 * handed to the row's MailReceiveAllItem.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_MailAll : UIWrapContent
{
    Panel_MailBox parent;
    List<MailItemInfo> infosList = new List<MailItemInfo>(); 

	// Use this for initialization
	void Awake ()
    {
        // Hooks SetListItem so the base class calls it whenever a row needs filling.
        onInitializeItem = SetListItem;
	}
    public void SetParent (Panel_MailBox mailbox)
    {
        parent = mailbox;
    }
    public virtual void UpdateInfosList(List<MailItemInfo> newList)
    {
        infosList = newList;
        // Indices run from 0 down to -(Count-1). With 3 mails, minIndex is -2, and rows at
        // realIndex 0, -1 and -2 map to entries 0, 1 and 2.
        minIndex = -(infosList.Count - 1);
        maxIndex = 0;
        Reset(true);
    }
    private void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Abs undoes the negative indexing, and rows past the last entry are hidden.
        int index = Mathf.Abs(realIndex);
        if (index < 0 || index >= infosList.Count)
        {
            go.SetActive(false);
            return;
        }
        else
            go.SetActive(true);

        MailReceiveAllItem update_unit = go.GetComponent<MailReceiveAllItem>();

        if (update_unit == null)
            return;

        update_unit.set_item(infosList[index]);
    }

}
