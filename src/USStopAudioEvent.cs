using UnityEngine;

[USequencerEvent("Audio/Stop Audio")]
[USequencerFriendlyName("Stop Audio")]
public class USStopAudioEvent : USEventBase 
{	
	/// <summary>
	/// Stops the AudioSource on the affected object. A missing object or missing source does
	/// nothing.
	/// </summary>
	public override void FireEvent()
	{	
		// If there is no object to affect, then we can't do anything.
		if(!AffectedObject)
		{
			return;
		}
		
		// If our affected object doesn't have an audio source, then we can't do anything.
		AudioSource asource = AffectedObject.GetComponent<AudioSource>();
		if(!asource)
		{
			return;
		}
		
		// Stop the audio source.
		asource.Stop();
	}
	
	/// <summary>
	/// Nothing to do per frame.
	/// </summary>
	public override void ProcessEvent(float deltaTime)
	{
	}
}
