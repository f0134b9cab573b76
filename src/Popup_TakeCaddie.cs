/*
 * Popup for a received caddie item: SetData writes the name and a fixed description, then picks
 * the luxury or normal sprite.
 */
using LitJson;
using Shared;
using UnityEngine;

public class Popup_TakeCaddie : PopupAnimation
{
	public UISprite sprite_CaddieIetem;
	public UILabel label_Name;
	public UILabel label_Desc;

	public void SetData(string name, bool is_luxury)
	{
		this.label_Name.text = name;
		this.label_Desc.text = "지급된 캐디 소환권은 상점의 캐디관리에서 사용 하실 수 있습니다.";
		if (is_luxury)
		{
			this.sprite_CaddieIetem.spriteName = "high_caddie";
		}
		else
		{
			this.sprite_CaddieIetem.spriteName = "normal_caddie";
		}
	}
}
