/*
 * Shows a club skin's skill at its current level, at the next level and at the last level in the
 * skill table, and sends one level-up request to the server. ShowPopup stores the item and the
 * before/after skill rows, and RefreshUI then fills the three boxes, the gold cost and the success
 * rate. OnButton_Upgrade checks gold and asks for confirmation before SendLevelUp posts the packet
 * behind a transparent loading panel. The response handler updates inventory, currency, the
 * upgrade log and achievements, and moves beforeInfo/afterInfo forward on success. It then starts
 * RunAfterAnimation, which waits two seconds, plays the success or failure effect and re-enables
 * the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARVEDEX;
using Shared;
using LitJson;

public class Popup_ClubSkinSkillUpgrade : MonoBehaviour 
{
	public ClubSkinSkillInfoBox	SkillBox_Before;
	public ClubSkinSkillInfoBox	SkillBox_After;
	public ClubSkinSkillInfoBox	SkillBox_Max;

	public UILabel			Label_EnchantCost;
	public UILabel			Label_UpgradeProbability;

	public UISprite			Sprite_AlreadyMaxLevel;

	public UIButton			Button_Upgrade;

	public GameObject		GameObject_ReadyEF;
	public GameObject		GameObject_SuccessedEF;
	public GameObject		GameObject_FailedEF;
	public GameObject		GameObject_SuccessedOutlineEF;
	public GameObject		GameObject_FailedOutlineEF;

	/// <summary>
	/// Replaced by the server's copy of the item after each successful or failed roll, so later
	/// requests send the updated item_seq.
	/// </summary>
	private Global_ClubSkinItemInstance	targetInstance	= null;
	/// <summary>
	/// beforeInfo is the skill row at the current level. afterInfo is the next row, and it becomes
	/// null after a success that reaches the last row in the table.
	/// </summary>
	private Global_SkillInfo			beforeInfo		= null;
	private Global_SkillInfo			afterInfo		= null;

	/// <summary>
	/// Called after every response that parses, error codes included, with the server's
	/// item_instance and error code.
	/// </summary>
	private Action<Global_ClubSkinItemInstance, eErrorCode> Action_OnUpgradedClubSkin;

	/// <summary>
	/// The same key is passed to ShowTransparent and HideTransparent, so the loading panel is
	/// hidden by the matching key.
	/// </summary>
	private readonly string KEY_TRANSPARENT_CLUB_SKIN_SKILL_UPGRADE = "KEY_TRANSPARENT_CLUB_SKIN_SKILL_UPGRADE";
	
	void Start()
	{
	}

	void OnDisable()
	{
		// Clears the effects so that reopening the popup shows no leftover ready, success or
		// failure visuals.
		InactiveAllEffects();

		StopCoroutine("RunAfterAnimation");
	}

	public void InactiveAllEffects()
	{
		GameObject_ReadyEF.SetActive(false);
		GameObject_SuccessedEF.SetActive(false);
		GameObject_FailedEF.SetActive(false);
		GameObject_SuccessedOutlineEF.SetActive(false);
		GameObject_FailedOutlineEF.SetActive(false);
	}

	/// <summary>
	/// Needs a non-null beforeInfo, which ShowPopup checks. The Max box shows the last entry of the
	/// skill list for the same skill_index.
	/// </summary>
	public void RefreshUI()
	{
		SkillBox_Before.SetInfo(beforeInfo);
		SkillBox_Before.Button_Upgrade.gameObject.SetActive(false);

		List<Global_SkillInfo> infos = Global_SkillTable.GetInfo(beforeInfo.skill_index);
		SkillBox_Max.SetInfo(infos[infos.Count - 1]);
		SkillBox_Max.Button_Upgrade.gameObject.SetActive(false);

		// A level counts as the last step when its enchant_success_rate is zero or negative. In
		// that case the after box, cost and rate are not filled.
		bool isMaxStep = true;
		if ( beforeInfo.enchant_success_rate > 0 )
			isMaxStep = false;

		if ( isMaxStep )
		{
			// 최대 단계에 더이상 강화할 수 없는 경우
			Sprite_AlreadyMaxLevel.gameObject.SetActive(true);
			Button_Upgrade.isEnabled = false;

			Label_EnchantCost.text = "0";
			Label_UpgradeProbability.text = string.Empty;
		}
		else
		{
			// 최대 단계가 아님.
			Sprite_AlreadyMaxLevel.gameObject.SetActive(false);
			Button_Upgrade.isEnabled = true;

			// SkillBox_After is only updated in this branch. At the last step it keeps whatever it
			// showed before.
			SkillBox_After.SetInfo(afterInfo);
			SkillBox_After.Button_Upgrade.gameObject.SetActive(false);

			// N0 adds group separators with no decimals; for example, 15000 shows as 15,000 in
			// cultures that group with commas.
			Label_EnchantCost.text = string.Format("{0:N0}", beforeInfo.need_cost);
			// The stored rate is divided by 100 before formatting, so a stored 2500 is passed as
			// 25.0 to the localized format string.
			Label_UpgradeProbability.text = string.Format(Localization.Get("LOCKER_DESC_SKIN_UPGRADE_PROBABILITY"), beforeInfo.enchant_success_rate / 100.0f);
		}
	}

	public void HidePopup()
	{
		gameObject.SetActive ( false );
	}

	/// <summary>
	/// Does nothing if instance or beforeSkillInfo is null, and the popup keeps its previous state.
	/// afterSkillInfo may be null; it is read in RefreshUI's non-max branch and in SendLevelUp.
	/// </summary>
	public void ShowPopup(Global_ClubSkinItemInstance instance, Global_SkillInfo beforeSkillInfo, Global_SkillInfo afterSkillInfo, Action<Global_ClubSkinItemInstance, eErrorCode> onUpgradedAction = null)
	{
		if (instance == null || beforeSkillInfo == null)
			return;

		targetInstance			= instance;
		beforeInfo				= beforeSkillInfo;
		afterInfo				= afterSkillInfo;
		Action_OnUpgradedClubSkin = onUpgradedAction;

		// Effects are cleared before the UI refresh so that visuals from an earlier attempt do not
		// carry over.
		InactiveAllEffects ();
		RefreshUI ();

		gameObject.SetActive ( true );
	}

	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);		

		HidePopup();
	}

	public void OnButton_Upgrade()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);		

		// 소유한 골드보다 필요한 골드가 많다면 애초에 강화를 시도하지 않는다.
		int currentGold = CommonDataCenter.GetGOLD();
		// Compares the cost only against the locally cached gold. SendLevelUp is passed as the
		// callback of the two-button warning popup.
		if (beforeInfo.need_cost > currentGold)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_13"));
			return;
		}
		
		PopupManager.ViewPopup2(Localization.Get("POPUP_DESC_WARNING_SKILL_UPGRADE"), SendLevelUp);
	}

	public void OnButton_UpgradeResult()
	{
	}

	/// <summary>
	/// Disables the upgrade button until a response arrives, which blocks repeated sends. Every
	/// response branch turns it back on; the success and fail-roll branches do so after the
	/// two-second delay.
	/// </summary>
	void SendLevelUp()
	{
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_SKILL_UPGRADE);

		Button_Upgrade.isEnabled = false;

		CS_ClubSkinItemSkillLvUp 	packet 	= new CS_ClubSkinItemSkillLvUp ();
		packet.item_index 					= targetInstance.item_index;
		packet.item_seq						= targetInstance.item_seq;
		// The packet carries the target row's skill_index, together with the item's index and seq.
		packet.skill_index					= afterInfo.skill_index;
		
		// Serialized with the same PacketManager settings that the response is parsed with.
		string	szjson	= JsonMapper.ToPacketJson ( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		
		PacketManager.Instance.SendMsgAndWaitResponse ( 
			GameServerInfo.ServerAddress + "ITEM/ClubSkinItemSkillLvUp.aspx", 
			szjson, 
			ClubSkinItemSkillLvUpResponseFunc, 
			false, 
			true 
		);
	}

	/// <summary>
	/// The two-second wait lets the ready effect, started in the response handler, play first. Each
	/// effect is turned off and then on so it restarts even if it is still active. RefreshUI runs
	/// only on success, because only then were beforeInfo/afterInfo moved forward.
	/// </summary>
	IEnumerator RunAfterAnimation(bool isSuccess)
	{
		yield return new WaitForSeconds(2.0f);
		
		Button_Upgrade.isEnabled = true;

		if ( isSuccess )
		{
			GameObject_SuccessedEF.SetActive(false);
			GameObject_SuccessedEF.SetActive(true);
			GameObject_SuccessedOutlineEF.SetActive(false);
			GameObject_SuccessedOutlineEF.SetActive(true);

			RefreshUI();
		}
		else
		{
			GameObject_FailedEF.SetActive(false);
			GameObject_FailedEF.SetActive(true);
			GameObject_FailedOutlineEF.SetActive(false);
			GameObject_FailedOutlineEF.SetActive(true);
		}
	}

	/// <summary>
	/// Waits for the request to finish, then hides the loading panel before any branching so it is
	/// hidden on every outcome. A transport error only re-enables the button and skips the
	/// callback.
	/// </summary>
	IEnumerator ClubSkinItemSkillLvUpResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_SKILL_UPGRADE);
		
		if (www.error == null)
		{
			SC_ClubSkinItemSkillLvUp 	spacket = JsonMapper.ToPacketObject<SC_ClubSkinItemSkillLvUp> ( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );

			// A failed roll (ERR_CLUB_SKIN_ITEM_SKILL_LV_UP_FAIL) takes the same bookkeeping path
			// as a success. Only the level advance and the effect chosen afterwards differ.
			if ( spacket.error_info.error_code == eErrorCode.ERR_SUCCEED ||
				 spacket.error_info.error_code == eErrorCode.ERR_CLUB_SKIN_ITEM_SKILL_LV_UP_FAIL )
			{
				InactiveAllEffects();

				SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1);
				GameObject_ReadyEF.gameObject.SetActive(true);

				// 클럽스킨 업데이트
				if (spacket.item_instance != null)
				{
					targetInstance	= spacket.item_instance;
					CommonDataCenter.m_Inventory.AddClubSkinFromInstance(spacket.item_instance, true);

					// If the upgraded skin is the one equipped on the current character, the
					// character's club skin is replaced as well.
					if (targetInstance.item_seq == CommonDataCenter.m_currentCharacterInstance.club_skin.seq)
						CommonDataCenter.SetCharacterClubSkin(spacket.item_instance);
				}

				// 강화 로그
				BelmeLia.LOG_ITEM_ITEMUPGRADE logbody = new BelmeLia.LOG_ITEM_ITEMUPGRADE();
				logbody.Level					= CommonDataCenter.GetLevel();
				logbody.Grade					= CommonDataCenter.m_userInfo.GetGrade();
				logbody.UpgradeType				= (int)BelmeLia.eUpgradeType.ENCHANT;
				logbody.UpgradeItemIDX			= string.Format("{0}", spacket.item_instance.item_index);
				logbody.UpgradeItemSEQ			= string.Format("{0}", spacket.item_instance.item_seq);
				logbody.UpgradeOption			= this.beforeInfo.skill_index;
				logbody.ItemLevelAfter			= this.afterInfo.skill_lv;
				logbody.ItemLevelBefore			= this.beforeInfo.skill_lv;
				// The amounts spent are the local balance minus the server's new balance. For
				// example, local gold of 10,000 and a returned 7,000 log UseGold as 3,000. This is
				// why the log is built before SetGOLD and SetCASH overwrite the local values.
				logbody.UseGold					= CommonDataCenter.GetGOLD() - spacket.game_money;
				logbody.UseCash					= CommonDataCenter.GetCASH() - spacket.cash;
				logbody.UseStoneLv1				= 0;
				logbody.MyGold					= spacket.game_money;
				logbody.MyCash					= spacket.cash;
				logbody.MyStoneLv1				= NSUtils.GetRemainEnchantStoneCount();
				logbody.TopClear				= CommonDataCenter.m_slog_TopClear;
				logbody.RecentlyStage			= CommonDataCenter.m_slog_RecentlyStage;
				logbody.RStageResult			= CommonDataCenter.m_slog_RStageResult;
				logbody.TotalPlayCnt			= CommonDataCenter.m_slog_TotalPlayCnt;				
				BelmeLiaManager.Instance.SendLog_ITEM_ITEMUPGRADE(logbody);

				// 필수 데이터 업데이트
				CommonDataCenter.SetGOLD(spacket.game_money);
				CommonDataCenter.SetCASH(spacket.cash);
				CommonTopMenuGlobal.UpdateTopMenu();

				// 업적 보상
				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
	
				bool isSuccess	= false;

				// 성공한 경우
				if ( spacket.error_info.error_code == eErrorCode.ERR_SUCCEED )
				{
					// On success, the old next row becomes the current level. The new next row is
					// the entry after the one matching beforeInfo.skill_lv. For example, with
					// levels [1,2,3], reaching 2 gives afterInfo level 3; reaching 3 leaves
					// afterInfo null.
					isSuccess		= true;

					// 다음 스킬 정보를 설정해준다.
					beforeInfo		= afterInfo;
					afterInfo		= null;

					List<Global_SkillInfo> tmpInfosList = Global_SkillTable.GetInfo(beforeInfo.skill_index);
					for (int i = 0; i < tmpInfosList.Count; ++i)
					{
						Global_SkillInfo tmpInfo = tmpInfosList[i];
						if ( beforeInfo.skill_lv == tmpInfo.skill_lv )
						{
							if ( i != tmpInfosList.Count - 1 )
								afterInfo = tmpInfosList[i + 1];
							break;
						}
					}
				}
				else
				{
					isSuccess		= false;
				}

				// 애니메이션 체크
				StartCoroutine(RunAfterAnimation(isSuccess));
			}
			else if ( spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
			{
				// A memcached error only re-enables the button and shows the shared popup for that
				// error.
				this.Button_Upgrade.isEnabled = true;

				PacketManager.Instance.ShowMemcachedErrorPopup();
			}
			else
			{
				// Any other error is reported, and a popup shows the localized text keyed by the
				// error code's name.
				this.Button_Upgrade.isEnabled = true;

				PacketManager.Instance.SendErrorReport(spacket.error_info);
				PopupManager.ViewPopup1(Localization.Get( spacket.error_info.error_code.ToString() ));
			}

			// Runs for every parsed response, error codes included, so the caller can refresh its
			// own view.
			if ( Action_OnUpgradedClubSkin != null )
				Action_OnUpgradedClubSkin(spacket.item_instance, spacket.error_info.error_code);
		}
		else
		{
			this.Button_Upgrade.isEnabled = true;
		}
	}
}
