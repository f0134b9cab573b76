/*
 * One mission row on the stage result screen. StageReesult_MissionInfo fills it through
 * SetMissionSlot, SetProgress and SetMissionState, then runs its production. ProductionStart
 * either starts a 0.3-second sequence driven by Update or hands control straight back to
 * parent.NextProduction, so the slots play one after another. The missionState and isAlreadyCheck
 * values stored by SetMissionState decide both the row's look and whether the sequence plays.
 */
using UnityEngine;
using Shared;

public class Slot_SimpleMission : MonoBehaviour 
{
	public int slotIndex = -1;
	
	public StageReesult_MissionInfo parent;
	
	public UISprite sprite_MissionBG;
	
	public UISprite sprite_ItemBG;
	public UISprite sprite_MissionDescBG;
	
	public UISprite sprite_Item;
	public UILabel	text_ItemName;
	public UILabel	text_MissionState;
	public UISprite sprite_Star;
	public UILabel	text_MissionDesc;
	
	
	public GameObject successEffectObj; 
	public UISprite sprite_SuccessAndFailed;
	public UISprite sprite_ClearBox;
	public UISprite sprite_Clear;
	
	private eMissionSlotState missionState = eMissionSlotState.EMPTY;
	
	private bool isAlreadyCheck = false;
	
	private bool isProduction = false;
	private float deltaTime = 0.0f;
	void Awake ()
	{
		isAlreadyCheck = false;
		isProduction = false;
	}

	/// <summary>
	/// On the first frame of a sequence (deltaTime still 0 from ProductionStart), a COMPLETE_EF
	/// slot makes the parent play a tremor and shows the success effect. Once 0.3 seconds have
	/// accumulated, the sequence stops and the parent moves on to the next slot.
	/// </summary>
	void Update ()
	{
		if(!isProduction)
			return;
		
		if(deltaTime == 0.0f)
		{
			if(missionState == eMissionSlotState.COMPLETE_EF)
			{		 
				parent.TremorProduction();
				successEffectObj.SetActive(true);
			}
			else
			{
				successEffectObj.SetActive(false);
			}
		}
		
		deltaTime += Time.deltaTime;
		
		if(deltaTime >= 0.3f)
		{
			deltaTime = 0.0f;
			isProduction = false;
			parent.NextProduction();
		}
	}
	
	
    public void SetMissionSlot(int starCount, string missionDesc, int reward, int RewardNum)
    {
        // missionDesc is a localization key, not display text.
        text_MissionDesc.text = Localization.Get(missionDesc);
        SetReward(reward, RewardNum);
    }
	
	private void SetReward( int reward, int rewardNum )
	{
		SetRewardToIndex(reward);
		// Reward type values in the range from SUPPLY_TYPE_PASSIVE_START up to, but not including,
		// SUPPLY_TYPE_POWERSHOT_START get a different icon offset.
		if( reward >= (int)eItemType.SUPPLY_TYPE_PASSIVE_START && reward < (int)eItemType.SUPPLY_TYPE_POWERSHOT_START )
		{
			sprite_Item.transform.localPosition = new Vector3(-107, 167, 0);
		}
		else
		{
			sprite_Item.transform.localPosition = new Vector3(-131, 162, 0);
		}
		// MakePixelPerfect sizes the sprite to its source image first, and the 0.42 scale then
		// shrinks it uniformly.
		sprite_Item.MakePixelPerfect();
		
		sprite_Item.transform.localScale = new Vector3(0.42f, 0.42f, 1);
		text_ItemName.text = rewardNum.ToString();
	}
	
	private void SetRewardToIndex(int rewardIndex)
	{
		sprite_Item.spriteName = NSUtils.GetSpriteName_TypeIconBig(rewardIndex);
	}
	
	public void SetProgress(int currentCount, int totalCount)
	{
		string premission = string.Empty;
		// slotIndex defaults to -1, so a slot shows the selected-mission label unless it is set to
		// the required slot index.
		if(slotIndex == (int)eMissionSlot.REQUIRED_MISSION)
		{
			premission = Localization.Get("STAGE_STEP_REQUIRED_MISSION");
		}
		else
		{
			premission = Localization.Get("STAGE_STEP_SELECTED_MISSION");
		}
		
		// Uses NGUI color tags: counts 2 and 5 show as the label, then 2 in a separate color, then
		// "/ 5".
		text_MissionState.text = string.Format("[FFFFFF]{0} [FFF300]{1} [FFFFFF]/ {2}",premission, currentCount, totalCount);
	}
	
	public void SetProgress( StageMissionInfo mission_info )
	{
		string premission = string.Empty;
		if(slotIndex == (int)eMissionSlot.REQUIRED_MISSION)
		{
			premission = Localization.Get("STAGE_STEP_REQUIRED_MISSION");
		}
		else
		{
			premission = Localization.Get("STAGE_STEP_SELECTED_MISSION");
		}
		
		text_MissionState.text = string.Format("[FFFFFF]{0} {1}",premission, MissionDataCenter.GetMissionProgressString( mission_info ));
	}
	
