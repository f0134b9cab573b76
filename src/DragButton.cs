/*
 * Moves a UIPanel in fixed steps from button presses. Vertical moves track an index of the first
 * visible item and are bounded by item counts. Horizontal moves are bounded by the panel's current
 * x position. Reset returns to the origin and clears the index.
 */
using UnityEngine;

public class DragButton : MonoBehaviour {
	/// <summary>
	/// Step size for both vertical and horizontal moves.
	/// </summary>
	public int dragHeight = 72;
	
	public UIPanel panel;
	
	public int ItemCount_All = 5;
	public int ItemCount_Cur = 4;
	
	/// <summary>
	/// Down is allowed while curIndex plus ItemCount_Cur is below ItemCount_All. With 5 and 4
	/// items, the index can only move from 0 to 1.
	/// </summary>
	private int curIndex = 0;
	
	/// <summary>
	/// Moving up lowers the panel's y by one step and undoes one Down.
	/// </summary>
	public void OnBtn_Up () {
		if(curIndex > 0)
		{
			curIndex--;
			panel.transform.localPosition = new Vector3(panel.transform.localPosition.x,
																										panel.transform.localPosition.y - dragHeight,
																										panel.transform.localPosition.z);
		}
	}
	
	public void OnBtn_Down () {
		if(curIndex + ItemCount_Cur < ItemCount_All)
		{
			curIndex++;		
			panel.transform.localPosition = new Vector3(panel.transform.localPosition.x,
																										panel.transform.localPosition.y + dragHeight,
																										panel.transform.localPosition.z);
		}
	}
	
	public void OnBtn_Left () {
		// Left stops at 0, the reset position.
		if(panel.transform.localPosition.x + dragHeight <= 0)
		{
			panel.transform.localPosition = new Vector3(panel.transform.localPosition.x + dragHeight,
																										panel.transform.localPosition.y,
																										panel.transform.localPosition.z);
		}
	}
	
	public void OnBtn_Right () {
		// With step 72 and 5 and 4 items, the limit is -72, so right moves once from 0 to -72.
		if(-(dragHeight * (ItemCount_All - ItemCount_Cur))  < panel.transform.localPosition.x)
		{
			panel.transform.localPosition = new Vector3(panel.transform.localPosition.x - dragHeight,
																										panel.transform.localPosition.y,
																										panel.transform.localPosition.z);		
		}
	}
	
	/// <summary>
	/// Also returns x to 0, which is the left limit checked in OnBtn_Left.
	/// </summary>
	public void Reset () {
		curIndex = 0;		
		panel.transform.localPosition = new Vector3(0, 0, 0);	
	}
}
