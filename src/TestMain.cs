/*
 * Shows a button that starts the encrypted course load on the shared ResourceLoader.
 */
using UnityEngine;

public class TestMain : MonoBehaviour {
	public string MapName ;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	
	void OnGUI () 
	{
		if (GUILayout.Button ("Load_Encrypt", GUILayout.Width(100), GUILayout.Height (100)))
		{
			ResourceLoader.GetInstance().OnLoad_Encrypt();
		}
	}
}
