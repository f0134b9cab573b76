/*
 * Drives the option picker of character creation for hair, face, skin and body. When the character
 * code changes, it builds per-character lists of the customizable hair, face and skin presets from
 * the beauty item table. It then fills the option buttons from the list for the current option and
 * selects the button that matches the stored customize data. Button presses, next and previous
 * cycling, and random picks all write presets into the shared CharacterCustomize. They then tell
 * the parent to apply the preset and return to its main menu. SetCharacterCustomize must run
 * before the menu or cycling calls, because they read m_custom.
 */
using System.Collections.Generic;
using Shared;

using UnityEngine;

public class CreateCharacter_SelectOption : MonoBehaviour
{
	public CreateCharacterGlobal_Main m_parent;

	public UILabel Text_Title;

	public RadioButton RadioGroup;

	public UIScrollView ScrollView;

	public Btn_CreateCharacterOption[] OptionButtons;

    /// <summary>
    /// These lists are static, so every instance shares them; the last character whose data was
    /// loaded decides their contents.
    /// </summary>
    static List<BeautyItemKeyPair> m_HairList = new List<BeautyItemKeyPair>();
    static List<BeautyItemKeyPair> m_FaceList = new List<BeautyItemKeyPair>();
    static List<SkinColorKeyPair> m_SkinList = new List<SkinColorKeyPair>();

    /// <summary>
    /// Set by SetSelectOptionMenu; the button, cancel and complete handlers branch on this value,
    /// not on their own arguments.
    /// </summary>
    eCreateChracterOption currentOption;

    CharacterCustomize m_custom;

	#region 꾸미기 아이템 목록을 찾기위한 KeyPair
	/// <summary>
	/// Pairs an item key with its table entry so that a list slot can report its preset_code.
	/// </summary>
	public class BeautyItemKeyPair
	{
        public ItemKey key;
        public Global_BeautyItemInfo itemInfo;
        public BeautyItemKeyPair(ItemKey key,Global_BeautyItemInfo itemInfo)
		{
			this.key  = key;
			this.itemInfo = itemInfo;
		}
	}

    public class SkinColorKeyPair
    {
        public ItemKey key;
        public SkinColor itemInfo;
        public SkinColorKeyPair(ItemKey key, SkinColor itemInfo)
        {
            this.key = key;
            this.itemInfo = itemInfo;
        }
    }
	#endregion

    /// <summary>
    /// All three lists are cleared and refilled. Their order follows the table dictionaries'
    /// enumeration, and that order fixes the button layout and the direction of next and previous
    /// cycling.
    /// </summary>
    void InitBeautyItemInfo(CharacterCode character_cd)
    {
        m_HairList.Clear();
        m_FaceList.Clear();
        m_SkinList.Clear();

        Dictionary<ItemKey, Global_BeautyItemInfo> data = Global_BeautyItemTable.GetAllItemInfo();
        Dictionary<ItemKey, Global_BeautyItemInfo>.Enumerator eItem = data.GetEnumerator();

        // 같은 캐릭터이면서 사용가능한 머리카락, 얼굴 리스트를 만든다.
        int iCharCode = (int)character_cd;
        while (eItem.MoveNext())
        {
            ItemKey key = eItem.Current.Key;
            Global_BeautyItemInfo info = eItem.Current.Value;
            // Only entries for this character that are marked isCustome are kept. Equip code 6
            // goes to the hair list and 7 to the face list; other equip codes are skipped.
            if (key.char_code == iCharCode && info.isCustome)
            {
                if (key.equip_code == 6)
                {
                    m_HairList.Add(new BeautyItemKeyPair (key,info));
                }
                else if (key.equip_code == 7)
                {
                    m_FaceList.Add(new BeautyItemKeyPair(key, info));
                }
            }
        }


        // Skin colors come from a separate table but are filtered the same way, by character code
        // and isCustome.
        Dictionary<ItemKey, SkinColor> data2 = Global_BeautyItemTable.GetAllSkinInfo();
        Dictionary<ItemKey, SkinColor>.Enumerator eItem2 = data2.GetEnumerator();

        // 같은 캐릭터이면서 사용가능한 피부색 리스트를 만든다.
        while (eItem2.MoveNext())
        {
            ItemKey key = eItem2.Current.Key;
            SkinColor info = eItem2.Current.Value;
            if (key.char_code == iCharCode && info.isCustome)
            {
                m_SkinList.Add(new SkinColorKeyPair(key, info));
            }
        }
    }

