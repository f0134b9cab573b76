/*
 * A mission slot button for a stage step. It shows a reward icon with its count, a localized
 * star-number label, and a clear mark with an optional clear effect. Selecting the button lights
 * its highlight and passes its stored mission to the parent step, so SetMission must run before
 * selection for the parent to be told anything.
 */
using Shared;
using UnityEngine;

public class Btn_Mission : Btn_Base
{
	public SelectStep_Mission m_parent;
	
	public GameObject Obj_Selected;
	public GameObject Obj_Button;
	public UILabel Text_StarNum;
		
		public UISprite Sprite_RewardIcon;
		public UILabel Text_RewardNum;
		
		public UISprite Sprite_Clear;
		public GameObject Clear_EF;

	StageMissionInfo m_mission_info;
	
	#region ButtonEvent

	public override void SelectButton()
	{
		Obj_Selected.SetActive(true);
		
		// If SetMission was never called, or no parent is wired, selecting only lights the
		// highlight and the parent learns nothing.
		if(m_parent != null && m_mission_info != null)
		{
			m_parent.SetSelectedMission(m_mission_info);
		}
	}
	public void OnBtn_Mission()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
	}
	public override void DeselectButton()
	{
		Obj_Selected.SetActive(false);
	}
	
	#endregion
	
	#region Set	

	public void SetEmpty()
	{
		Obj_Button.SetActive(false);
	}
	
	public void SetButtonNum(int num)
	{
	    Text_StarNum.text = string.Format("{0} {1}", Localization.Get("STAGE_STEP_SELECTED_MISSION_WORD_BREAK"), num);
	}

	public void SetMission(StageMissionInfo mission_info)
	{
		m_mission_info = mission_info;
		Obj_Button.SetActive(true);
        SetReward(mission_info.itemIndex, mission_info.itemQty); 
	}
	
	public void SetClear(bool isClear, bool isEffect)
    {
		// The effect is switched off first so that it shows only when both isClear and isEffect
		// are true; a later call with isEffect false hides an effect that is already running.
		Clear_EF.SetActive(false);
        if (isClear)
        {
            if (isEffect)
            {
                Clear_EF.SetActive(true);
            }
            Sprite_Clear.enabled = true;
        }
        else
        {
            Sprite_Clear.enabled = false;
        }
    }
    
    private void SetReward(int rewardIndex, int rewardNum)
    {
        Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(rewardIndex);
	    // The sprite is first sized to its native pixel size, then its scale is set to 40 percent
	    // of that on X and Y.
	    Sprite_RewardIcon.MakePixelPerfect();
	    Sprite_RewardIcon.transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
		Text_RewardNum.text = string.Format("X {0}", rewardNum);
    }

	#endregion
}
