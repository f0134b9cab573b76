using Shared;
using UnityEngine;

/// <summary>
/// One step button of Panel_SelectStep. Shows the step number and its lock/complete state, and
/// when selected shows that step's info in the parent panel.
/// </summary>
public class Btn_Step : Btn_Base
{
	public UISprite Sprite_Lock;
	public GameObject Obj_Selected;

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

		if (Sprite_Lock != null)
			Sprite_Lock.enabled = (state == eBtnStepState.LOCK);
	}
}
