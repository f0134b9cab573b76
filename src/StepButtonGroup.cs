/*
 * Groups step buttons as a radio set. Selecting by button or by index first deselects every
 * Btn_Step in buttons, then selects the chosen one. Buttons lacking Btn_Step are skipped.
 */
using UnityEngine;

public class StepButtonGroup : RadioButton {

	// Use this for initialization
	void Awake () {
		InitButtons ();
	}
	
	public override void SelectButton(UIButton select_button)
	{
		DeactiveAllButton ();
		Btn_Step select_btn = select_button.GetComponent<Btn_Step>();
		if(select_btn != null)
		{
			select_btn.SelectButton();
		}
	}

	public override void SetButton(int index)
	{
		DeactiveAllButton ();
		// index must lie within buttons.
		Btn_Step select_btn = buttons[index].GetComponent<Btn_Step>();
		if ( select_btn != null )
		{
			select_btn.SelectButton();
		}
	}

	public override void DeactiveAllButton ()
	{
		for ( int i = 0; i < buttons.Length; i++ )
		{
			Btn_Step btn = buttons[i].GetComponent<Btn_Step>();
			if(btn != null)
			{
				btn.DeselectButton();
			}
		}
	}


}
