/*
 * Lists club skin skills in a fixed array of info boxes, one box per skill. The skills come either
 * from an owned skin instance, whose boxes can report upgrades back, or from static skill info.
 * When a box reports an upgrade, the result goes to the caller's callback and then all boxes are
 * redrawn from the returned instance.
 */
using UnityEngine;
using System;

using Shared;

public class Popup_ClubSkinSkillInfo : MonoBehaviour {

	public ClubSkinSkillInfoBox[] Array_SkillInfoBox;

	private Action<Global_ClubSkinItemInstance, eErrorCode> Action_UpgradeCompleted;

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Redraws from the instance the box reports, so the boxes show the upgraded skills right after
	/// the caller is notified.
	/// </summary>
	private void OnUpgraded_ClubSkin(Global_ClubSkinItemInstance skinInst, eErrorCode errorCode)
	{
		if(null != this.Action_UpgradeCompleted)
		{
			this.Action_UpgradeCompleted(skinInst, errorCode);
		}
		this.RefreshUIFromInstance(skinInst);
	}

	/// <summary>
	/// Hides every box, then shows one per skill in order; there must be at least as many boxes as
	/// skills.
	/// </summary>
	private void RefreshUIFromInstance(Global_ClubSkinItemInstance instance)
	{
		for (int i = 0; i < this.Array_SkillInfoBox.Length; i++)
		{
			ClubSkinSkillInfoBox box = this.Array_SkillInfoBox[i];
			box.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < instance.skill_index.Count; i++)
		{
			ClubSkinSkillInfoBox box = this.Array_SkillInfoBox[i];
			box.gameObject.SetActive(true);
			box.SetInfo(instance, i, OnUpgraded_ClubSkin);
		}
	}

	public void ShowPopup(Global_ClubSkinItemInstance skinInst, Action<Global_ClubSkinItemInstance, eErrorCode> onCompletedAction = null)
	{
		this.Action_UpgradeCompleted = onCompletedAction;
		this.RefreshUIFromInstance(skinInst);

		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// Static-info overload: boxes get no upgrade handler, and any callback stored by the other
	/// overload is left as it was.
	/// </summary>
	public void ShowPopup(Global_ClubSkinItemSkillInfo skillInfo)
	{
		for (int i = 0; i < this.Array_SkillInfoBox.Length; i++)
		{
			ClubSkinSkillInfoBox box = this.Array_SkillInfoBox[i];
			box.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < skillInfo.skill_index_list.Count; i++)
		{
			ClubSkinSkillInfoBox box = this.Array_SkillInfoBox[i];
			box.gameObject.SetActive(true);
			box.SetInfo(skillInfo, i);
		}
		
		this.gameObject.SetActive (true);
	}
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Toggles the upgrade button on every box in the array, including hidden ones.
	/// </summary>
	public void Tutorial_SetActiveSkillUpgradeButton(bool active)
	{
		for (int i = 0; i < this.Array_SkillInfoBox.Length; i++)
		{
			ClubSkinSkillInfoBox box = this.Array_SkillInfoBox[i];
			box.Button_Upgrade.gameObject.SetActive(active);
		}
	}
}
