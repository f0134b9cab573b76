/*
 * Releases the ball held by a robot hand at a set time in the parent's Machin_01 animation.
 */
using UnityEngine;

public class RobotHand : Flying_Object
{
	public GameObject parent;

	public Ball ball;

	public MeshCollider handCollider;

	private AnimationState aniState;

	private void Start()
	{
		base.tag = "RobotHand";
		if (parent != null)
		{
			aniState = parent.animation["Machin_01"];
		}
	}

	private void Update()
	{
		if (parent != null && ball != null)
		{
			AnimationState animationState = this.aniState;
			if (parent.animation.isPlaying)
			{
				if (animationState != null)
				{
					// At 3.65 s the ball is moved under InGameObjects, made physical and pushed
					// down, and the hand collider is turned off. From 7 s the collider is on
					// again.
					if (ball.isRobotHandWarking && animationState.time >= 3.65f)
					{
						ball.transform.parent = GameObject.Find("InGameObjects").transform;
						ball.rigidbody.WakeUp();
						ball.rigidbody.isKinematic = false;
						ball.isRobotHandWarking = false;
						ball.rigidbody.velocity = new Vector3(0.01f, -2.5f, 0.01f);
						this.handCollider.enabled = false;
					}
					else if (animationState.time >= 7f)
					{
						this.handCollider.enabled = true;
					}
				}
			}
		}
	}
}
