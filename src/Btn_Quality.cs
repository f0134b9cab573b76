/*
 * Toggles a quality option button between selected and deselected looks by swapping its sprite,
 * check mark and subtitle colour.
 */
using UnityEngine;

public class Btn_Quality : Btn_Base
{
	public UIButton			Button;
	public UISprite			Sprite_Check;
	public UILabel			Text_SubTitle;

	/// <summary>
	/// Subtitle colour applied while the button is selected.
	/// </summary>
	Color color_textActive		= new Color( 1.0f, 0.9490196f, 0.0f );
	Color color_textDeactive	= Color.white;
	
	public override void	SelectButton		()
	{
		Button.normalSprite = "bt_01";
		Sprite_Check.enabled = true;
		Text_SubTitle.color = color_textActive;
	}
	
	public override void	DeselectButton		()
	{
		Button.normalSprite = "bt_04";
		Sprite_Check.enabled = false;
		Text_SubTitle.color = color_textDeactive;
	}
}
