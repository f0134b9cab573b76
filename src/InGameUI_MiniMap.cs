/*
 * Slides the minimap container in and out. Awake publishes this object in the static instance
 * field and sets its position, and OnDestroy clears the field. Set_MinimapImg has the attached
 * MiniMap initialize its image, compute coordinates and then draw, in that order.
 */
using UnityEngine;

public class InGameUI_MiniMap : Animation_InGamePopup
{
	#region public variables
	public static	InGameUI_MiniMap instance = null ;
	public	MiniMap	miniMap ;
	public	GameObject	Btn_Open ;
	#endregion public variables

	#region public function
	public void OnBtn_Open()
	{
		if (is_going_out) 
		{
			SoundManager.PlayEffectSound( eEffectSound.HIDE_EXTEND_MENU, 0 );
		} 
		else 
		{
			SoundManager.PlayEffectSound( eEffectSound.SHOW_EXTEND_MENU, 0 );
		}
		OnBtn_Move(null);
	}
	#endregion public function


	#region MonoBehaviour variables
	void Awake()
	{	
		instance = this ;
		Set_Position(true);
	}
	#endregion MonoBehaviour variables

	#region private variables
	#endregion private variables

	void OnDestroy()
	{
		instance = null;
	}
	#region public function
	public void Set_MinimapImg()
	{
		miniMap.InitMinimapImg();
		miniMap.SetCoordinate();
		miniMap.SetMinimapImg ();
	}
	public void Set_Btn_Open_Active( bool is_active )
	{
		Btn_Open.SetActive( is_active ) ;
	}
	#endregion public function
}
