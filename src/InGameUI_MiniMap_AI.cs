/*
 * Minimap popup panel: Awake registers the shared instance and places the panel, and OnBtn_Open
 * plays the hide or show sound for the current state before toggling through OnBtn_Move.
 * Set_MinimapImg runs the minimap's image and coordinate setup in order.
 */
using UnityEngine;

public class InGameUI_MiniMap_AI : Animation_InGamePopup
{
	public static InGameUI_MiniMap_AI instance;
	public MiniMap_AI miniMap;
	public GameObject Btn_Open;

	// Use this for initialization
	void Awake()
	{
		instance = this;
		Set_Position(true);
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void OnBtn_Open()
	{
		if(is_going_out)
		{
			SoundManager.PlayEffectSound(eEffectSound.HIDE_EXTEND_MENU);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.SHOW_EXTEND_MENU);
		}
		OnBtn_Move(null);
	}

	public void Set_MinimapImg()
	{
		miniMap.InitMinimapImg();
		miniMap.SetCoordinate();
		miniMap.SetMinimapImg();
	}

	public void Set_Btn_Open_Active(bool is_active)
	{
		Btn_Open.SetActive(is_active);
	}
}
