using Shared;
using UnityEngine;

/// <summary>
/// One step button of Panel_SelectStep. Shows the step number and its lock/complete state, and
/// when selected shows that step's info in the parent panel.
/// </summary>
public class Btn_Step : Btn_Base
{
	public UILabel Text_StepNum;
	public UISprite Sprite_Lock;
	public UISprite Sprite_Complete;
	public GameObject Obj_Selected;
	public GameObject Complete_EF;
	public GameObject LockOpen_EF;
	public GameObject Current_EF;

	protected Panel_SelectStep m_parent;
	protected StageStepInfo m_stepInfo;
	protected eBtnStepState m_state = eBtnStepState.LOCK;
	protected bool isSelect;

	#region ButtonEvent

	public override void SelectButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		isSelect = true;
		if (Obj_Selected != null)
			Obj_Selected.SetActive(true);

		if (m_parent != null && m_stepInfo != null)
			m_parent.SetStepInfo(m_stepInfo, m_state == eBtnStepState.LOCK);
	}

	public override void DeselectButton()
	{
		isSelect = false;
		if (Obj_Selected != null)
			Obj_Selected.SetActive(false);
	}

	#endregion

	// isCurrent: 지금 진행할 스텝
	public void SetStepButton(Panel_SelectStep parent, StageStepInfo stepInfo, eBtnStepState state, eBtnStepState_EF effect, bool isCurrent)
	{
		m_parent = parent;
		m_stepInfo = stepInfo;
		m_state = state;

		if (Text_StepNum != null && stepInfo != null)
			Text_StepNum.text = GlobalStageModeData.get_gameidx_number(stepInfo.index, GlobalStageModeData.StageGameDigit.STEP).ToString();
		if (Sprite_Lock != null)
			Sprite_Lock.enabled = (state == eBtnStepState.LOCK);
		if (Sprite_Complete != null)
			Sprite_Complete.enabled = (state == eBtnStepState.COMPLETE);

		if (Complete_EF != null)
			Complete_EF.SetActive(effect == eBtnStepState_EF.COMPLETE);
		if (LockOpen_EF != null)
			LockOpen_EF.SetActive(effect == eBtnStepState_EF.LOCKOPEN);
		if (Current_EF != null)
			Current_EF.SetActive(isCurrent);
	}
}
