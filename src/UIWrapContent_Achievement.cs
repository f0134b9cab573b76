/*
 * Binds a list of AchievementInfo to an NGUI UIWrapContent, which recycles a few cells while
 * scrolling. UpdateInfosList sets the index range from -(Count-1) to 0 and resets the layout.
 * SetListItem takes Abs(realIndex) as the list position, hides cells past the end and fills the
 * rest through UIWrapContentCell_Achievement.
 */
using System.Collections.Generic;
using Shared;


public class UIWrapContent_Achievement : UIWrapContent 
{
    private List<AchievementInfo> infosList = new List<AchievementInfo>();

    void Awake() 
    {
        //
        // UIWrapContent
        //
        onInitializeItem = SetListItem;
    }

    public virtual void UpdateInfosList(List<AchievementInfo> newList)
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

        UIWrapContentCell_Achievement hsl = go.GetComponent<UIWrapContentCell_Achievement>();
        if (hsl == null) { return; }

        hsl.SetCellInfoFromAchievementInfo(infosList[index]);
    }
}
