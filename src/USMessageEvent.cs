using UnityEngine;

[USequencerEvent("Debug/Log Message")]
[USequencerFriendlyName("Log Message")]
public class USMessageEvent : USEventBase 
{
	public string message = "Default Message";
	
	/// <summary>
	/// Firing writes the message to the log; neither handler changes anything in the scene.
	/// </summary>
	public override void FireEvent()
	{
		Debug.Log(message);
	}
	
	public override void ProcessEvent(float deltaTime)
	{
	}
}
