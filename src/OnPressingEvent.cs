/*
 * Fires Event_Pressing repeatedly while a primary mouse press that began on this object's collider
 * is held. Update sets the flag on button-down when a ray from the UI camera hits this collider,
 * and clears it on any button-up. FixedUpdate runs the delegates once per physics step while the
 * flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnPressingEvent : MonoBehaviour
{
	public List<EventDelegate> Event_Pressing;

	private bool isTouch;

	void Update()
	{
		if (UICamera.currentCamera == null)
			return;

		if (Input.GetMouseButtonDown(0))
		{
			var ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
			// RaycastAll returns every collider along the ray, so this object still counts as hit
			// when another collider is in front of it.
			foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity))
			{
				if (hit.collider != null)
				{
					if (hit.collider == gameObject.collider)
						isTouch = true;
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			isTouch = false;
		}

	}

	void FixedUpdate()
	{
		if (UICamera.currentCamera == null)
			return;

		if (isTouch && Event_Pressing != null)
		{
			EventDelegate.Execute(Event_Pressing);
		}
	}
}
