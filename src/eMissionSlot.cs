/// <summary>
/// Slot_SimpleMission.slotIndex: the first slot holds the required mission.
/// </summary>
public enum eMissionSlot
{
	REQUIRED_MISSION = 0,
}
