/*
 * Each time the object is enabled, plays its UITweener forward.
 */
using UnityEngine;

public class EnableTweenEvent : MonoBehaviour
{
	void OnEnable()
	{
		UITweener tween = gameObject.GetComponent<UITweener>();
		if( tween != null )
		{
			tween.PlayForward();
		}
	}
}
