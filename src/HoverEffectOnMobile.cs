/*
 * Shows Effect while a press that started on this object's collider is held. Each frame it
 * raycasts from the pointer through the current UI camera, and releasing the button anywhere turns
 * the effect off.
 */
using UnityEngine;

public class HoverEffectOnMobile : MonoBehaviour {

	public GameObject Effect;

	// for mobile effect
	private bool isTouch = false;

	void Update () {
		
		if(UICamera.currentCamera == null) {
			return;
		}
		
		Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);

		foreach(RaycastHit hit in hits) {
			if(hit.collider != null && hit.collider == gameObject.collider) {
				if(Input.GetMouseButtonDown(0))
				{
					isTouch = true;
				}
				
				break;
			}
		}		
		
		if(Input.GetMouseButtonUp(0)) {
			isTouch = false;
		}
		
		if(Effect != null) 
		{
			if(isTouch) {
				Effect.SetActive(true);
			}
			else {
				Effect.SetActive(false);
			}
		}
	}
	
	void OnEnable()
	{
		// If the object was disabled mid-press, Update would miss the release, so the flag is
		// cleared on enable.
		isTouch = false;
	}
}
