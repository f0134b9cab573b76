/*
 * Shows this object only when asked to enable in stage mode, past the first shot, while
 * StageModeProcessor allows one more and it has not been bought; otherwise hides it.
 */
using UnityEngine;

using Shared;

public class BuyOneMoreButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetActive( bool enable)
	{
		if (enable == true && CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame && 
		   GameManager.shot_number != 1 && 
		   StageModeProcessor.instance.isCanOneMore == true && StageModeProcessor.instance.isBuyOneMore == false)
			this.gameObject.SetActive (true);
		else
			this.gameObject.SetActive (false);
		
	}
}
