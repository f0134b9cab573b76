using System;
using UnityEngine;

/// <summary>
/// 옆에서 밀려 들어오고 나가는 인게임 팝업(메뉴, 미니맵, 정보창)의 공통 부분.
/// is_going_out 이 true 면 나와 있는 상태이고, OnBtn_Move 가 들어가기/나오기를 바꾼다.
/// </summary>
public class Animation_InGamePopup : MonoBehaviour
{
	public Vector3 position_In;					// 숨었을 때 위치
	public Vector3 position_Out;				// 나왔을 때 위치
	public float move_time = 0.3f;

	[HideInInspector]
	public bool is_going_out = false;
	[HideInInspector]
	public bool is_moving = false;

	float move_elapsed;
	Vector3 move_from;
	Vector3 move_to;
	Action move_finished;

	// 움직임 없이 바로 숨은(isHide) 또는 나온 위치에 둔다
	public void Set_Position(bool isHide = true)
	{
		is_moving = false;
		is_going_out = !isHide;
		transform.localPosition = isHide ? position_In : position_Out;
	}

	// 나와 있으면 들어가고, 들어가 있으면 나온다. 다 움직이면 finished 를 부른다.
	public void OnBtn_Move(Action finished = null)
	{
		is_going_out = !is_going_out;
		move_from = transform.localPosition;
		move_to = is_going_out ? position_Out : position_In;
		move_elapsed = 0f;
		move_finished = finished;
		is_moving = true;
	}

	protected void Update()
	{
		if (!is_moving)
			return;

		move_elapsed += Time.deltaTime;
		float t = move_time > 0f ? Mathf.Clamp01(move_elapsed / move_time) : 1f;
		// ease out
		t = 1f - (1f - t) * (1f - t);
		transform.localPosition = Vector3.Lerp(move_from, move_to, t);

		if (t >= 1f)
		{
			is_moving = false;
			Action finished = move_finished;
			move_finished = null;
			if (finished != null)
				finished();
		}
	}
}
