/*
 * Makes sure each object with this component has a collider, adding a BoxCollider when none
 * exists, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class BoneCollider : MonoBehaviour {
	
	void Awake() {
		if (GetComponent<Collider>() == null)
			gameObject.AddComponent<BoxCollider>();
	}
}
