/*
 * A start-step button that shows a lock face or a go face, plus a token cost that is discounted
 * while a ticket sale event is active. SetButton records the state and the base token count and
 * picks the shown price. Update then compares the event's end time with server time and restores
 * the full price once the event ends. StartGame_EF plays the start effect only in the open state.
 */
using UnityEngine;
using System;
using Shared;

public class Btn_StartStep : MonoBehaviour
{

	#region Variable


	public GameObject Btn_Lock;
	public GameObject Btn_Go;
	public GameObject Start_Step_EF;	
	
	public UILabel Text_PlayToken;
	private eStateBtnStartStep m_state = eStateBtnStartStep.OPEN;
    private EventInfoTicketSale saleEvent;
    private byte TokenNum;
    #endregion
	
	
	#region Function

    /// <summary>
    /// Runs every frame but acts only while a sale event is held; clearing saleEvent makes the
    /// revert to the full price happen once.
    /// </summary>
    void Update()
    {
        if (saleEvent != null)
        {
            if (saleEvent.m_EndTime < Time_Handler.ServerTime)
            {
                saleEvent = null;
				Text_PlayToken.text = string.Format ("X {0:n0}", TokenNum);
            }
        }
    }

	/// <summary>
	/// The start effect is hidden on every call, so a previously played effect does not carry over
	/// to the new state.
	/// </summary>
	public void SetButton(eStateBtnStartStep state, byte TokenNum)
	{
        m_state = state;
        this.TokenNum = TokenNum;
        Start_Step_EF.SetActive(false);

        switch (state)
		{
		    case eStateBtnStartStep.LOCK:
		        Btn_Lock.SetActive(true);
				Btn_Go.SetActive(false);
		        break;
		    case eStateBtnStartStep.OPEN:
		        Btn_Lock.SetActive(false);
				Btn_Go.SetActive(true); 
		        break;
		}
		
		SetTeePin(TokenNum);
	}
	
	private void SetTeePin(byte TokenNum)
	{
        saleEvent = null;

	    // The POINT_CHARGE_TICKET_20 event is checked first and POINT_CHARGE_TICKET_10 only when
	    // the first is absent, so at most one discount applies. The price is the base count times
	    // m_SalePercent over 100, truncated: 30 tokens at 80 gives 24.
	    saleEvent = CommonDataCenter.GetTicketEvent((int)eSpecialEventType.POINT_CHARGE_TICKET_20);
        if (saleEvent != null)
        {
            int salePrice = (int)((float)TokenNum * saleEvent.m_SalePercent / 100f);
            Text_PlayToken.text = string.Format("X {0:n0}", salePrice);
        }
        else
        {
            saleEvent = CommonDataCenter.GetTicketEvent((int)eSpecialEventType.POINT_CHARGE_TICKET_10);
            if (saleEvent != null)
            {
                int salePrice = (int)((float)TokenNum * saleEvent.m_SalePercent / 100f);
                Text_PlayToken.text = string.Format("X {0:n0}", salePrice);
            }
            else
            {
                // With no event held, the full count is shown; the n0 format adds group separators
                // and drops decimals.
                Text_PlayToken.text = string.Format ("X {0:n0}", TokenNum);
            }
        }
    }

    public void StartGame_EF()
    {
        // A missing effect object returns early, and any exception thrown here is swallowed, so
        // the caller carries on.
        try
        {
            if (Start_Step_EF == null)
            {
                return;
            }
            switch (m_state)
            {
                case eStateBtnStartStep.OPEN:
                    Start_Step_EF.SetActive(true);
                    break;
            }
        }
        catch (Exception)
        {
        }
    }
	#endregion
}
