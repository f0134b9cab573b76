/*
 * Makes a bone sway like a spring. In LateUpdate, a simulated point, dynamicPos, is pulled toward
 * a rest target targetDistance along boneAxis by stiffness, mass, damping and gravity, and the
 * bone is then aimed at that point. The first frame, and Reposition, place the point on the target
 * so the bone starts at rest.
 */
using UnityEngine;

public class JiggleBone : MonoBehaviour {
	public  bool   debugMode        ;
	public  float  bGravity         ;

	private		bool m_bInitialized ;

	private 	Vector3 dynamicPos  = new Vector3(0, 0, 0);

	private 	Vector3 boneAxis	= new Vector3(0, 1, 0);
	private 	float			  targetDistance = 0.3f;
	public 		Vector3 boneRotate	= new Vector3(0, 0, 0);
	public 		float 	bStiffness	= 0.2f;
	public 		float 	bMass 		= 2.0f;
	public 		float 	bDamping 	= 0.001f;

	
	Vector3 force = new Vector3 (0, 0, 0);
	Vector3 acc = new Vector3 (0, 0, 0);
	Vector3 vel = new Vector3 (0, 0, 0);

	void LateUpdate()
	{
		if( !m_bInitialized )
		{
			// The rotation is cleared before the target is computed, so the previous frame's aim
			// does not feed into the rest direction.
			this.transform.rotation = new Quaternion();
			Vector3 newDir   = this.transform.TransformDirection(new Vector3(boneAxis.x * targetDistance, boneAxis.y * targetDistance, boneAxis.z * targetDistance));
			Vector3 axisPos  = this.transform.position + newDir;
			dynamicPos = axisPos;
			this.transform.LookAt(axisPos, this.transform.TransformDirection(new Vector3(-0.1f, 0, 0)));
			this.transform.Rotate(boneRotate);
			m_bInitialized = true;
		}
		else
		{
			this.transform.rotation = new Quaternion();
			Vector3 newDir   = this.transform.TransformDirection(new Vector3(boneAxis.x * targetDistance, boneAxis.y * targetDistance, boneAxis.z * targetDistance));
			Vector3 tempTen	 = this.transform.TransformDirection(new Vector3(-0.1f, 0, 0));
			Vector3 axisPos  = this.transform.position + this.transform.TransformDirection(new Vector3(boneAxis.x * targetDistance, boneAxis.y * targetDistance, boneAxis.z * targetDistance));

			// This caps the lag: a point 1.0 away is moved to 0.8 away before the spring step, and
			// within 0.2 it is left alone.
			if((dynamicPos - axisPos).magnitude > 0.2f)
			{
				dynamicPos -= (dynamicPos - axisPos) * 0.2f;
			}

			force.x = (axisPos.x - dynamicPos.x) * bStiffness;
			
			acc.x = force.x/bMass;
			
			vel.x += acc.x * (1-bDamping);

			force.y = (axisPos.y - dynamicPos.y) * bStiffness;
			// Gravity is applied at one tenth of bGravity, only on Y.
			force.y -= bGravity/10;
			
			acc.y = force.y /bMass;
			
			vel.y += acc.y * (1-bDamping);
			
			force.z = (axisPos.z - dynamicPos.z) * bStiffness;
			
			acc.z = force.z /bMass;
			
			vel.z += acc.z * (1-bDamping);
			
			// Each step is applied once per LateUpdate with no Time.deltaTime factor, so the
			// motion's speed follows the frame rate.
			dynamicPos += vel + force;

			this.transform.LookAt(dynamicPos, tempTen);
			// boneRotate is added after the look-at as a local offset in degrees.
			this.transform.Rotate(boneRotate); 
		}
	}
	
	/// <summary>
	/// Snaps the spring point back onto the target, as on the first frame. Call it after the object
	/// jumps so the bone does not swing across the gap.
	/// </summary>
	public void Reposition()
	{		
		this.transform.rotation = new Quaternion();
		Vector3 newDir   = this.transform.TransformDirection(new Vector3(boneAxis.x * targetDistance, boneAxis.y * targetDistance, boneAxis.z * targetDistance));
		Vector3 axisPos  = this.transform.position + newDir;
		dynamicPos = axisPos;
		this.transform.LookAt(axisPos, this.transform.TransformDirection(new Vector3(-0.1f, 0, 0)));
		this.transform.Rotate(boneRotate);
	}	
}
