/*
 * Shop cell for a club bag whose fill and click steps only run the base shop cell behaviour.
 */
using UnityEngine;

public class ContentCell_ClubBag : UIWrapContentCell_Shop
{
    public UILabel Label_Size;

    public GameObject GameObject_AlreadyPurchased;

    public GameObject parent;

    public override void SetCellInfoFromIndex(int index)
    {
        base.SetCellInfoFromIndex(index);
    }

    public override void OnClick_Cell()
    {
	    base.OnClick_Cell();
    }
}
