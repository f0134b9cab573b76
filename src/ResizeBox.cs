/*
 * Makes a sprite box follow the height of a text label every frame, and moves the listed objects
 * by the amount the box has changed. Awake records the box's starting height and each object's
 * starting local position. LateUpdate sets the new height from the label and then places every
 * object at its start position, shifted by the starting height minus the current height.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepositionObject
{
	public GameObject Obj;
	public Vector3 Position_Origion;
}

/// <summary>
/// 텍스트가 들어갈 박스를 자동으로 크기 조정하는 컴포넌트
/// </summary>
public class ResizeBox : MonoBehaviour {

	public UISprite			Sprite_Box;
	public UILabel			Text_Desc;
	public int				Boder_Height;
	public int				MinHeight;
	
	private int 			Origin_Height;
	
	public GameObject[]		Obj_Repositions;
	private   List<RepositionObject>	List_Reposition = new List<RepositionObject>();
	
	void Awake()
	{
		// This must be captured before any LateUpdate changes the height, because every later
		// offset is measured from it.
		Origin_Height = Sprite_Box.height;
		
		SetRepositionObject();
	}
	
	private void	SetRepositionObject()
	{
		List_Reposition.Clear();
		for(int i = 0 ; i< Obj_Repositions.Length ; i++)
		{
			RepositionObject obj	= new RepositionObject();
			obj.Obj					= Obj_Repositions[i];
			obj.Position_Origion	= Obj_Repositions[i].transform.localPosition;
			List_Reposition.Add( obj); 
		}
	}
	
	private void Disable()
	{
		ResetHeight();
		ResetPosition();
	}
	
	private void ResetHeight()
	{
		Sprite_Box.height	= Origin_Height;
	}
	
	private void ResetPosition()
	{
		for(int i = 0 ; i< List_Reposition.Count ; i++)
		{
			Vector3 pos_origin	= List_Reposition[i].Position_Origion;
			List_Reposition[i].Obj.transform.localPosition	= pos_origin;
		}
	}
	
	void LateUpdate()
	{
		ChangeHeight();
		ChangePosition();
	}
	
	private void ChangeHeight()
	{
		if(Boder_Height != 0)
		{
			// A label of height 40 with a border of 10 gives 60; with MinHeight 80 the box becomes
			// 80. A Boder_Height of 0 turns the resizing off.
			int fit_height	= Text_Desc.height + (Boder_Height*2);
			if(fit_height > MinHeight)
			{ 
				Sprite_Box.height	= fit_height;
			}
			else
			{
				Sprite_Box.height	= MinHeight;
			}
		}
	}
	
	private void ChangePosition()
	{
		for(int i = 0 ; i< List_Reposition.Count ; i++)
		{
			Vector3 pos_origin	= List_Reposition[i].Position_Origion;
			// If the box grows from 100 to 120, the offset is -20, so each object sits 20 units
			// lower than its start.
			pos_origin.y		= pos_origin.y + GetChangeHeight();
			List_Reposition[i].Obj.transform.localPosition	= pos_origin;
		}
	}
	
	private int	GetChangeHeight()
	{
		return Origin_Height - Sprite_Box.height;
	}
}
