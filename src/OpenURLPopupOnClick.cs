/*
 * Shows, in a yellow popup, the localized text keyed by the link under the click point of this
 * object's label.
 */
using UnityEngine;

public class OpenURLPopupOnClick : MonoBehaviour
{
	void OnClick()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null)
		{
			string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);

			// A click on text that is not a link gives no URL, and nothing is shown.
			if (!string.IsNullOrEmpty(url))
			{
				PopupManager.ViewPopupTextBox(string.Empty, Localization.Get(url), null, PopupColorType.Yellow, UIWidget.Pivot.Center, 18);
			}
		}
	}
}
