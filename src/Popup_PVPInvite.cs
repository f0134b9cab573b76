/*
 * Shows a friendly-match invite. Initialize stores the panel name and both callbacks, and fills in
 * the nickname and profile image. Each button plays the click sound, runs its callback if one is
 * set, and then removes the panel by the stored name.
 */
using UnityEngine;

/// <summary>
/// Friendly match invitation: shows who invites (nickname and profile image) and runs the accept
/// or deny action, then removes its own panel.
/// </summary>
public class Popup_PVPInvite : PopupAnimation
{
    public UILabel nicknameLabel;
    public ProfileImage profileImage;
    private string m_panelName;
    private System.Action m_confirmFunc;
    private System.Action m_cancelFunc;

    public void Initialize(string panelName, string userNickname, string userProfileUrl, System.Action confirmFunc, System.Action cancelFunc)
    {
        m_panelName = panelName;
        nicknameLabel.text = userNickname;
        if (profileImage != null && !string.IsNullOrEmpty(userProfileUrl))
        {
            // The image is requested only when the component is assigned and the URL is non-empty;
            // otherwise the image is left as it was.
            profileImage.SetProfileImage(userProfileUrl, 56f, false, true, 1);
        }
        m_confirmFunc = confirmFunc;
        m_cancelFunc = cancelFunc;
    }

    public void OnButton_Accept()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_confirmFunc != null)
        {
            m_confirmFunc();
        }

        // Removal comes after the callback, so the callback runs while the panel still exists;
        // Initialize must run first so the panel name is set.
        PanelManager.RemovePanel(m_panelName);
    }

    public void OnButton_Deny()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_cancelFunc != null)
        {
            m_cancelFunc();
        }

        PanelManager.RemovePanel(m_panelName);
    }
}
