/*
 * Holds the mission slots for a scoreboard and takes a step index together with mission progress.
 */
using UnityEngine;
using Shared;

public class Scoreboard_MissionInfo : MonoBehaviour 
{
	public Slot_SimpleMission[]	Slot_Mission;
	
	public void InitMissionInfo(int step_index, StageMissionProgressList mission_progress)
	{	
	}
}
