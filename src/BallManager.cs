/*
 * Keeps the game's Ball components keyed by item index and switches which one is visible and
 * acting as the current ball. A switch hides every ball in ball_list and activates the chosen one.
 * Except in GetBall, it also points Ball.instance and GameManager.ball at the new ball and gives
 * it the shared trail object. Change_Ball also places the new ball, replays the idle transition
 * for its state and reattaches the buff effect whose type buffitem_type keeps across switches.
 * ball_list is created empty in Awake, so balls must be added to it before any switch can find
 * one.
 */
using UnityEngine;
using Shared;

public class BallManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static BallManager instance;
    /// <summary>
    /// Holds the last ball chosen by any of the three switch methods; Change_Ball sets it to null
    /// when the index is not in ball_list.
    /// </summary>
    public static Ball cur_ball;


    public System.Collections.Generic.Dictionary<int, Ball> ball_list;

    /// <summary>
    /// The buff effect object currently attached to cur_ball, or null when none is shown.
    /// </summary>
    GameObject BuffItem_Effect = null;
    /// <summary>
    /// Last buff type passed to Set_BuffEffect_On; Change_Ball reapplies it to each newly chosen
    /// ball, and Set_BuffEffect_Off resets it to NONE.
    /// </summary>
    eEnchantBonusType buffitem_type = eEnchantBonusType.NONE;

    bool is_download;
    int request_ball_idx;

    void Awake()
    {
        instance = this;
        ball_list = new System.Collections.Generic.Dictionary<int, Ball>();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Only the visibility and cur_ball change here; Ball.instance and GameManager.ball keep
    /// pointing at the previous ball. An unknown index returns null and leaves every ball as it
    /// was.
    /// </summary>
    public Ball GetBall(int ballIndex)
    {
        if (ball_list.ContainsKey(ballIndex))
        {
            foreach (Ball b in ball_list.Values)
            {
                b.gameObject.SetActive(false);
            }
            cur_ball = ball_list[ballIndex];
            cur_ball.gameObject.SetActive(true);

            return cur_ball;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Like GetBall, but also makes the chosen ball the global Ball.instance and GameManager.ball
    /// and gives it the trail object. An unknown index returns null and hides nothing.
    /// </summary>
    public Ball GetBall_ForReplay(int ballIndex)
    {
        if (ball_list.ContainsKey(ballIndex))
        {
            foreach (Ball b in ball_list.Values)
            {
                b.gameObject.SetActive(false);
            }
            cur_ball = ball_list[ballIndex];

            if (cur_ball != null)
            {
                cur_ball.gameObject.SetActive(true);

                Ball.instance = cur_ball;
                GameManager.ball = cur_ball;
                GameManager.ball.BallTrailObj = GameManager.ball_trail_obj;

                return cur_ball;
            }
        }

        return null;
    }

    public void Change_Ball(int ballIndex = 0)
    {
		if(Tutorial_Manager.Instance.is_tutorial == true) {
			ballIndex = 30000;
		}

		// The index used is the equipped inventory ball's item_index, or 30000 when the inventory
		// returns no ball.
		Shared.InventoryItem<Global_BallItemInfo, Global_BallItemInstance> ball_item = CommonDataCenter.m_Inventory.GetBall();
		if(ball_item == null) {
			ballIndex = 30000;
		} else {
			ballIndex = ball_item.info.item_index;
		}

        // On a miss cur_ball ends up null and nothing further happens, so the previously shown
        // ball stays visible.
        if (!ball_list.TryGetValue(ballIndex, out cur_ball))
            cur_ball = null;

        if (cur_ball != null)
        {
            foreach (Ball b in ball_list.Values)
            {
                b.gameObject.SetActive(false);
            }

            Ball.instance = cur_ball;

            // The ball is positioned before SetActive, so it appears at the returned position from
            // its first active frame.
            Vector3 BallPos = Ball.GetBallPos();
            cur_ball.transform.localPosition = BallPos;
            cur_ball.gameObject.SetActive(true);

            GameManager.ball = cur_ball;
            GameManager.ball.BallTrailObj = GameManager.ball_trail_obj;

            // Only ReadyToShot and ReadyToPut resend their transition message; any other state is
            // left untouched by the switch.
            eBallState state = Ball.instance.GetState();
            switch (state)
            {
                case eBallState.ReadyToShot:
                    {
                        //idle 설정 한번 해줌
                        Ball.instance.SendMessage(eBallMessage.Transit_ReadyToShot);
                    }
                    break;
                case eBallState.ReadyToPut:
                    {
                        //idle 설정 한번 해줌
                        Ball.instance.SendMessage(eBallMessage.Transit_ReadyToPut);
                    }
                    break;
            }

            //버프이펙트 체크
            Set_BuffEffect_On(buffitem_type);
        }
    }

    /// <summary>
    /// Stores buff_type first, so passing NONE clears the stored type but returns before hiding any
    /// effect already shown. For the four known types, the previous effect is hidden, a new one is
    /// spawned under cur_ball at its local origin and the ball's idle effect is hidden. Any other
    /// type hides the previous effect and returns without spawning one or touching the idle effect.
    /// cur_ball must be non-null for the known types.
    /// </summary>
    public void Set_BuffEffect_On(eEnchantBonusType buff_type)
    {
        buffitem_type = buff_type;
        if (buffitem_type == eEnchantBonusType.NONE) return;

        if (BuffItem_Effect)
            BuffItem_Effect.gameObject.SetActive(false);
        BuffItem_Effect = null;

        switch (buffitem_type)
        {
            case eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF:
                // A new effect is created every call after hiding the previous one, and each
                // ball switch calls this again.
                BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_POWER_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                break;
            case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF:
                BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_MENTAL_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                break;
            case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF:
                BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_IMPACT_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                break;
            case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF:
                BuffItem_Effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_CONTROL_BALL, Vector3.zero, Vector3.zero, cur_ball.gameObject, false);
                break;
            default:
                return;
        }

        if (BuffItem_Effect != null)
            BuffItem_Effect.transform.localPosition = Vector3.zero;

        if(cur_ball.ballEffect.idleEffect != null)
            cur_ball.ballEffect.idleEffect.SetActive(false);
    }

    /// <summary>
    /// Hides the buff effect and forgets its type, so later ball switches add none, then shows the
    /// ball's idle effect again; cur_ball must be non-null.
    /// </summary>
    public void Set_BuffEffect_Off()
    {
        if (BuffItem_Effect)
            BuffItem_Effect.gameObject.SetActive(false);
        BuffItem_Effect = null;
        buffitem_type = eEnchantBonusType.NONE;

        if (cur_ball.ballEffect.idleEffect != null)
            cur_ball.ballEffect.idleEffect.SetActive(true);
    }

}
