/*
 * Keeps the ball objects keyed by item index and makes one of them the active ball. GetBall and
 * GetBall_ForReplay hide every ball and show the requested one. Change_Ball picks the inventory's
 * equipped ball, moves it to the current ball position, publishes it to Ball_AI.instance and
 * GameManager_AI.ball, and re-sends its ready state. Buff effects are cached per buff type,
 * attached to the current ball, and swapped with the ball's idle effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class BallManager_AI : MonoBehaviour
{
	public static BallManager_AI  instance;
	public static Ball_AI cur_ball;
	
	/// <summary>
	/// Keyed by ball item index. Awake empties it.
	/// </summary>
	public Dictionary<int, Ball_AI> ball_list = new Dictionary<int, Ball_AI>();
	/// <summary>
	/// Effects are cached by buff type, so each prefab is generated once and then reused.
	/// </summary>
	Dictionary<int, GameObject> effect_list = new Dictionary<int, GameObject>();

	//--- Buff.
	GameObject BuffItem_Effect; // 현재 활성화된 버프 이팩트 
	/// <summary>
	/// Holds the last buff type requested, with NONE meaning no buff. Change_Ball re-applies it to
	/// each newly chosen ball.
	/// </summary>
	eEnchantBonusType buffitem_type;
	//---

    bool is_download = false;
    int request_ball_idx = 0;

    void Awake()
    {
		instance = this;
		ball_list.Clear();
		
	}
	void OnDestroy()
	{
		instance = null;
	}
	/// <summary>
	/// For an unknown index this returns null and leaves every ball's active state unchanged.
	/// Unlike GetBall_ForReplay, it does not update Ball_AI.instance or GameManager_AI.ball.
	/// </summary>
	public Ball_AI GetBall(int ballIndex)
	{
		if (ball_list.ContainsKey(ballIndex))
		{
			foreach (Ball_AI ball in ball_list.Values)
			{
				ball.gameObject.SetActive(false);
			}			
		
			cur_ball = ball_list[ballIndex];


			cur_ball.gameObject.SetActive(true);
			return cur_ball;
		}

		return null;
	}

	/// <summary>
	/// Works like GetBall but also publishes the ball as Ball_AI.instance and GameManager_AI.ball
	/// and attaches the shared trail object.
	/// </summary>
	public Ball_AI GetBall_ForReplay(int ballIndex)
	{
		if (ball_list.ContainsKey(ballIndex))
		{
			foreach (Ball_AI ball in ball_list.Values)
			{
				ball.gameObject.SetActive(false);
			}
			
			cur_ball = ball_list[ballIndex];

            if (cur_ball != null)
            {
                cur_ball.gameObject.SetActive(true);
                Ball_AI.instance = cur_ball;
                GameManager_AI.ball = cur_ball;
                GameManager_AI.ball.BallTrailObj = GameManager_AI.ball_trail_obj;
                return cur_ball;
            }
		}

		return null;
    }

	public void Change_Ball(int ballIndex = 0)
	{

		if( Tutorial_Manager.Instance.is_tutorial )
		{
			ballIndex = 30000;
		}

		// 볼 고르면 다 갱신되게 바뀜 20.03.02 (공 자동 수정)
		var itemWrappper = CommonDataCenter.m_Inventory.GetBall();
		// The ball that is used is always the one currently equipped in the inventory.
		ballIndex = itemWrappper.info.item_index;
		// END 볼 고르면 다 갱신되게 바뀜 20.03.02 (공 자동 수정)

		if (ball_list.ContainsKey(ballIndex))
		{
			if (cur_ball != ball_list[ballIndex])
			{
				cur_ball = ball_list[ballIndex];
			}
		}
		else
		{
			// If the equipped ball is not registered, cur_ball becomes null and every ball keeps
			// its current active state.
			cur_ball = null;
		}

        if (cur_ball != null)
        {
            foreach (Ball_AI ball in ball_list.Values)
            {
                ball.gameObject.SetActive(false);
            }

            Ball_AI.instance = cur_ball;

            // Ball_AI.instance already points at the new ball here, so it is moved to the position
            // GetBallPos now reports.
            Vector3 pos = Ball_AI.GetBallPos();
            cur_ball.transform.localPosition = pos;

            cur_ball.gameObject.SetActive(true);

            GameManager_AI.ball = cur_ball;
            GameManager_AI.ball.BallTrailObj = GameManager_AI.ball_trail_obj;

            // The new ball is re-sent its ready transition so it enters the same ready state.
            // Other states send no message.
            switch (Ball_AI.instance.GetState())
            {
                case eBallState.ReadyToShot:
                    Ball_AI.instance.SendMessage(eBallMessage.Transit_ReadyToShot);
                    break;
                case eBallState.ReadyToPut:
                    Ball_AI.instance.SendMessage(eBallMessage.Transit_ReadyToPut);
                    break;
            }
            Set_BuffEffect_On(buffitem_type);
        }
	}

    //
    //  BuffItem Effect Function.
    //---------------------------------------------------

    public void Set_BuffEffect_On(eEnchantBonusType buff_type) //버프에 맞는 이팩트 생성 & 활성화 
    {
        buffitem_type = buff_type;
        if (buffitem_type == eEnchantBonusType.NONE)
            return;

        if (effect_list.ContainsKey((int)buffitem_type))
        {
            BuffItem_Effect = effect_list[(int)buffitem_type];
            BuffItem_Effect.gameObject.SetActive(true);
            BuffItem_Effect.transform.parent = cur_ball.transform;
            
        }
        else
        {
            switch(buffitem_type)
            {
                //방향
                case eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF:
                    BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_POWER_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                    break;
                //거리
                case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF:
                    BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_MENTAL_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                    break;
                //타점
                case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF:
                    BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_IMPACT_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                    break;
                //폭
                case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF:
                    BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_CONTROL_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                    break;
                default:
                    return;
            }

            if (BuffItem_Effect != null)
            {
                BuffItem_Effect.transform.localPosition = Vector3.zero;
                effect_list.Add((int)buffitem_type, BuffItem_Effect);
            }
        }

        if (cur_ball.ballEffect.idleEffect != null)
        {
            cur_ball.ballEffect.idleEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the active buff effect and restores the idle effect. The effect stays in effect_list
    /// so it can be reused later.
    /// </summary>
    public void Set_BuffEffect_Off()
    {
        if (BuffItem_Effect)
        {
            BuffItem_Effect.gameObject.SetActive(false);
        }
        BuffItem_Effect = null;
        buffitem_type = eEnchantBonusType.NONE;

        if (cur_ball.ballEffect.idleEffect != null)
        {
            cur_ball.ballEffect.idleEffect.SetActive(true);
        }
    }
}
