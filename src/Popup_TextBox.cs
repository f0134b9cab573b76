/*
 * Single-button message popup. Initialize fills the title and body, stores the panel name and
 * confirm callback, and switches between two skins using sprite names, the button sprite and the
 * body text color. OK plays a sound, runs the callback if one was given, and removes the panel by
 * the stored name.
 */
using UnityEngine;

using System;
using Shared;

public class Popup_TextBox : MonoBehaviour 
{
	public UILabel				Label_Title;
	public UILabel				Label_Description;

	public	UISprite			Sprite_Head;
	public	UISprite			Sprite_Background;
	public	UISprite			Sprite_DescBackground;

	public 	UIButton			Button_OK;

	private string              String_PanelName;

	private Action 				Action_ConfirmCallback;

	private void Start()
	{
		
	}
	
	public void Initialize(string panelName, string title, string content, Action confirmFunc, bool isYellowPopup)
	{		
		Label_Title.text = title;
		Label_Description.text = content;
		String_PanelName = panelName;			
		Action_ConfirmCallback = confirmFunc;

		if(isYellowPopup)
		{		
			Sprite_Head.spriteName = "popup_head_01";
			Sprite_Background.spriteName = "popup_box_01";				
			Sprite_DescBackground.spriteName = "box_08";				
			Button_OK.normalSprite = "bt_01";
			// The Color channels are 0–255 values divided by 255, because Unity's Color expects
			// floats from 0 to 1.
			Label_Description.color = new Color(144.0f /255.0f, 70.0f /255.0f, 17.0f /255.0f);
		}
		else
		{
			Sprite_Head.spriteName = "popup_head_04";
			Sprite_Background.spriteName = "popup_box_04";	
			Sprite_DescBackground.spriteName = "box_27";				
			Button_OK.normalSprite = "bt_02";	
			Label_Description.color = Color.white;
		}
	}

	public void OnClick_OK( )
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if(Action_ConfirmCallback != null)
			Action_ConfirmCallback();

		PanelManager.RemovePanel(String_PanelName);
	}
}
