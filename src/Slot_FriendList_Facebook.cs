using UnityEngine;

/// <summary>
/// Row type for friends from the social platform; it behaves like the base row.
/// </summary>
public class Slot_FriendList_Facebook : Slot_FriendList {
	
	// Use this for initialization
	void Start () {
		
	}
}
