/*
 * Fills four costume cards (top, bottom, gloves, shoes) and stores each slot's item index and
 * level. The four info buttons open the costume info popup for their slot. Set_Costumes must run
 * before any button, since the buttons read only the stored arrays.
 */
using Shared;
using UnityEngine;

public class CostumeBox : MonoBehaviour
{
    // 의상정보
    public CostumeCard_BigNew[] costumes;
    /// <summary>
    /// Slot order is 0 top, 1 bottom, 2 gloves, 3 shoes. An index below 1 makes the matching button
    /// do nothing.
    /// </summary>
    int[] m_cloth_index = new int[4];
	int[] m_level_info = new int[4];
    readonly string STRING_COSTUME_SET = "Popup_CostumeInfo";

    public void Set_Costumes(int top, int down, int gloves, int shoes, int[] level_info)
    {
        // A non-positive index leaves that card and its stored index as they were after any
        // earlier call.
        if (top > 0)
        {
            m_cloth_index[0] = top;
            costumes[0].Init(top, level_info[0]);
            costumes[0].gameObject.SetActive(true);
        }
        if (down > 0)
        {
            m_cloth_index[1] = down;
            costumes[1].Init(down, level_info[1]);
            costumes[1].gameObject.SetActive(true);
        }
        if (gloves > 0)
        {
            m_cloth_index[2] = gloves;
            costumes[2].Init(gloves, level_info[2]);
            costumes[2].gameObject.SetActive(true);
        }
        if (shoes > 0)
        {
            m_cloth_index[3] = shoes;
            costumes[3].Init(shoes, level_info[3]);
            costumes[3].gameObject.SetActive(true);
        }
		// Copies the first four levels whichever slots were filled, so level_info needs at least
		// four entries.
		for (int i = 0; i < m_level_info.Length; i++)
		{
			m_level_info[i] = level_info[i];
		}
    }


    private void Show_ClothInfo(int idx, int level)
    {
        if (idx < 1)
        {
            return;
        }
        // If the panel is not found, the click does nothing.
        UIPanel panel = PanelManager.GetPanel(STRING_COSTUME_SET);
        if (panel != null)
        {
            Popup_CostumeInfo cloth_info = panel.GetComponent<Popup_CostumeInfo>();
            cloth_info.ShowPopup_Info(idx, level);
        }
    }

    public void OnBtn_TopInfo()
    {
        Show_ClothInfo(m_cloth_index[0], m_level_info[0]);
    }

    public void OnBtn_DownInfo()
    {
        Show_ClothInfo(m_cloth_index[1], m_level_info[1]);
    }

    public void OnBtn_GlovesInfo()
    {
        Show_ClothInfo(m_cloth_index[2], m_level_info[2]);
    }

    public void OnBtn_ShoesInfo()
    {
        Show_ClothInfo(m_cloth_index[3], m_level_info[3]);
    }
}
