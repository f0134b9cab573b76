/*
 * When fired, saves the affected object's current parent in originalParent and puts the object
 * under parentObject. ProcessEvent does nothing each frame.
 */
using UnityEngine;

[USequencerEvent("Custom/Attach Detach To Parent")]
[USequencerFriendlyName("Attach Detach Object To Parent")]
public class USAttachDetachToParentEvent : USEventBase
{
	public Transform parentObject;
	private Transform originalParent;

	public override void FireEvent()
	{
		// Store the parent.
		originalParent = AffectedObject.transform.parent;
		// Change Parent
		AffectedObject.transform.parent = parentObject;
	}

	public override void ProcessEvent( float deltaTime )
	{

	}
}
