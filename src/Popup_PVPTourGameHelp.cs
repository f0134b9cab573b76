/*
 * A help popup that only toggles its own GameObject: ShowPopup activates it, and the close button
 * plays a click and deactivates it.
 */
using UnityEngine;

public class Popup_PVPTourGameHelp : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	    
	}

    public void ShowPopup()
    {
        this.gameObject.SetActive(true);
    }

    public void HidePopup()
    {
        this.gameObject.SetActive(false);
    }

    public void OnButton_Close()
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        HidePopup();
    }
}
