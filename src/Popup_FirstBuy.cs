/*
 * Shows the first-purchase popup only after its event image has loaded, and on buy or close tells
 * an optional caller by message name before hiding itself.
 */
using UnityEngine;

/// <summary>
/// First-purchase offer. Show starts a loading overlay and asks for the event image; the popup
/// becomes visible in CDNCallbackAction, when the image has come.
/// </summary>
public class Popup_FirstBuy : MonoBehaviour
{
    public GameObject event_img;
    /// <summary>
    /// Found by name on the first Show and kept; OnBtn_Buy opens its trophy charge screen.
    /// </summary>
    private GameObject target;

    /// <summary>
    /// Set only when the image has arrived, so both buttons do nothing before then.
    /// </summary>
    private bool isShow;
    private GameObject callback_target;
    private string callback_string;

    private string event_img_name = string.Empty;



    public void Show()
    {
        LoadingPanelManager.ShowTransparent("Popup_FirstBuy");

        if (target == null)
        {
            target = GameObject.Find("CommonTopMenu");
        }

        CDNImageDrawer.instance.MakeEventObject(CDNImageDrawer.eEventImageDrawerType.EVENT_MAIN, event_img_name, event_img, CDNCallbackAction);
    }

    /// <summary>
    /// The caller's method is reached by SendMessage with DontRequireReceiver, so a receiver
    /// without that method raises no error.
    /// </summary>
    public void SetCallback(GameObject _callback_target, string _callback_string)
    {
        callback_target = _callback_target;
        callback_string = _callback_string;
    }

    private void CDNCallbackAction()
    {
        // Uses the same key as Show so the overlay it started is the one hidden.
        LoadingPanelManager.HideTransparent("Popup_FirstBuy");
        isShow = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the charge screen, then notifies the caller, then hides; OnBtn_Close does the same
    /// without the charge screen.
    /// </summary>
    public void OnBtn_Buy()
    {
        if (isShow == true)
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
            target.GetComponent<CommonTopMenuGlobal>().OnButton_ChargeTrophy();
            if (callback_target != null)
            {
                callback_target.SendMessage(callback_string, SendMessageOptions.DontRequireReceiver);
            }

            gameObject.SetActive(false);
        }
    }

    public void OnBtn_Close()
    {
        if (isShow == true)
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
            if (callback_target != null)
            {
                callback_target.SendMessage(callback_string, SendMessageOptions.DontRequireReceiver);
            }

            gameObject.SetActive(false);
        }
    }
}
