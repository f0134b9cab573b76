using UnityEngine;

/// <summary>
/// A skill slot of the club item popup (Popup_Item_ClubBase.skillSlotList). It only marks the
/// slot objects; the popup shows skills through Popup_Skill.
/// </summary>
public class SkillSlot : MonoBehaviour
{
}
