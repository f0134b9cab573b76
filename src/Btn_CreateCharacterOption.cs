/*
 * Shows one numbered choice button for a character-creation option (hair, face, skin or body) and
 * reports that option and number to a parent selector when clicked. SetButton must be called
 * first, because it stores the values that the label and the click handler both read.
 */
using UnityEngine;
using Shared;

public class Btn_CreateCharacterOption : MonoBehaviour {

    public CreateCharacter_SelectOption m_parent;
    public UILabel Text_Desc;

    private eCreateChracterOption currentOption;
    private int currentIndex;

    /// <summary>
    /// Stores the option and index for later clicks, then fills the label from the matching
    /// localized format with the index as its argument, so index 3 is written into that option's
    /// text. An option outside these four cases leaves the label text as it was.
    /// </summary>
    public void SetButton(eCreateChracterOption option, int index)
    {
        currentOption = option;
        currentIndex = index;

        switch (option)
        {
            #region xxx - Hair - xxx 
            case eCreateChracterOption.HAIR:
                SetHairButton();
                break;
            #endregion
            #region xxx - Face - xxx 
            case eCreateChracterOption.FACE:
                SetFaceButton();
                break;
            #endregion
            #region xxx - Skin - xxx 
            case eCreateChracterOption.SKIN:
                SetSkinButton();
                break;
            #endregion
            #region xxx - Body - xxx 
            case eCreateChracterOption.BODY:
                SetBodyButton();
                break;
            #endregion
        }
    }

    private void SetHairButton()
    {
        Text_Desc.text = string.Format(Localization.Get("CREATE_CHARACTER_HAIR_STYPE"), currentIndex);
    }

    private void SetFaceButton()
    {
        Text_Desc.text = string.Format(Localization.Get("CREATE_CHARACTER_FACE_STYPE"), currentIndex);
    }

    private void SetSkinButton()
    {
        Text_Desc.text = string.Format(Localization.Get("CREATE_CHARACTER_SKIN_STYPE"), currentIndex);
    }

    private void SetBodyButton()
    {
        Text_Desc.text = string.Format(Localization.Get("CREATE_CHARACTER_BODY_STYPE"), currentIndex);
    }

    /// <summary>
    /// Returns the index given to the last SetButton call, or 0 if SetButton was never called.
    /// </summary>
    public int GetButtonIndex()
    {
        return currentIndex;
    }

    /// <summary>
    /// Forwards the stored option and index to the parent selector; when m_parent is not assigned
    /// the click does nothing.
    /// </summary>
    public void OnBtn_CreateCharacterOption()
    {
        if (m_parent != null)
            m_parent.OnBtn_SelectOption(currentOption, currentIndex);
    }

    

}
