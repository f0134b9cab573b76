/*
 * Shows the on or off text that matches PVPUserLabel.enable.
 */
using UnityEngine;

public class PositionEnableBtn : MonoBehaviour
{
	public GameObject text_on;
	public GameObject text_off;

	public void Init()
	{
		text_on.SetActive(PVPUserLabel.enable);
		text_off.SetActive(!PVPUserLabel.enable);
	}
}
