/*
 * Fills the mission slots of the stage result from the step's table missions and the player's
 * progress. It decides each slot's state and returns a StageResultState with a clear flag and a
 * count of cleared optional missions. NextProduction then drives the slots' production one at a
 * time and tells the parent once it passes the last slot. The static step set by SetStageStep is
 * written into the global stage data at the end of every InitMissionInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class StageReesult_MissionInfo : MonoBehaviour
{
	public InGameUI_StageResult parent;
	
	public Slot_SimpleMission[] Slot_Mission;
	
	// 결과창에서의 몇 스테이지 몇 스텝 저장 기능을 위해.
	private static Global_StageStep stageStep = null;
	
	private float deltaTime = 0.0f;
	
	/// <summary>
	/// -1 means no slot is producing; NextProduction increments first, so its first call starts
	/// slot 0.
	/// </summary>
	private int productionIndex = -1;
	
	void Update()
	{
	}
	
	// 결과창에서의 몇 스테이지 몇 스텝 저장 기능을 위해.
	public static void SetStageStep(Global_StageStep step)
	{
		StageReesult_MissionInfo.stageStep = step;
	}
	
	public StageResultState InitMissionInfo(int step_index, StageMissionProgressList mission_progress)
	{
		productionIndex = -1;
		deltaTime = 0.0f;
		
		StageResultState state = new StageResultState();
		state.starTotalCount = 0;
		
		// step_info is dereferenced without a check, so step_index must exist in the stage table.
		StageStepInfo step_info = Global_StageTable.Instance.GetStepInfo(step_index);
		List<StageMissionInfo> mission = step_info.mission;
		Global_StageStep clear_step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(step_index);
		for( int i=0; i<Slot_Mission.Length; ++i )
		{			
			int progress = 0;
			int maxProgress = 0;
			
			// Slots beyond the step's mission count become EMPTY.
			if( i < mission.Count )
			{
				StageMissionInfo mission_info = mission[i];
				Slot_Mission[i].SetMissionSlot( mission_info.level, mission_info.desc, mission_info.itemIndex, mission_info.itemQty );
				
				// Finds the progress entry whose id equals the mission's index. If none matches,
				// the slot gets its description and reward but no progress or state call.
				for(int mission_index=0; mission_index<mission_progress.missions.Count; ++mission_index)
				{
					StageMissionUnitProgress mission_unit_progress = mission_progress.missions[mission_index];
					
					if(mission_unit_progress.id != mission_info.index)
						continue;
					
					for(int unit_min_mission_index=0; unit_min_mission_index<mission_unit_progress.missions.Count; ++unit_min_mission_index)
					{
						StageMissionMinUnitProgress mission_min_unit_progress = mission_unit_progress.missions[unit_min_mission_index];
						progress += mission_min_unit_progress.progressCnt;
						maxProgress += NSUtils.MissionTargetNum (mission_min_unit_progress.mission);
					}
					
					Slot_Mission[i].SetProgress(mission_info);
					
					// 이미 클리어된 미션.
					bool isAlready = false;
					
					// A mission counts as already cleared when the saved step data marks the first
					// entry with its id as cleared.
					if (clear_step_info != null)
					{
						for (int clear_mission_index = 0; clear_mission_index < clear_step_info.missions.Count; ++clear_mission_index)
						{
							Global_StageMission clear_mission_id_list = clear_step_info.missions[clear_mission_index];
							
							if(clear_mission_id_list.id != mission_unit_progress.id)
								continue;
							
							if(clear_mission_id_list.isClear == true)
							{
								isAlready = true;
								if (mission_info.is_Essential == true)
								{
									state.isClear = true;
								}
							}
							break;
						}
					}

					// 이번에 완료한 경우
					if (isAlready || mission_unit_progress.isClear)
					{						
						Slot_Mission[i].SetMissionState( eMissionSlotState.COMPLETE_EF, isAlready );
						if( mission_info.is_Essential == true )
						{
							state.isClear = true;
						}
						else
						{
							state.starTotalCount++;
						}
					}
					// 진행중인 경우
					else
					{						
						Slot_Mission[i].SetMissionState( eMissionSlotState.CHALLENGE, false );
					}
					
					break;
				}
			}
			else
			{
				Slot_Mission[i].SetMissionState( eMissionSlotState.EMPTY, false );
			}
		}

		// Written only after every slot is evaluated, so the already-cleared check reads the stage
		// data as it was before this write.
		if(stageStep != null)
		{
			CommonDataCenter.m_GlobalStageModeData.set_step_info(stageStep);
		}

		return state;
	}
	
	/// <summary>
	/// With 3 slots, successive calls start slots 0, 1 and 2, and the fourth call resets to -1 and
	/// notifies the parent. Slots that skip their sequence call back at once, so several steps can
	/// run inside one call.
	/// </summary>
	public void NextProduction()
	{
		productionIndex++;
		
		if(productionIndex >= Slot_Mission.Length)
		{
			productionIndex = -1;
			parent.ChildProductionEnd();
		}
		else
		{
			Slot_Mission[productionIndex].ProductionStart();
		}
	}
	
	public void TremorProduction()
	{
		// Forwards the slot's tremor request only when a parent is set.
		if(parent != null)
			parent.TremorProduction();
	}
}
