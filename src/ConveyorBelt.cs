/*
 * Carries one Ball at a time: the first Ball that collides loses gravity and gets a trigger
 * collider. Each frame its velocity is then set to movingDirection in world space times
 * movingSpeed. Once it leaves the box's x and y extent, gravity and a solid collider come back and
 * it is released.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour {	
	/* Movement info */
	public Vector3 movingDirection = new Vector3(-1, 0, 0);
	public float movingSpeed = 10;
	
	/* Local Variables */
	GameObject ball = null;
	/// <summary>
	/// Compares the ball in belt-local space with the box center ± half size on x and y only; z is
	/// not checked.
	/// </summary>
	bool on_collider{
		get{
			if (ball != null) {
				BoxCollider col = GetComponent<BoxCollider> ();
				Vector3 k = transform.InverseTransformPoint (ball.transform.position) - col.center;
				if (Mathf.Abs (k.x) <= col.size.x / 2) {
					if (Mathf.Abs (k.y) <= col.size.y / 2) {
						return true;
					} 
				} 
				return false;
		 	}
			return false;
		}
	}


	void Start ()
	{
		tag = "ConveyorBelt";
	}
	
	void Update (){
		if (ball != null) {
			if (on_collider == true) {
				ball.rigidbody.velocity = transform.TransformDirection(movingDirection) * movingSpeed;
			} else {
				ball.rigidbody.useGravity = true;
				ball.collider.isTrigger = false;
				ball = null;
			}
		}
	}
	
	void OnCollisionEnter(Collision col){
		if (ball == null && col.gameObject.GetComponent("Ball") != null) {
			ball = col.gameObject;
		}
		if(ball != null) {
			ball.rigidbody.useGravity = false;
			ball.collider.isTrigger = true;
		}
	}
}
