///
/// Desc : Inhaler Script
/// 
using UnityEngine;

/// <summary>
/// Inhaler .
/// </summary>
public class Inhaler : MonoBehaviour
{	
	eInhalerState state;

	private GameObject ball;
	private Vector3 enterPos;

	public Collider targetCollider;
	public GameObject exitObject;
	public float movingSpeed = 10.0f;
	public float exitSpeed = 10.0f;

	// Use this for initialization
	void Start ()
	{
		// States run NONE, ENTER, MOVING, EXIT, then back to NONE, and ball is set only while a
		// transit is in progress.
		state = eInhalerState.NONE;
		ball = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(state)
		{
		case eInhalerState.NONE: break;
		case eInhalerState.ENTER:
			// The direction comes from the fixed contact point enterPos, so the velocity stays
			// constant while the ball heads in.
			ball.rigidbody.velocity = movingSpeed * (transform.position - enterPos).normalized;
			// The snap radius shrinks as speed rises. At movingSpeed 10 the ball is snapped once
			// within 10 units.
			if( (transform.position - ball.transform.position).magnitude < 100.0f/movingSpeed ){
				ball.transform.position = transform.position;
				state = eInhalerState.MOVING;
			}
			break;
		case eInhalerState.MOVING:
			ball.rigidbody.velocity = movingSpeed * (exitObject.transform.position - transform.position).normalized;
			if( (exitObject.transform.position - ball.transform.position).magnitude < 100.0f/movingSpeed ){
				ball.transform.position = exitObject.transform.position;
				state = eInhalerState.EXIT;
			}
			break;
		case eInhalerState.EXIT:
			ball.collider.isTrigger = false;
			ball.rigidbody.useGravity = true;
			// As a velocity change, this cancels the current velocity and leaves the ball moving
			// at exitSpeed along the exit object's forward axis.
			ball.rigidbody.AddForce(-ball.rigidbody.velocity + exitSpeed * exitObject.transform.forward, ForceMode.VelocityChange);
			state = eInhalerState.NONE;
			ball = null;
			break;
		}		
	}

	/// <summary>
	/// 해당 Inhaler에 볼이 부딪혔을때 시작되는 코드
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionEnter(Collision col)
	{
		ball = col.gameObject;
		if (ball != null)
		{
			// Whatever collides is treated as the ball. Turning it into a trigger with gravity off
			// lets it pass through geometry along the scripted path.
			ball.collider.isTrigger = true;
			ball.rigidbody.useGravity = false;

			enterPos = col.transform.position;

			ball.rigidbody.velocity = movingSpeed * (transform.position - ball.transform.position).normalized;

			state = eInhalerState.ENTER;
		}
	}
}