	/// <summary>
	/// The clear look differs for the required slot and the other slots, while the not-cleared look
	/// is the same for all.
	/// </summary>
	public void SetMissionBox( bool missionClear )
	{
		if( missionClear )
		{
			if(slotIndex == (int)eMissionSlot.REQUIRED_MISSION)
			{
				sprite_MissionBG.spriteName = "popup_box_01";
				sprite_ItemBG.spriteName = "box_10_1";
				sprite_MissionDescBG.spriteName = "box_17";
			}
			else
			{
				sprite_MissionBG.spriteName = "popup_box_04";
				sprite_ItemBG.spriteName = "box_25";
				sprite_MissionDescBG.spriteName = "box_28";
			}
		}
		else
		{
			sprite_MissionBG.spriteName = "popup_box_02";
			sprite_ItemBG.spriteName = "box_12";
			sprite_MissionDescBG.spriteName = "box_07";
		}
	}
	
	/// <summary>
	/// Only EMPTY, CHALLENGE and COMPLETE_EF change the visuals; any other state just stores the
	/// state and flag and applies the grey text colors.
	/// </summary>
	public void SetMissionState(eMissionSlotState state, bool isAlready=false)
	{
		missionState = state;
		isAlreadyCheck = isAlready;
		
		switch (missionState)
		{
		case eMissionSlotState.EMPTY :
			text_ItemName.gameObject.SetActive(false);
			sprite_Item.gameObject.SetActive(false);
			text_MissionState.gameObject.SetActive(false);
			text_MissionDesc.gameObject.SetActive(false);
			
			successEffectObj.SetActive(false);
			
			sprite_ClearBox.gameObject.SetActive(false);
			sprite_Clear.gameObject.SetActive(false);

			SetMissionBox(false);
			break;
			
		case eMissionSlotState.CHALLENGE :
			text_ItemName.gameObject.SetActive(true);
			sprite_Item.gameObject.SetActive(true);
			text_MissionState.gameObject.SetActive(true);
			text_MissionDesc.gameObject.SetActive(true);
			
			sprite_SuccessAndFailed.spriteName = "score_11";
			// sprite_Star is optional, so it is null-checked.
			if(sprite_Star != null)
				sprite_Star.spriteName = "star_03";
			
			
			successEffectObj.SetActive(false);
			
			sprite_ClearBox.gameObject.SetActive(false);
			sprite_Clear.gameObject.SetActive(false);

			SetMissionBox(false);
			break;
			
		case eMissionSlotState.COMPLETE_EF :
			successEffectObj.SetActive(false);
			
			// The clear box and stamp appear at once only for a mission cleared earlier. For a new
			// clear they are left as they were, and ProductionStart plays the stamp sound instead.
			if(isAlready)
			{
				sprite_ClearBox.gameObject.SetActive(true);
				sprite_Clear.gameObject.SetActive(true);
			}
			
			sprite_SuccessAndFailed.spriteName = "score_10";
			if(sprite_Star != null)
				sprite_Star.spriteName = "star_04";
			
			SetMissionBox(true);
			break;
		}
		SetTextColor(missionState);
	}
	
	public void SetTextColor(eMissionSlotState missionState)
	{
		if(missionState == eMissionSlotState.COMPLETE_EF)
		{
			if(slotIndex == (int)eMissionSlot.REQUIRED_MISSION)
				text_MissionDesc.color  = new Color(114.0f/255.0f, 70.0f/255.0f, 17.0f/255.0f);
			else
				text_MissionDesc.color  = new Color(45.0f/255.0f, 56.0f/255.0f, 56.0f/255.0f);

			text_ItemName.color = new Color(1.0f, 1.0f, 1.0f);
		}
		else
		{
			// Every state other than COMPLETE_EF uses grey (178 out of 255) for both labels.
			text_MissionDesc.color  = new Color(178.0f/255.0f, 178.0f/255.0f, 178.0f/255.0f);
			text_ItemName.color = new Color(178.0f/255.0f, 178.0f/255.0f, 178.0f/255.0f);
		}
	}
	
	public void ProductionStart()
	{
		deltaTime = 0.0f;
		// Empty or already-cleared slots skip the sequence and pass control on at once, so the
		// parent's chain still reaches the last slot.
		if(!isAlreadyCheck && missionState != eMissionSlotState.EMPTY)
		{
			isProduction = true;
			if(missionState == eMissionSlotState.COMPLETE_EF)
				SoundManager.PlayEffectSound(eEffectSound.STAMP);
		}
		else
		{
			isProduction = false;
			if(parent != null)
				parent.NextProduction();
		}
	}
}
