/*
 * Drives a caddie companion through a message-driven state machine. OnMessage maps each
 * eCaddieMessage to a state, OnEnter picks the clip, trail and placement for that state, and
 * OnUpdate moves the caddie each frame. Start must run first: it caches the Animation component,
 * maps eCaddieAnimation values to clip names and finds the optional effect child before entering
 * IDLE. The flight states chase the ball through Ball.GetBallPos with one damped velocity that
 * carries over from state to state. The intro and ready states place the caddie relative to
 * GameManager's shot position, and the score states place it relative to the main character.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Shared;


public class Caddie : StateMachine<eCaddieState, eCaddieMessage>
{
	private Animation m_animation;
	/// <summary>
	/// Holds the last clip requested while no Animation component is cached; the play methods write
	/// it instead of playing.
	/// </summary>
	private eCaddieAnimation m_initAnimation = eCaddieAnimation.IDLE;
	private eCaddieAnimation m_curAnimClip = eCaddieAnimation.IDLE; // 현재 Caddie Animation
	/// <summary>
	/// Filled in Start, where enum value i maps to the i-th clip in the Animation component's
	/// enumeration order, so the clip order on the component decides which clip each
	/// eCaddieAnimation plays.
	/// </summary>
	private Dictionary<eCaddieAnimation, string> m_animations = null;

	/// <summary>
	/// Shared by START_FLY, FLYING, END_FLY, LAND and CHASE_BALL. Each frame it moves the caddie,
	/// is multiplied by 0.9 and then gets that state's steering acceleration, so speed carries
	/// across state changes.
	/// </summary>
	private Vector3 m_velocity = Vector3.zero;

	public int caddie_index;

    private TrailRenderer trailRender;
	private GameObject nsEffectObject;

    // Use this for initialization
    void Start()
    {
		m_animation = this.animation;
        m_animations = new System.Collections.Generic.Dictionary<Shared.eCaddieAnimation, string>();

        int i = 0;

		foreach (AnimationState s in m_animation) {
			m_animations.Add ((eCaddieAnimation)i, s.name);
			i++;
		}

		for (int child_Idx = 0; child_Idx < this.transform.childCount; ++child_Idx)
		{
			Transform t = this.transform.GetChild (child_Idx);

			if (t != null)
			{
				for (int granChild_Idx = 0; granChild_Idx < t.childCount; ++granChild_Idx)
				{
					Transform tGarndChild = t.GetChild (granChild_Idx);

					if (tGarndChild != null && tGarndChild.name.Equals ("pet_NS_EF") )
					{
						nsEffectObject = tGarndChild.gameObject;
						// The break leaves only the inner loop, so the outer loop keeps scanning
						// and a match under a later child replaces an earlier one.
						break;
					}
				}
			}
		}

		// rendering
		trailRender = GetComponent<TrailRenderer>();

		Initialize (eCaddieState.IDLE, true);
    }

	/// <summary>
	/// Animation 실행
	/// </summary>
	/// <param name="ani">Animation.</param>
	/// <param name="speed">Speed.</param>
	public void PlayAnimation (Shared.eCaddieAnimation ani, float speed = 1f)
	{
		// Without an Animation component nothing plays and the request is only remembered; clips
		// missing from the map are ignored.
		if( m_animation == null )
		{
			m_initAnimation = ani;
		}
		else if( m_animations.ContainsKey( ani ) )
		{
			m_animation.Rewind();

			// Speed is written only when it differs from 1, so a clip keeps any speed set on an
			// earlier call.
			if(speed != 1f)
			{
				m_animation[m_animations[ani]].speed = speed;
			}

			m_animation.Play( m_animations[ani] );

			// CurAnimation 변경 
			m_curAnimClip = ani;
		}
	}
	public void PlayAnimationWithOffset (Shared.eCaddieAnimation ani, float time_offset )
	{
		if( m_animation == null )
		{
			m_initAnimation = ani;
		}
		else
		{
			// There is no ContainsKey check here, so ani must have a mapped clip or the dictionary
			// lookup throws KeyNotFoundException; time_offset sets where playback starts in the
			// clip.
			m_animation [m_animations [ani]].time = time_offset;
			m_animation.Play( m_animations[ani]);
			m_curAnimClip = ani;
		}
	}
	/// <summary>
	/// Caddie가 캐딜 모드 전환시 자연스럽게 Animation이 이동하도록 CrossFade 추가
	/// </summary>
	/// <param name="ani">Animation.</param>
	/// <param name="speed">Speed.</param>
	public void CrossFadeAnimation (Shared.eCaddieAnimation ani, float speed = 1f)
	{
		if( m_animation == null )
		{
			m_initAnimation = ani;
		}
		else
		{
			if(speed != 1f)
			{
				m_animation[m_animations[ani]].speed = speed;
			}
			// The lookup is unchecked here too, which is why START_FLY checks ContainsKey before
			// asking for START.
			m_animation.CrossFade( m_animations[ani] );
			m_curAnimClip = ani;
		}
	}
	
	/// <summary>
	/// Reports only whether an Animation component was cached, not whether a clip is running.
	/// </summary>
	public bool IsPlaying()
	{
		if (m_animation == null) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Length of the last clip started through these methods. IDLE_FLYING and START_FLY compare it
	/// with the time spent in the state to know when their clip has ended, so a length of 0 lets
	/// them leave almost at once.
	/// </summary>
	public float GetAnimationLength()
	{
		if( m_animation == null )
		{
			return 0.0f;
		}
		else
		{
			return m_animation[m_animations[m_curAnimClip]].length;
		}
	}

	public bool IsHave( eCaddieAnimation ani )
	{
		if (m_animation == null)
		{
			return false;
		}
		
		if ( true == m_animations.ContainsKey( ani ) )
		{
			return true;
		}
		
		return false;
	}

	//-- FSM Methods ----------------------------------------------

	protected override void OnEnter(eCaddieState state)
	{
		// Without a TrailRenderer only the trail steps are skipped. Every
		// state starts with the trail off and the flight states turn it back on.
		if (trailRender != null)
			trailRender.enabled = false;

		switch ( state )
		{
		case eCaddieState.IDLE:
			if( nsEffectObject != null ) nsEffectObject.SetActive( false );
			PlayAnimation( eCaddieAnimation.IDLE, 1f );
			break;

		case eCaddieState.IDLE_FLY:
			PlayAnimation (eCaddieAnimation.IDLE, 1f);
			break;

		case eCaddieState.IDLE_FLYING:
			PlayAnimation (eCaddieAnimation.BASIC_1, 1f);
			break;

		case eCaddieState.INTRO:
			PlayAnimation (eCaddieAnimation.ENTER_1, 2f);

			// Same offset as in READY_TO_FLY, turned by GameManager.current_angle and lifted 0.3,
			// so the intro starts the caddie where the ready state later holds it.
			Vector3 introPos = NSUtils.RotateVectorYAxis (new Vector3 (-0.8f, 0.2f, -0.6f), GameManager.current_angle);
			introPos.y += 0.3f;
			transform.position = GameManager.shot_start_pos + introPos;
			transform.LookAt (GameManager.shot_start_pos);
			break;

		case eCaddieState.READY_TO_FLY:			
			CrossFadeAnimation( eCaddieAnimation.IDLE, 1f );
			break;

		case eCaddieState.POWER_GAUGE:
			PlayAnimation( eCaddieAnimation.IDLE, 1f );
			break;

		case eCaddieState.START_FLY:
			// The effect child appears only for a perfect shot; IDLE and LAND hide it again.
			if ( nsEffectObject != null && GameManager.is_perfect_shot )
				nsEffectObject.SetActive( true );

			// Caddies without a START clip go straight to FLY.
			if (m_animations.ContainsKey (eCaddieAnimation.START)) {
				CrossFadeAnimation( eCaddieAnimation.START, 2f );
			} else {
				PlayAnimation (eCaddieAnimation.FLY, 1f);
			}
			if (trailRender != null) trailRender.enabled = true;
			break;

		case eCaddieState.FLYING:			
			PlayAnimation( eCaddieAnimation.FLY, 1f );
			if (trailRender != null) trailRender.enabled = true;
			break;

		case eCaddieState.END_FLY:
			PlayAnimation( eCaddieAnimation.FLY, 1f );
			if (trailRender != null) trailRender.enabled = true;
			break;

		case eCaddieState.LAND:
			if( nsEffectObject != null ) nsEffectObject.SetActive( false );
			PlayAnimation( eCaddieAnimation.IDLE, 1f );
			if (trailRender != null) trailRender.enabled = true;
			break;

		case eCaddieState.BIRDIE:
		case eCaddieState.PAR:
			PlayAnimation( eCaddieAnimation.PAR, 1f );

			Vector3 parPos = GameManager.mainChar.GetCurrentCharacterPos();
			Vector3 parOffset = new Vector3( 0.7f, 1f, 0f );
			// The offset (0.7, 1, 0) is turned by the negated character yaw in radians and added
			// to the character position; the caddie then takes the character's rotation. BOGEY
			// uses the same placement.
			parOffset = NSUtils.RotateVectorYAxis( parOffset, -GameManager.mainChar.GetCurrentCharacterRotation().y * Mathf.Deg2Rad );
			transform.position =  parPos + parOffset;
			transform.eulerAngles = GameManager.mainChar.GetCurrentCharacterRotation();

			if(CommonDataCenter.GetCharacterDetail() != null && CommonDataCenter.GetCharacterDetail().caddie_instance != null)
			{
				// Two pairs of caddie item indices each get an extra effect attached to a named
				// child of this object; FindChild must find that child, or reading gameObject from
				// null throws.
				if(CommonDataCenter.GetCharacterDetail().caddie_instance.item_index == 6030 || CommonDataCenter.GetCharacterDetail().caddie_instance.item_index == 6031)
				{
					EffectGenerator.GenerateEffectPrefab(eInGameEffect.CADDIE_PHOENIX_PAR, transform.position - new Vector3(0.0f, 0.0f, -0.5f), Vector3.zero, gameObject.transform.FindChild("Dummy001").gameObject, false);
				}
				else if(CommonDataCenter.GetCharacterDetail().caddie_instance.item_index == 6015 || CommonDataCenter.GetCharacterDetail().caddie_instance.item_index == 6016)
				{
					EffectGenerator.GenerateEffectPrefab(eInGameEffect.CADDIE_SEAHORSE_PAR, transform.position - new Vector3(0.0f, 0.0f, -0.5f), Vector3.zero, gameObject.transform.FindChild("body").gameObject, false);
				}
			}

			break;
			
		case eCaddieState.BOGEY:
			PlayAnimation( eCaddieAnimation.BOGGY, 1f );
			
			Vector3 bogeyPos = GameManager.mainChar.GetCurrentCharacterPos();
			Vector3 bogeyOffset = new Vector3( 0.7f, 1f, 0f );
			bogeyOffset = NSUtils.RotateVectorYAxis( bogeyOffset, -GameManager.mainChar.GetCurrentCharacterRotation().y * Mathf.Deg2Rad );
			transform.position =  bogeyPos + bogeyOffset;
			transform.eulerAngles = GameManager.mainChar.GetCurrentCharacterRotation();
			break;
			
		case eCaddieState.CHASE_BALL:
			PlayAnimation( eCaddieAnimation.IDLE, 1f );
			if (trailRender != null) trailRender.enabled = true;
			break;
		}
	}

	protected override void OnUpdate()
	{
		eCaddieState state = GetState();
		
		float off_y = 0.3f;		// 캐디의 높이 

		switch ( state )
		{
		case eCaddieState.IDLE:
			break;

		case eCaddieState.IDLE_FLY:
			// After 2 seconds in this state, each frame has a 10 in 1000 chance to switch. At 60
			// frames per second that averages about 100 frames, near 1.7 more seconds.
			if ( GetElapsedTimeInState() > 2.0f && UnityEngine.Random.Range(0, 1000) < 10 )
			{
				SetState( eCaddieState.IDLE_FLYING );
			}
			break;

		case eCaddieState.IDLE_FLYING:
			if ( GetElapsedTimeInState() > GetAnimationLength())
			{
				SetState( eCaddieState.IDLE_FLY );
			}
			break;

		case eCaddieState.INTRO:
			break;
			
		case eCaddieState.READY_TO_FLY:
			Vector3 readyPos = NSUtils.RotateVectorYAxis( new Vector3( -0.8f, 0.2f, -0.6f ), GameManager.current_angle );			
			readyPos.y += off_y;
			transform.position = GameManager.shot_start_pos+ readyPos;
			
			Quaternion readyRot = Quaternion.LookRotation (GameManager.shot_start_pos - transform.position);
			transform.rotation = Quaternion.Slerp (transform.rotation, readyRot, Time.deltaTime * 6.0f);
			break;

		case eCaddieState.POWER_GAUGE:
			break;

		case eCaddieState.START_FLY:
			// The state switch comes before the movement below, so this frame still steers toward
			// the START_FLY target.
			if( GetAnimationLength() < GetElapsedTimeInState() )
			{
				SetState( eCaddieState.FLYING );
			}

			// -- Caddie Fly -- //
			transform.Translate( m_velocity * Time.deltaTime, Space.World );
			// The damping is applied per frame rather than per second, so how fast the caddie
			// slows depends on frame rate.
			m_velocity *= 0.9f;
			
			Vector3 ball_pos = Ball.GetBallPos () + new Vector3( 0.0f, 1.0f+off_y, 0.0f);
			Vector3 ballDir = ball_pos - transform.position;
			
			// The pull grows with distance plus 10, so it stays strong near the target. At 10
			// units away the acceleration is 20 × 20.5 = 410 units per second squared toward a
			// point 1.3 above the ball.
			float dist = ballDir.magnitude + 10.0f;
			Vector3 accel = ballDir.normalized * dist * 20.5f;
			
			m_velocity += accel * Time.deltaTime;
			
			transform.LookAt( transform.position + m_velocity.normalized * 3.0f, Vector3.up );
			break;

		case eCaddieState.FLYING:
			transform.Translate( m_velocity * Time.deltaTime, Space.World );
			m_velocity *= 0.9f;

			// The target sits 1 unit along world -x and 1.3 above the ball, with a weaker gain of
			// 18.5; the caddie stays in this state until the ball leaves eBallState.Fly.
			ball_pos = Ball.GetBallPos () + new Vector3( -1.0f, 1.0f+off_y, 0.0f);
			ballDir = ball_pos - transform.position;
			
			dist = ballDir.magnitude + 10.0f;
			accel = ballDir.normalized * dist * 18.5f;
			
			m_velocity += accel * Time.deltaTime;
			
			transform.LookAt( transform.position + m_velocity.normalized * 3.0f, Vector3.up );
			
			if( Ball.GetBallState() != eBallState.Fly )
			{
				SetState( eCaddieState.END_FLY );
			}
			break;

		case eCaddieState.END_FLY:
			transform.Translate( m_velocity * Time.deltaTime, Space.World );
			m_velocity *= 0.9f;

			// Aims 5.3 above the ball with gain 11.5, and switches to LAND once the ball rolls or
			// the caddie rises faster than 5 units per second.
			ball_pos = Ball.GetBallPos () + new Vector3( 0.0f, 5.0f+off_y, 0.0f);
			ballDir = ball_pos - transform.position;

			dist = ballDir.magnitude + 10.0f;
			accel = ballDir.normalized * dist * 11.5f;
			
			m_velocity += accel * Time.deltaTime;

			transform.LookAt( ball_pos );

			if( Ball.GetBallState() == eBallState.Rolling || m_velocity.y > 5.0f )
			{
				SetState( eCaddieState.LAND );
			}
			break;

		case eCaddieState.LAND:
			transform.Translate( m_velocity * Time.deltaTime, Space.World );
			m_velocity *= 0.9f;

			ball_pos = Ball.GetBallPos () + new Vector3( 0.0f, off_y, 0.0f);
			ballDir = ball_pos - transform.position;

			// Within 2 units no pull is added and the velocity only decays. Beyond that, the
			// vertical part becomes ball_pos.y + off_y minus the caddie height, and since ball_pos
			// already includes off_y, the caddie is pulled toward 0.6 above the ball.
			if( ballDir.magnitude > 2.0f )
			{
				ballDir.y = ball_pos.y + off_y-transform.position.y;
				m_velocity += ballDir * 6.0f * Time.deltaTime;
			}

			transform.LookAt( ball_pos );
			break;

		case eCaddieState.CHASE_BALL:
			transform.Translate( m_velocity * Time.deltaTime, Space.World );
			m_velocity *= 0.9f;
			
			ball_pos = Ball.GetBallPos ();

			Vector3 charToBall = ball_pos - transform.position;
			// Crossing the direction to the ball with up gives a horizontal sideways vector, so
			// the target is 1 unit beside the ball. If the caddie is straight above the ball the
			// cross product is zero, and the target is the ball itself.
			charToBall = Vector3.Cross( charToBall, new Vector3(0.0f, 1.0f, 0.0f) );
			Vector3 charTargetPos = ball_pos + charToBall.normalized * 1.0f;

			Vector3 charToTarget = charTargetPos - transform.position;
			if( charToTarget.magnitude > 2.0f )
			{
				// The vertical aim here is 0.3 above the ball, because ball_pos carries no offset
				// in this state.
				charToTarget.y = ball_pos.y + off_y-transform.position.y;
				m_velocity += charToTarget * 6.0f * Time.deltaTime;
			}
			
			transform.LookAt( ball_pos );
			break;
		}
	}

	protected override void OnExit(eCaddieState state)
	{
		// No state needs work on exit; the next state's OnEnter turns the trail off and sets it
		// again.
		switch (state)
		{
		default:
			break;
		}
	}

	protected override void OnMessage(eCaddieMessage message)
	{
		switch (message)
		{
		case eCaddieMessage.TransitToMainLobbyIdle:
			SetState( eCaddieState.IDLE_FLY );
			break;

		case eCaddieMessage.TransitToEnter:
			SetState( eCaddieState.INTRO );
			break;

		case eCaddieMessage.TransitToShotReady:
			SetState( eCaddieState.READY_TO_FLY );
			break;

		case eCaddieMessage.TransitToPowerGauge:
			SetState( eCaddieState.POWER_GAUGE );
			break;

		case eCaddieMessage.TransitToFakeFly:
			// Trail time 0 leaves no visible trail, while time 1 keeps one second of it. Both
			// messages set the time before SetState, so START_FLY enables the trail with the new
			// value.
			if (trailRender != null) trailRender.time = 0;
			SetState( eCaddieState.START_FLY );
			break;

		case eCaddieMessage.TransitToFly:
			if (trailRender != null) trailRender.time = 1;
			SetState( eCaddieState.START_FLY );
			break;

		case eCaddieMessage.TransitToLand:
			SetState( eCaddieState.END_FLY );
			break;

		case eCaddieMessage.TransitToChaseBall:
			SetState( eCaddieState.CHASE_BALL );
			break;


		case eCaddieMessage.TransitToBirdie:
			SetState( eCaddieState.BIRDIE );
			break;

		case eCaddieMessage.TransitToPar:
			SetState( eCaddieState.PAR );
			break;

		case eCaddieMessage.TransitToBogey:
			SetState( eCaddieState.BOGEY );
			break;
		}
	}
}
