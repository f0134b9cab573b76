/*
 * Shows one row of a grade list; SetData copies two sprite names and two texts directly onto the
 * row's widgets without any lookup or check.
 */
using UnityEngine;

public class PVP_GradeListItem : MonoBehaviour
{
	public UISprite sprite_Grade;
	public UISprite sprite_GradeLevel;
	
	public UILabel text_GradeName;
	public UILabel text_Desc;
	
	void Start()
	{
	}
	
	public void SetData(string spriteName, string levelName, string gradeName, string desc)
	{
		sprite_Grade.spriteName = spriteName;
		sprite_GradeLevel.spriteName = levelName;
		
		text_GradeName.text = gradeName;
		text_Desc.text = desc;
	}
}
