/*
 * Shows one row of costume cards inside a wrapped list and opens the costume info popup when a
 * card is pressed. InitSlot hides every card, then shows and fills one card per non-null entry,
 * matched by position, up to the number of cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_CostumeManage : MonoBehaviour
{
    public UIWrapContent Wrap_Parent;

    public CostumeCard_BigNew[] Card_Costume;

    List<Shared.InventoryItem<Shared.Global_ClothesItemInfo,Shared.Global_ClothesItemInstance>> m_costumesList = null;
    List<int> m_defaultItem_list = null;
    
    readonly string STRING_COSTUME_SET = "Popup_SetItem";

    public void InitSlot(List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> costumesList)
    {
        for (int i = 0; i < Card_Costume.Length; i++)
        {
            Card_Costume[i].gameObject.SetActive(false);
        }
        m_costumesList = costumesList;

        if (m_defaultItem_list == null)
        {
            // Fetched once per slot for the current character code and then cached.
            m_defaultItem_list = Shared.CharacterDefaultEquipItemTable.Instance.GetEquipIndex((int)CommonDataCenter.m_characterCustomize.char_cd);
        }

        Shared.CharacterInstanceDetail instand = CommonDataCenter.GetCharacterDetail();

        // Entries are placed by list index, so a null entry leaves its card hidden while later
        // cards keep their positions; entries past the card count are skipped.
        for (int i = 0; i < m_costumesList.Count; i++)
        {
            Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inven = m_costumesList[i];

            if (inven == null)
            {
                continue;
            }

            if (i < Card_Costume.Length)
            {
                CostumeCard_BigNew costume = Card_Costume[i];
                costume.gameObject.SetActive(true);
                costume.Init(inven.instance);
            }
        }
    }
    private void UpdateList()
    {
        if (Wrap_Parent != null)
        {
            Wrap_Parent.Reset(false);
        }
    }

    #region UI Button Callback

    /// <summary>
    /// Opens the info popup with the card's item sequence and its in-use state.
    /// </summary>
    public void OnButton_Card(CostumeCard_BigNew self)
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        UIPanel panel = PanelManager.GetPanel("Popup_CostumeInfo");
        if (panel != null)
        {
            Popup_CostumeInfo script = panel.GetComponent<Popup_CostumeInfo>();
            script.ShowPopup(self.GetSeq(),self.GetState_InUse());
        }
    }

    #endregion
}
