/*
 * Bounces the ball away when it hits this object, and plays a sound and a one second effect.
 */
using UnityEngine;
using System.Collections;

public class Pudding : Flying_Object {
	public GameObject Bounce_EF;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnCollisionEnter(Collision col)
	{
		Collider c = col.collider;
		Vector3 c_normal = -col.contacts[0].normal;
		if (c.gameObject.GetComponent("Ball") != null)
		{
			Ball ball = c.gameObject.GetComponent<Ball>();
			Vector3 n_velocity = ball.rigidbody.velocity;
			float len = n_velocity.magnitude;
			n_velocity.Normalize();

			// 법선벡터와 주어진 벡터를 기준으로 반사시킨 단위벡터
			Vector3 r_velocity = Vector3.Reflect(n_velocity, c_normal)+c_normal;
			r_velocity.Normalize();

			// This adds to the current velocity rather than replacing it. The added amount is the
			// reflected direction, pushed along the normal, times 1.5 times the hit speed, scaled
			// up by value percent. Speed 4 with value 20 adds 7.2.
			ball.rigidbody.AddForce(r_velocity*len*1.5f*(100+value)/100, ForceMode.VelocityChange);
			if (!Bounce_EF.activeSelf)
			{
				Bounce_EF.SetActive(true);

				StartCoroutine(GenerateBounceEffect());
			}

			SoundManager.PlayEffectSound(eEffectSound.STAGE_PUDDING, 0);
			ball.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
		}
	}

	IEnumerator GenerateBounceEffect()
	{
		yield return new WaitForSeconds(1.0f);
		
		Bounce_EF.SetActive(false);
	}
}
