using UnityEngine;

[ExecuteInEditMode()]
public class ShakeBone : MonoBehaviour {

	/// <summary>
	/// Holds state only; all its methods are empty.
	/// </summary>
	public float gravity = 9.0f;

	Vector3 m_localPos = Vector3.zero;
	Vector3 m_localRot = Vector3.zero;

	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
	}

	public void Reposition()
	{
	}
}