    // 현재 선택 메뉴를 설정한다.
    public void SetSelectOptionMenu(eCreateChracterOption option)
    {
        currentOption = option;

        // Each list case shows one button per list entry and hides the remaining buttons. Button i
        // carries the preset_code of entry i, not the value i.
        switch (option)
        {
            #region HAIR
            case eCreateChracterOption.HAIR:
                for (int i=0; i<OptionButtons.Length; ++i)
                {
                    if (i < m_HairList.Count)
                    {
                        BeautyItemKeyPair pair=m_HairList[i];
                        OptionButtons[i].gameObject.SetActive(true);
                        OptionButtons[i].SetButton(option, pair.key.preset_code);
                    }
                    else
                    {
                        OptionButtons[i].gameObject.SetActive(false);
                    }
                }
                SetHairMenu();
                break;
            #endregion
            #region FACE
            case eCreateChracterOption.FACE:
                for (int i = 0; i < OptionButtons.Length; ++i)
                {
                    if (i < m_FaceList.Count)
                    {
                        BeautyItemKeyPair pair = m_FaceList[i];
                        OptionButtons[i].gameObject.SetActive(true);
                        OptionButtons[i].SetButton(option, pair.key.preset_code);
                    }
                    else
                    {
                        OptionButtons[i].gameObject.SetActive(false);
                    }
                }
                SetFaceMenu();
                break;
            #endregion
            #region SKIN
            case eCreateChracterOption.SKIN:
                for (int i = 0; i < OptionButtons.Length; ++i)
                {
                    if (i < m_SkinList.Count)
                    {
                        SkinColorKeyPair pair = m_SkinList[i];
                        OptionButtons[i].gameObject.SetActive(true);
                        OptionButtons[i].SetButton(option, pair.key.preset_code);
                    }
                    else
                    {
                        OptionButtons[i].gameObject.SetActive(false);
                    }
                }
                SetSkinMenu();
                break;
            #endregion
            #region BODY
            case eCreateChracterOption.BODY:
                // Body buttons are not hidden here; each one gets the 1-based index i+1, and
                // SetBodyMenu later activates only as many as the table reports.
                for (int i = 0; i < OptionButtons.Length; ++i)
                {
                    OptionButtons[i].SetButton(option, i+1);
                }
                SetBodyMenu();
                break;
             #endregion
        }

        // Scrolls the view back to its start so that a newly filled menu does not open at the
        // previous offset.
        ScrollView.ResetPosition();
    }
	
    // 헤어스타일용 선택 메뉴
    void SetHairMenu() 
    {
		Text_Title.text = Localization.Get("CREATE_MENU_HAIR_SELECT");

        // Finds the first button whose index equals the stored hair preset and selects it. If no
        // button matches, the radio group keeps its prior selection.
        for (int i = 0; i < OptionButtons.Length; ++i)
        {
            if (OptionButtons[i].GetButtonIndex() == m_custom.hair_preset)
            {
                RadioGroup.SetButton(i);
                break;
            }
        }
    }
	
    // 얼굴형용 선택 메뉴
    void SetFaceMenu() 
	{
		Text_Title.text = Localization.Get("CREATE_MENU_FACE_SELECT");

        for (int i = 0; i < OptionButtons.Length; ++i)
        {
            if (OptionButtons[i].GetButtonIndex() == m_custom.face_preset)
            {
                RadioGroup.SetButton(i);
                break;
            }
        }
    }

	// 피부형용 선택 메뉴
    void SetSkinMenu() 
	{
		Text_Title.text = Localization.Get("CREATE_MENU_SKIN_SELECT");

        for (int i = 0; i < OptionButtons.Length; ++i)
        {
            if (OptionButtons[i].GetButtonIndex() == m_custom.skin_preset)
            {
                RadioGroup.SetButton(i);
                break;
            }
        }
    }

	// 체형용 선택 메뉴
    void SetBodyMenu() 
    {
		Text_Title.text = Localization.Get("CREATE_MENU_BODY_SELECT");

        // The number of body sections for this character decides how many radio buttons are
        // active.
        int iNumBodySection = Global_BeautyItemTable.GetBodyCount(m_custom.char_cd);
        RadioGroup.ActiveButton(iNumBodySection);
        // Body presets are 1-based while radio slots are 0-based, so preset 2 selects slot 1.
        RadioGroup.SetButton(m_custom.body_preset-1);
    }


    public void SetCharacterCustomize(CharacterCustomize custom)
    {
        // The lists are rebuilt only on the first call or when the character changes, so switching
        // back and forth between characters reloads the table each time.
        if (m_custom == null || m_custom.char_cd != custom.char_cd)
        {
            InitBeautyItemInfo(custom.char_cd);
        }

        m_custom = custom;
    }

    public byte GetRandomHairPreset(CharacterCustomize custom)
    {
        SetCharacterCustomize(custom);
   
        // Random.Range with integer bounds excludes the maximum, so any slot from 0 to Count-1 can
        // be picked; the list must not be empty for the indexing to work.
        int iSlot = (byte)Random.Range(0, m_HairList.Count);
        byte preset_code = m_HairList[iSlot].key.preset_code;
        return preset_code;
    }

