/*
 * Watches a robot hand animation frame by frame. Part way through the clip the hand lets go of the
 * ball it is holding, and later it turns its own collider back on.
 */
using UnityEngine;
using Shared;

public class RobotHand_AI : Flying_Object {

	private const float RELEASE_TIME = 3.65f;
	private const float CLENCH_TIME = 7f;

	public GameObject parent;
	public Ball_AI ball;

	public MeshCollider handCollider;

	private AnimationState aniState;

	protected void Start ()
	{
		tag = "RobotHand";

		if (parent != null)
		{
			aniState = parent.animation["Machin_01"];
		}
	}

	protected void Update ()
	{
		if (parent != null && ball != null && parent.animation.isPlaying && aniState != null)
		{
			// At 3.65 s into the clip, a held ball is moved under InGameObjects and handed back to
			// physics with a small downward velocity. The hand collider is disabled at the same
			// moment.
			if (ball.isRobotHandWarking && aniState.time >= RELEASE_TIME)
			{
				ball.transform.parent = GameObject.Find("InGameObjects").transform;
				ball.rigidbody.WakeUp();
				ball.rigidbody.isKinematic = false;
				ball.isRobotHandWarking = false;
				ball.rigidbody.velocity = new Vector3(0.01f, -2.5f, 0.01f); // 살짝 앞으로 밀어주는 힘 첨가.
				handCollider.enabled = false;
			}
			else if (aniState.time >= CLENCH_TIME)
			{
				// From 7 s on, with no ball held, the collider is enabled again.
				handCollider.enabled = true;
			}
		}		
	}
}
