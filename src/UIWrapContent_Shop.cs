/*
 * Shows one shop cell per item index in a wrapped scroll list. UpdateIndexesList must run before
 * any cell initializes, because the list starts null. It sets the index range, resets the layout
 * and turns scrolling off when all items fit.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent_Shop : UIWrapContent
{
    protected List<int> itemIndexesList;

    // Use this for initialization
    void Awake()
    {
        onInitializeItem = SetListItem;
    }

    public virtual void UpdateIndexesList(List<int> indexesList, bool isReset = true)
    {
        itemIndexesList = indexesList;

        UIScrollView tScrollView = gameObject.GetComponentInParent<UIScrollView>();
        tScrollView.enabled = true;

        // Vertical lists use negative realIndex down to -(Count-1). The absolute value taken in
        // SetListItem maps either direction to list positions 0 to Count-1.
        if (tScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            minIndex = 0;
            maxIndex = itemIndexesList.Count - 1;
        }
        else
        {
            minIndex = -(itemIndexesList.Count - 1);
            maxIndex = 0;
        }

        Reset(isReset);

        UIPanel scrollViewPanel = gameObject.GetComponentInParent<UIPanel>();
        int fitItemCount = 1;
        if (tScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            fitItemCount = Mathf.FloorToInt(scrollViewPanel.finalClipRegion.z / itemSize);
        }
        else
        {
            fitItemCount = Mathf.FloorToInt(scrollViewPanel.finalClipRegion.w / itemSize);
        }

        // With a clip height of 300 and itemSize 100, three or fewer items disable scrolling.
        if (itemIndexesList.Count <= fitItemCount)
        {
            tScrollView.enabled = false;
        }
    }

    void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int actualIndex = Mathf.Abs(realIndex);
        if (actualIndex < 0 || actualIndex >= itemIndexesList.Count)
        {
            go.SetActive(false);
            return;
        }
        else
        {
            go.SetActive(true);
        }

        UIWrapContentCell_Shop unitCell = go.GetComponent<UIWrapContentCell_Shop>();
        if (unitCell == null)
        { return; }

        // Cells without a UIWrapContentCell_Shop stay active but are left unfilled.
        unitCell.SetCellInfoFromIndex(itemIndexesList[actualIndex]);
    }
}
