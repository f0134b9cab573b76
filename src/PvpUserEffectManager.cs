/*
 * Marks where other players' shots for the current shot count landed, in PVP or versus play only.
 * Show clears every effect, maps each opponent's slot to its shot's end position, then activates
 * effects for players whose order is below the local player's.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class PvpUserEffectManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by slot number; ActiveEffect checks the array length before each use.
    /// </summary>
    public PvpUserEffect[] Obj_UserEffect = new PvpUserEffect[4];
    private Dictionary<int, Vector3> currentUserShot = new Dictionary<int, Vector3>();

    public PvpUserEffectManager() { }

    public void Show()
    {
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            return;

        // Clears effects left from an earlier call before the map is rebuilt.
        Hide();

        MakeCurrentShotDictionary();
        ActiveEffect();
    }

    public void Hide()
    {
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            return;

        for (int i = 0; i < Obj_UserEffect.Length; i++)
        {
            Obj_UserEffect[i].Deactivate();
        }
    }

    private void MakeCurrentShotDictionary()
    {
        currentUserShot.Clear();

        int shotCnt = CommonDataCenter.m_PVPModeData.m_ShotCount;
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item.userCode == PacketManager.Instance.userCode.Get())
                continue;

            for (int j = 0; j < item.shotResultNotifyQueue.Count; j++)
            {
                SC_UserShotResultNotify shotResult = item.shotResultNotifyQueue[j];
                // Only the first queued result matching the current shot count is taken per
                // player; Dictionary.Add throws if two items share a slotNum.
                if (shotCnt == shotResult.shotcnt && item.userCode != PacketManager.Instance.userCode.Get())
                {
                    currentUserShot.Add(item.slotNum, shotResult.epos.Cast());
                    break;
                }
            }
        }
    }

    private void ActiveEffect()
    {
        int myOrder = GetMyCurrentOrder();

        for (int i = 0; i < 4; i++)
        {
            Vector3 targetPos;
            if (currentUserShot.TryGetValue(i, out targetPos))
            {
                InGameUserMeta userData = GameManager.GetUserData(i, false);
                // For example, with myOrder 2, only slots whose player has order 0 or 1 get an
                // effect.
                if (myOrder > userData.currentOrder && i < Obj_UserEffect.Length)
                {
                    Obj_UserEffect[i].Activate(targetPos);
                }
            }
        }
    }

    private int GetMyCurrentOrder()
    {
        for (int i = 0; i < 4; i++)
        {
            InGameUserMeta userData = GameManager.GetUserData(i, false);
            if (userData != null && userData.isMe)
            {
                return userData.currentOrder;
            }
        }

        // With no local player found this gives 0, so no effect shows unless some order is
        // negative.
        return 0;
    }
}
