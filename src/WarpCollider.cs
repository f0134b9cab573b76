/*
 * Forwards any trigger entry to its WarpIn's EnterWarp.
 */
using UnityEngine;

public class WarpCollider : MonoBehaviour
{
	public WarpIn warp_in;

	void OnTriggerEnter(Collider other)
	{
		warp_in.EnterWarp(other);
	}
}
