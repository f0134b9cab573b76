/*
 * Base for club popups that finds the shared skill popup at Start and fills and shows it for a
 * chosen skill.
 */
using UnityEngine;


public class Popup_Item_ClubBase : ItemPopup
{
    public SkillSlot[] skillSlotList;
    private Popup_Skill popup_Skill;

	// Use this for initialization
	protected virtual void Start()
    {
        InitSkillPopup();
	}

    private void InitSkillPopup()
    {
        // If the panel is not found, popup_Skill stays null and ShowSkillPopup does nothing.
        UIPanel panel = PanelManager.GetPanel("SkillPopup");
        if (panel != null)
            popup_Skill = panel.gameObject.GetComponent<Popup_Skill>();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected void SetSkills(int club_idx, int enchant_level)
    {

    }

    public void ShowSkillPopup(int skill_idx, bool is_activated)
    {
        if (popup_Skill != null)
        {
            popup_Skill.SetContents(skill_idx, is_activated);
            popup_Skill.show();
        }
    }
}
