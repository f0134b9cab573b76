using UnityEngine;

/// <summary>
/// Warp exit marker; it is found through Flying_ItemManager and only its transform and sub_type are
/// read.
/// </summary>
public class WarpOut : Flying_Object {

	void OnTriggerEnter(Collider other)
	{
	}

	// Update is called once per frame
	void Update () {
	}
}
