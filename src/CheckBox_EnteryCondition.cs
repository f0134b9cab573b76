using UnityEngine;

/// <summary>
/// One entry condition line of Panel_ThemePopup: the check mark and the condition text.
/// </summary>
public class CheckBox_EnteryCondition : MonoBehaviour
{
	public UISprite Sprite_Check;
	public UILabel Text_Condition;

	eStateCheckBox_EnteryCondition m_state = eStateCheckBox_EnteryCondition.UNCHECK;

	public void SetState(eStateCheckBox_EnteryCondition state, string condition)
	{
		m_state = state;

		if (Sprite_Check != null)
			Sprite_Check.enabled = (state == eStateCheckBox_EnteryCondition.CHECK);
		if (Text_Condition != null)
			Text_Condition.text = condition;
	}

	public eStateCheckBox_EnteryCondition GetState()
	{
		return m_state;
	}
}
