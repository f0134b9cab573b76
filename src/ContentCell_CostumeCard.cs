/*
 * Fills a cell that holds several card slot buttons with costume cards. SetCellInfoFromIndex puts
 * one card in slot 0 and hides the other slots. SetCellInfoFromIndexesList maps each list position
 * to the slot with the same number and hides the slots left over. Both paths go through the
 * private SetCellInfo, which adds a new card child from Prefab_CostumeCard for each non-empty
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentCell_CostumeCard : UIWrapContentCell_Shop
{
	// For Big Table Cell
    public UIButton[] cardCell;
    
    public GameObject Prefab_CostumeCard;

    /// <summary>
    /// An index of -1 in the list means the slot is shown without a card.
    /// </summary>
    private readonly int INDEX_EMPTY = -1;

    /// <summary>
    /// The slot is shown again if an earlier fill hid it. INDEX_EMPTY leaves the slot without a
    /// card; a new card child is added on every call, so repeated calls stack cards.
    /// </summary>
    private void SetCellInfo(int index, int cardCellIndex, Vector3 scale)
    {
        UIButton TableCell = cardCell[cardCellIndex];
        TableCell.gameObject.SetActive(true);
        if (index != INDEX_EMPTY)
        {
            if (Prefab_CostumeCard == null)
            {
                return;
            }

            GameObject costumeCardObj = NGUITools.AddChild(TableCell.gameObject, Prefab_CostumeCard);
            // The caller's scale is applied to each new card; the single-index path always passes
            // Vector3.one.
            costumeCardObj.transform.localScale = scale;
            CostumeCard_Big costumeCard = costumeCardObj.GetComponent<CostumeCard_Big>();
            costumeCard.Init(index, 0);
        }
    }
    
    #region UIWrapContentCell_Base implements  
    
    public override void SetCellInfoFromIndex(int index)
    {
        SetCellInfo( index, 0, Vector3.one);
        
        
        // Starts at 1 because slot 0 was just filled above.
        for ( int i = 1; i < cardCell.Length; ++i )
        {
            UIButton button = cardCell[i];
            if (button != null)
            {
                button.gameObject.SetActive(false);
            }
        }
    }
    
    #endregion

    public void SetCellInfoFromIndexesList(List<int> indexesList, Vector3 scale)
    {
        // For example, the list [12, -1] on four slots puts card 12 in slot 0, shows slot 1 empty,
        // and hides slots 2 and 3 in the loop below; a null slot in this loop is skipped.
        for (int i = 0; i < indexesList.Count; ++i)
        {
	        int index = indexesList[i];
            UIButton button = cardCell[i];
            if (button == null)
            {
                continue;
            }

            SetCellInfo(index, i, scale);
        }

        if (cardCell.Length > indexesList.Count)
        {
            for (int i = indexesList.Count; i < cardCell.Length; ++i)
            {
                UIButton button = cardCell[i];
                button.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This override has an empty body, so calls to it on this cell have no effect.
    /// </summary>
    protected override void SetContentCellInfo(string title, string description, string descriptionValue, int item_index, int price, Shared.eGlobal_ItemType priceType = Shared.eGlobal_ItemType.GOLD, bool isLevelLock = false, bool isLicenseLock = false, bool isAlreadyPurchased = false)
    {}
}
