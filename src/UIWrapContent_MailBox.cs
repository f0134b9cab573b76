/*
 * Binds mail entries to an NGUI UIWrapContent. UpdateInfosList sets the range -(Count-1)..0 and
 * resets the layout. SetListItem uses Abs(realIndex) as the position, hides cells past the end and
 * passes each MailBoxItem its MailInfo, its list position and the panel given to SetParent.
 */
using System.Collections.Generic;
using Shared;


public class UIWrapContent_MailBox : UIWrapContent 
{
    private Panel_MailBox parent;
    private List<MailInfo> infosList = new List<MailInfo>();

    void Awake() 
    {
        //
        // UIWrapContent
        //
        onInitializeItem = SetListItem;
    }

    /// <summary>
    /// Call before the list is filled; until then items receive a null parent.
    /// </summary>
    public void SetParent(Panel_MailBox mailbox)
    {
        parent = mailbox;
    }

    public virtual void UpdateInfosList(List<MailInfo> newList)
    {
        infosList = newList;

        //
        // UIWrapContent
        //
        minIndex = -(infosList.Count - 1);
        maxIndex = 0;
        Reset(true);
    }

    /// <summary>
    /// Set the data to the cell.
    /// </summary>
    void SetListItem(UnityEngine.GameObject go, int wrapIndex, int realIndex)
    {
        //
        // UIWrapContent
        //
        int index = UnityEngine.Mathf.Abs(realIndex);
        if (index < 0 || index >= infosList.Count) 
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);

        MailBoxItem mail = go.GetComponent<MailBoxItem>();
        if (mail == null) { return; }

        mail.set_item(infosList[index], index, parent);
    }
}
