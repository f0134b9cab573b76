/*
 * Shows the equipped ball's image on the shot button by looking up its item record, keeping the
 * old sprite when no record is found.
 */
using UnityEngine;

public class InGameUI_ShotBtn : MonoBehaviour
{
    public UISprite Shot_Ball;

    #region Public_Functions

    public void Set_Sprite()
    {
        var selling_info = CommonDataCenter.m_Inventory.GetBall();
        var item_info = Shared.Global_BallItemTable.GetItemInfo(selling_info.info.item_index);
        if(item_info != null)
            Shot_Ball.spriteName = item_info.item_img;
    }
    #endregion
}
