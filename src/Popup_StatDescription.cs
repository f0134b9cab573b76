/*
 * Popup with no behavior of its own; its per-frame update only runs PopupAnimation's.
 */
using LitJson;
using Shared;
using UnityEngine;

public class Popup_StatDescription : PopupAnimation
{
	public Popup_StatDescription()
	{
	}

	protected override void Update()
	{
		base.Update();
	}
}
