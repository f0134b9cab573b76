using UnityEngine;

/// <summary>
/// Holds the description label shown over a locked match slot.
/// </summary>
public class PVP_MatchUnlock : MonoBehaviour {
	[SerializeField] public UILabel text_UnlockDesc;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetDesc(string str)
	{
		text_UnlockDesc.text = str;
	}
}
