/*
 * Lists a base club's passive options. ShowPopup activates the object, points the viewport at the
 * Camera on the parent object, and fills the list for the instance with an optional level
 * increase, which defaults to 0.
 */
using GARVEDEX;
using UnityEngine;
using Shared;

public class Popup_PassiveOptionInfo : MonoBehaviour
{
	public UIWrapContent_ClubPassive		WrapContent_Passive;
	public UIViewport						Viewport_PassiveWrapContent;	

	void Start ()
	{
	
	}

	public void ShowPopup(Global_BaseClubItemInstance instance, int increasingClubLevel = 0)
	{
		gameObject.SetActive(true);

		Viewport_PassiveWrapContent.sourceCamera	= gameObject.transform.parent.gameObject.GetComponent<Camera>();
		WrapContent_Passive.UpdateList(instance, increasingClubLevel);
	}

	public void HidePopup()
	{
		gameObject.SetActive(false);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		HidePopup ();
	}
}
