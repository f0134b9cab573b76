/*
 * Base for equip popups. It holds an equipped flag, item and club bag sequence numbers, and an
 * optional completion callback that takes a success flag; Init resets the flag to false and both
 * numbers to -1.
 */
using UnityEngine;
using Shared;
using System;

public class EquipPopupBehavior : MonoBehaviour
{
    protected bool isEquippedItem = false;
    protected Action<bool> Action_OnCompleteEquip;

    protected long m_itemSeq = -1;
    protected long m_clubBagSeq = -1;
    
    void Start()
    {
    }

    protected virtual void Init()
    {
        isEquippedItem = false;
        m_itemSeq = -1;
        m_clubBagSeq = -1;
    }

    /// <summary>
    /// 확인버튼을 눌러 정상적으로 장착이 끝났을 경우 호출되는 콜백을 정의한다.
    /// </summary>
    /// <param name="action"></param>
    public virtual void SetOnCompleteEquipAction(Action<bool> action)
    {
        Action_OnCompleteEquip = action;
    }

    void ExecuteOnCompleteAction( bool isSuccess )
    {
        // The callback is optional, so it runs only when one has been set.
        if (Action_OnCompleteEquip != null)
        {
            Action_OnCompleteEquip(isSuccess);
        }
    }
}
