/*
 * Keeps a checked flag for a button and mirrors it in the UI: checked uses sprite bt_01 with the
 * check mark shown, unchecked uses bt_04 with it hidden.
 */
using UnityEngine;

public class Button_ToggleCheck : MonoBehaviour 
{
	public UIButton Button;
	public UISprite Sprite_Check;

	bool isCheck = false;

	public void Toggle()
	{ 
		isCheck = !isCheck;
		SetButton(isCheck);

	} 

	public void SetButton( bool isCheck)
	{
		this.isCheck = isCheck;

		if (isCheck)
		{
			Button.normalSprite = "bt_01";
			Sprite_Check.enabled = true;
		}
		else
		{
			Button.normalSprite = "bt_04";
			Sprite_Check.enabled = false;
		} 
	}

	public bool IsCheck()
	{
		return isCheck;
	}
}
