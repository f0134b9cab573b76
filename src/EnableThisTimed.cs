/*
 * Deactivates its own GameObject enableTime seconds after starting or being enabled, waiting in
 * scaled game time.
 */
using UnityEngine;
using System.Collections;

public class EnableThisTimed : MonoBehaviour {
	public float enableTime = 5f;

	// Use this for initialization
	void Start () {
		StartCoroutine(SetEnalbe());
	}
	
	void OnEnable () {
		StartCoroutine(SetEnalbe());
	}

	IEnumerator SetEnalbe() {
		yield return new WaitForSeconds(enableTime);
		
		gameObject.SetActive(false);
	}
}
