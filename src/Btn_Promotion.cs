/*
 * A promotion step button that swaps its plain face for a go face when selected, and back again
 * when deselected, keeping the inherited isSelect flag in step. SetButtonState binds the parent
 * panel and step info and resets both faces; only the lock sprite tells LOCK apart from OPEN.
 */
using Shared;
using UnityEngine;

public class Btn_Promotion : Btn_Step
{
	public GameObject Button;
	public GameObject Button_Go;
	
	#region ButtonEvent
	
	public override void SelectButton()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		isSelect = true;
		
		Button.SetActive(false);
		Button_Go.SetActive(true);
	}
	
	public override void DeselectButton()
	{
		isSelect = false;
		
		Button.SetActive(true);
		Button_Go.SetActive(false);
	}
	
	#endregion
	
	public void SetButtonState(eBtnPromotionState state, Panel_SelectStep parent, StageStepInfo stepInfo)
	{
		m_parent = parent;
		m_stepInfo = stepInfo;
		
		// States other than LOCK and OPEN still bind the parent and step info but leave the faces
		// and lock sprite as they were.
		switch(state)
		{
			case eBtnPromotionState.LOCK:
				Button_Go.SetActive(false);
				Button.SetActive(true);
				Sprite_Lock.enabled = true;
				break;
			case eBtnPromotionState.OPEN:
				Button_Go.SetActive(false);
				Button.SetActive(true);
				Sprite_Lock.enabled = false;
				break;
		}
	}
}
