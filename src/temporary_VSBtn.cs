/*
 * A button handler that switches on index, but every case does nothing.
 */
using UnityEngine;

public class temporary_VSBtn : MonoBehaviour {

	public int index;
	
	public void OnBtn_VS()
	{
		switch( index )
		{
		case 0:
		{
			break;
		}
		case 3:
		{
			break;
		}
		case 6:
		{
			break;
		}
		case 9:
		{
			break;
		}
		default:break;
		}
	}
}
