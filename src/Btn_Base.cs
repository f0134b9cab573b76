using UnityEngine;

/// <summary>
/// Base of the buttons kept in a RadioButton group: the group calls SelectButton on the chosen
/// button and DeselectButton on the others, and each button shows its own state.
/// </summary>
public class Btn_Base : MonoBehaviour
{
	public virtual void SelectButton()
	{
	}

	public virtual void DeselectButton()
	{
	}
}
