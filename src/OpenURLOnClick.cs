/*
 * Opens the link under the last click position in this object's UILabel, and does nothing when
 * there is no label or no link there.
 */
using UnityEngine;

public class OpenURLOnClick : MonoBehaviour
{
    void OnClick()
    {
        UILabel lbl = GetComponent<UILabel>();
        if (lbl != null)
        {
            string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
