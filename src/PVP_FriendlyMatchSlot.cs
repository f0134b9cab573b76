/*
 * Drives one invite slot button. A click asks PVP_FriendlyMatch to invite a friend into
 * inviteSlot, and InviteStart begins a ten-second countdown on the label. Update reports a
 * timed-out invite through InviteEnd(slot, false), while InviteEnd and OnDisable restore the idle
 * label and counters.
 */
using UnityEngine;
using Shared;

public class PVP_FriendlyMatchSlot : MonoBehaviour
{
	public UILabel label_SlotState;
	public UIButton button_Slot;
	
	private UIButtonScale buttonScale;
	
	private bool isInviteStart = false;
	private float fDelta = 0;
	private int inviteCount = 10;
	private int inviteSlot = -1;
	
	void Awake()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
		// Stays disabled until SetData enables it.
		button_Slot.enabled = false;
		buttonScale = button_Slot.gameObject.GetComponent<UIButtonScale>();
	}
	
	void OnDisable()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));

		isInviteStart = false;
		fDelta = 0;
		inviteCount = 10;
		inviteSlot = -1;
	}

	void Update() 
	{
		if(isInviteStart == false)
			return;
		
		fDelta += Time.deltaTime;
		
		// fDelta is reset to zero rather than reduced by one, so the time past each second is
		// dropped. Starting from 10, the failure report comes after ten such ticks.
		if(fDelta >= 1f)
		{
			fDelta = 0;
			inviteCount--;
			
			label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), inviteCount);
			
			if(inviteCount <= 0)
			{
				isInviteStart = false;
				
				if(PVP_FriendlyMatch.instance != null)
					PVP_FriendlyMatch.instance.InviteEnd(inviteSlot, false);
			}
		}
	}
	
	public void InviteStart(int slot)
	{
		inviteSlot = slot;
		isInviteStart = true;
		fDelta = 0;
		inviteCount = 10;
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), 10);
	}
	
	public void InviteEnd()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
		isInviteStart = false;
		fDelta = 0;
		inviteCount = 10;
	}
	
	public void SetData(int slot, bool buttonEnable)
	{
		// The slot is recorded here as well, so a click sends the latest slot number even if
		// InviteStart never ran.
		inviteSlot = slot;
		
		if(buttonEnable == true)
		{
			button_Slot.enabled = true;
			button_Slot.SetState(UIButtonColor.State.Normal, true);
			
			// The scale tween is optional. When present it is toggled along with the button, so a
			// disabled slot does not animate.
			if(buttonScale != null)
			{
				buttonScale.enabled = true;
			}
		}
		else
		{
			button_Slot.enabled = false;
			button_Slot.SetState(UIButtonColor.State.Disabled, true);
			
			if(buttonScale != null)
			{
				buttonScale.enabled = false;	
			}
		}
	}
	
	public void OnClick_Invite()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if(PVP_FriendlyMatch.instance != null)
			PVP_FriendlyMatch.instance.InviteFriend(inviteSlot);
	}
}
