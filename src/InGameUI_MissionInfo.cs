/*
 * Shows a short-lived mission progress banner. SetMissionProgress fills in the text and shows the
 * banner. Update keeps the box below the tip while the tip is visible, and hides the banner once
 * its timer reaches two seconds.
 */
using UnityEngine;
using Shared;

public class InGameUI_MissionInfo : MonoBehaviour
{
	public UILabel Text_MissionDesc;
	public InGameUI_Tip Tip;
	public GameObject Obj_MissionBox;

	float timeDeactive = 0;
	float delayDeactive = 2.0f;
	Vector3 Vec_OriginPosition = new Vector3();
    // Use this for initialization
    void Start()
    {
		Vec_OriginPosition = Obj_MissionBox.transform.localPosition;
		gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
	{
		SetPositionOffset();
		DelayDeactive();
	}
	
	void DelayDeactive()
	{		
		// The timer adds Time.fixedDeltaTime on each Update call and is reset only by
		// SetMissionProgress.
		if(timeDeactive < delayDeactive)
		{
			timeDeactive += Time.fixedDeltaTime;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void ResetDeactiveTimer()
	{		
		timeDeactive = 0;
	}

	public void SetMissionProgress()
	{
		// Hides the banner instead of showing it when no progress update is pending or the
		// tutorial is running.
		if(!MissionDataCenter.isUpdatedMissionProgress || Tutorial_Manager.Instance.is_tutorial)
		{
			gameObject.SetActive(false);
			return;
		}

		Shared.StageMissionInfo mission = MissionDataCenter.GetUpdatedMission();
		string desc = MissionDataCenter.GetMissionProgressString(mission);
		Text_MissionDesc.text = string.Format("{0} {1}", Localization.Get(mission.desc), desc);

		SetPositionOffset();
		gameObject.SetActive(true);
		ResetDeactiveTimer();
	}

	void SetPositionOffset()
	{
		if(Tip.gameObject.activeSelf)	// 왼쪽 끝의 Tip이 활성화 된 경우, 미션 배경을 아래로 이동시킨다.
		{
			// With a tip background 40 high, the box drops 47 units below the position recorded in
			// Start.
			int tipHeight = Tip.Sprite_Background.height + 7;
			Vector3 toPos = new Vector3(Vec_OriginPosition.x, Vec_OriginPosition.y - tipHeight, Vec_OriginPosition.z);
			Obj_MissionBox.transform.localPosition = toPos;
		}
		else
		{
			Obj_MissionBox.transform.localPosition = Vec_OriginPosition;
		}
	}
}
