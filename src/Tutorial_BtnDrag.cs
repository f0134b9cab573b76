/*
 * Resets the tween's path to fixed right-to-left endpoints on each enable; SetLandingDrag replaces
 * them until the next enable.
 */
using UnityEngine;

public class Tutorial_BtnDrag : MonoBehaviour
{
	public TweenPosition tween;
	readonly Vector3 defaultFrom = new Vector3(140,-25,0);
	readonly Vector3 defaultTo = new Vector3(-190,-25,0);

	void Start()
	{
		
	}

	void OnEnable()
	{
		tween.from = defaultFrom;
		tween.to = defaultTo;
	}

	public void SetLandingDrag(Vector3 from, Vector3 to)
	{
		tween.from = from;
		tween.to = to;
	}
}
