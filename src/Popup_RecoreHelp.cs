/*
 * Record help popup that fills its list with 13 localized record type names and descriptions on
 * first activation. It opens and closes with scale and alpha tweens. Closing plays the tweens in
 * reverse and sets isExit. FinishTweenScale deactivates the object only while isExit is set, so a
 * finished opening tween does nothing.
 */
using UnityEngine;

public class Popup_RecoreHelp : MonoBehaviour
{
	public UIGrid grid;

	private bool is_init;

	private bool isExit;

	private string[] str_typename = new string[13];

	private string[] str_typedesc = new string[13];

	private void OnEnable()
	{
		isExit = false;
		// Each tween is played forward, then reset to the beginning, so every opening restarts
		// from the start values.
		base.gameObject.GetComponent<TweenScale>().PlayForward();
		base.gameObject.GetComponent<TweenAlpha>().PlayForward();
		base.gameObject.GetComponent<TweenScale>().enabled = true;
		base.gameObject.GetComponent<TweenAlpha>().enabled = true;
		base.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		base.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	private void OnDisable()
	{
		isExit = false;
	}

	public void Activate()
	{
		// The text keys are built only once; later activations just show the object.
		if (!is_init)
		{
			Init();
		}
		base.gameObject.SetActive(true);
	}

	private void Init()
	{
		Collect_Target_Text();
		Update_Item();
		is_init = true;
	}

	private void Collect_Target_Text()
	{
		for (int i = 0; i < str_typename.Length; i++)
		{
			// Keys are numbered from 01, so i = 0 gives PROFILE_INFO_RECORD_TYPE_01 and
			// PROFILE_INFO_RECORD_TYPE_HELP_01.
			str_typename[i] = $"PROFILE_INFO_RECORD_TYPE_{i + 1:D2}";
			str_typedesc[i] = $"PROFILE_INFO_RECORD_TYPE_HELP_{i + 1:D2}";
		}
	}

	private void Update_Item()
	{
		// Inactive children are included. The grid must hold at most 13 items, the length of the
		// key arrays.
		UIWrapContent_RecoreHelpItem[] componentsInChildren = grid.GetComponentsInChildren<UIWrapContent_RecoreHelpItem>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].SetItem(str_typename[i], str_typedesc[i]);
		}
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		isExit = true;
		base.gameObject.GetComponent<TweenScale>().PlayReverse();
		base.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	public void FinishTweenScale()
	{
		if (isExit)
		{
			base.gameObject.SetActive(false);
			isExit = false;
		}
	}
}
