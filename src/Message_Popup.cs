/*
 * Shows stage-mode mission progress in the sub label. Each On* method sets a state and resets the
 * timer. Update then shows the event text for 4 seconds and the base message from SetMessage for
 * the next 4, and repeats this cycle until another On* call. Init hides the popup outside stage
 * mode.
 */
using UnityEngine;
using Shared;

public class Message_Popup : MonoBehaviour 
{
	public UILabel			label_main;
	public UILabel			label_sub;

	/// <summary>
	/// Selects what Update shows; delayAni is the seconds elapsed in the current 8-second cycle.
	/// </summary>
	State_Message			state;
	string					originMsg;
	float					delayAni;
	int						m_score;
	int						total_CheckPoint;
	int						current_CheckPoint;
	int						current_distance;
	int						mission_distance;
	int						sum_nice_shot;
	enum State_Message
	{
		NONE,
		TARGET,
		CHECKPOINT,
		DISTANCE_UPPER,
		DISTANCE_COMPLETE,
		NICE_SHOT,
		COIN_UPPER,
	}

	/// <summary>
	/// Example trace: at delayAni 3.9 the event text shows, at 5.0 the base message shows, and past
	/// 8.0 the timer resets with the label unchanged for that frame, so the event text returns on
	/// the next frame. In NONE the base message shows every frame.
	/// </summary>
	void Update()
	{
		switch(state)
		{
			case State_Message.NONE:
				label_sub.text = originMsg;
				break;

			case State_Message.TARGET:
				delayAni += Time.deltaTime;
				if(delayAni < 4.0f)
				{
					label_sub.text = string.Format("과녁 {0}점 기록!", m_score);
				}
				else if(delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;

			case State_Message.CHECKPOINT:
				delayAni += Time.deltaTime;
				if (delayAni < 4.0f)
				{
					label_sub.text = string.Format("지형 통과! ({0} / {1})", current_CheckPoint, total_CheckPoint);
				}
				else if (delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;

			case State_Message.DISTANCE_UPPER:
				delayAni += Time.deltaTime;
				if (delayAni < 4.0f)
				{
					label_sub.text = string.Format("비거리 {0}M 기록", current_distance);
					
				}
				else if (delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;

			case State_Message.DISTANCE_COMPLETE:
				delayAni += Time.deltaTime;
				if (delayAni < 4.0f)
				{
					label_sub.text = string.Format("비거리 {0}M 기록!", mission_distance);
				}
				else if (delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;
			case State_Message.NICE_SHOT:
				delayAni += Time.deltaTime;
				if (delayAni < 4.0f)
				{
					label_sub.text = string.Format("나이샷 {0}회 성공!", sum_nice_shot);
				}
				else if (delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;

			case State_Message.COIN_UPPER:
				delayAni += Time.deltaTime;
				if (delayAni < 4.0f)
				{
					// The coin amount is recalculated every frame rather than stored.
					label_sub.text = string.Format("{0}골드 획득!", Flying_ItemManager.CalcObtainCoin());
				}
				else if (delayAni < 8.0f)
				{
					label_sub.text = originMsg;
				}
				else
				{
					delayAni = 0.0f;
				}
				break;

		}
	}

	public void Init()
	{
		if(CommonDataCenter.GameMode == eGameMode.StageModeGame)
		{
			label_main.text = "미션에 관련된 내용을 보여줘야 합니다!!!!";
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the target score and checkpoint counters, but not the distance or nice-shot values.
	/// </summary>
	public void OnNone()
	{
		state = State_Message.NONE;
		total_CheckPoint = 0;
		current_CheckPoint = 0;
		m_score = 0;
	}

	public void OnTarget()
	{
		// Hits scoring zero or less are ignored. Scores add up until OnNone, so hits of 10 and
		// then 20 show 30.
		if(GameManager.target_score > 0)
		{
			state = State_Message.TARGET;
			delayAni = 0.0f;
			m_score += GameManager.target_score;
		}
	}

	public void OnCheckPoint()
	{
		state = State_Message.CHECKPOINT;
		delayAni = 0.0f;
		current_CheckPoint++;
		// Total = checkpoints still present plus those passed; for example, the second pass with 3
		// remaining shows (2 / 5).
		total_CheckPoint = Flying_ItemManager.GetTypeCount(eFlying_ObjectType.CHECK_POINT) + current_CheckPoint;
	}

	public void OnDistance(int distance)
	{
		// Once the distance goal is reached, later progress updates cannot replace the completion
		// message.
		if (state == State_Message.DISTANCE_COMPLETE)
			return;
		state = State_Message.DISTANCE_UPPER;
		delayAni = 0.0f;
		current_distance = distance;
	}

	public void OnDistanceComplete(int distance)
	{
		state = State_Message.DISTANCE_COMPLETE;
		delayAni = 0.0f;
		mission_distance = distance;
	}

	public void OnNiceShot(int _sum_nice_shot)
	{
        state = State_Message.NICE_SHOT;
        delayAni = 0.0f;
        sum_nice_shot = _sum_nice_shot;
	}

	public void OnCoinUpper()
	{
		state = State_Message.COIN_UPPER;
		delayAni = 0.0f;
	}

	public void SetMessage(string msg)
	{
		originMsg = msg;
	}
}