    public void SetNextHairPreset(bool bNext)
    {
        // The loop keeps the last slot whose preset_code equals the stored preset; if no slot
        // matches, cycling starts from slot 0.
        int iSelectSlot = 0;
        for (int i = 0; i < m_HairList.Count; ++i)
        {
            if (m_custom.hair_preset == m_HairList[i].key.preset_code)
            {
                iSelectSlot = i;
            }
        }

        // Both directions wrap around: with 3 presets, next from slot 2 goes to 0 and previous
        // from slot 0 goes to 2.
        if (bNext)
        {
            iSelectSlot += 1;
            if (m_HairList.Count <= iSelectSlot) iSelectSlot = 0;
        }
        else
        {
            if (iSelectSlot == 0) iSelectSlot = m_HairList.Count - 1;
            else iSelectSlot -= 1;
        }
        m_custom.hair_preset = m_HairList[iSelectSlot].key.preset_code;

        // The parent applies the new preset before returning to its main menu, the same order the
        // option buttons use.
        m_parent.ChangeHair(m_custom.hair_preset);
        m_parent.SetMainMenu();
    }

    public byte GetRandomFacePreset(CharacterCustomize custom)
    {
        SetCharacterCustomize(custom);

        // Same pick rule as for hair, drawn from the face list.
        int iSlot = (byte)Random.Range(0, m_FaceList.Count);
        byte preset_code = m_FaceList[iSlot].key.preset_code;
        return preset_code;
    }

    public void SetNextFacePreset(bool bNext)
    {
        int iSelectSlot = 0;
        for (int i = 0; i < m_FaceList.Count; ++i)
        {
            if (m_custom.face_preset == m_FaceList[i].key.preset_code)
            {
                iSelectSlot = i;
            }
        }

        if (bNext)
        {
            iSelectSlot += 1;
            // With one face preset, next and previous both stay on slot 0.
            if (m_FaceList.Count <= iSelectSlot) iSelectSlot = 0;
        }
        else
        {
            if (iSelectSlot == 0) iSelectSlot = m_FaceList.Count - 1;
            else iSelectSlot -= 1;
        }
        m_custom.face_preset = m_FaceList[iSelectSlot].key.preset_code;

        m_parent.ChangeFace(m_custom.face_preset);
        m_parent.SetMainMenu();
    }

    public byte GetRandomSkinPreset(CharacterCustomize custom)
    {
        SetCharacterCustomize(custom);

        // Same pick rule as for hair, drawn from the skin list.
        int iSlot = (byte)Random.Range(0, m_SkinList.Count);
        byte preset_code = m_SkinList[iSlot].key.preset_code;
        return preset_code;
    }

    public void SetNextSkinPreset(bool bNext)
    {
        int iSelectSlot = 0;
        for (int i = 0; i < m_SkinList.Count; ++i)
        {
            if (m_custom.skin_preset == m_SkinList[i].key.preset_code)
            {
                iSelectSlot = i;
            }
        }

        if (bNext)
        {
            iSelectSlot += 1;
            if (m_SkinList.Count <= iSelectSlot) iSelectSlot = 0;
        }
        else
        {
            if (iSelectSlot == 0) iSelectSlot = m_SkinList.Count - 1;
            else iSelectSlot -= 1;
        }
        m_custom.skin_preset = m_SkinList[iSelectSlot].key.preset_code;

        m_parent.ChangeSkin(m_custom.skin_preset);
        m_parent.SetMainMenu();
    }

    public void OnBtn_SelectOption(eCreateChracterOption option, int index)
    {
        if (m_parent == null) return;

        // The int index is narrowed to byte before it is stored, so presets are expected to fit in
        // 0 to 255.
        switch (currentOption)
        {
            case eCreateChracterOption.HAIR:
                m_custom.hair_preset = (byte)index;
                m_parent.ChangeHair((byte)index);
                break;
            case eCreateChracterOption.FACE:
                m_custom.face_preset = (byte)index;
                m_parent.ChangeFace((byte)index);
                break;
            case eCreateChracterOption.SKIN:
                m_custom.skin_preset = (byte)index;
                m_parent.ChangeSkin((byte)index);
                break;
            // The body index arrives as the 1-based value given to the buttons in
            // SetSelectOptionMenu.
            case eCreateChracterOption.BODY:
                m_custom.body_preset = (byte)index;
                m_parent.ChangeBodyStyle((byte)index);
                break;
        }
        m_parent.SetMainMenu();
    }

    public void OnBtn_Cancel()
    {
        if (m_parent == null) return;

        // Hair and face route to the parent's OnBtn_Cancel, skin and body to OnBtn_Cancel2; the
        // complete handler below splits the options the same way.
        switch (currentOption)
        {
            case eCreateChracterOption.HAIR:
            case eCreateChracterOption.FACE:
                m_parent.OnBtn_Cancel();
                break;
            case eCreateChracterOption.SKIN:
            case eCreateChracterOption.BODY:
                m_parent.OnBtn_Cancel2();
                break;
        }
    }

    public void OnBtn_Complete()
    {
        if (m_parent == null) return;

        switch (currentOption)
        {
            case eCreateChracterOption.HAIR:
            case eCreateChracterOption.FACE:
                m_parent.OnBtn_Complete();
                break;
            case eCreateChracterOption.SKIN:
            case eCreateChracterOption.BODY:
                m_parent.OnBtn_Complete2();
                break;
        }
    }

}
