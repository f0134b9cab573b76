using UnityEngine;

[USequencerEvent("Debug/Log Message")]
[USequencerFriendlyName("Log Message")]
public class USMessageEvent : USEventBase 
{
	public string message = "Default Message";
	
	/// <summary>
	/// Neither handler changes anything in the scene.
	/// </summary>
	public override void FireEvent()
	{
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
