using UnityEngine;

public class DestroyThisTimed : MonoBehaviour {
	public float destroyTime = 5f;

	// Use this for initialization
	void Start () {
		// Counted from Start, so disabling the object does not reset the delay.
		Destroy(gameObject, destroyTime);
	}
}
