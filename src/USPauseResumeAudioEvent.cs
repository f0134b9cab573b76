using UnityEngine;

[USequencerEvent("Audio/Pause Or Resume Audio")]
[USequencerFriendlyName("Pause Or Resume Audio")]
public class USPauseResumeAudioEvent : USEventBase 
{
	/// <summary>
	/// True pauses the AudioSource on fire. False calls Play instead.
	/// </summary>
	public bool pause = true;
	
	/// <summary>
	/// Acts only once, on fire. A missing object or missing AudioSource makes it a no-op.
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
		
		// Pause the audio source.
		if( pause )
		{
			asource.Pause();
		}
		// Resume.
		if( !pause )
		{
			asource.Play();
		}
	}
	
	/// <summary>
	/// Leaves the audio unchanged each frame. The state is set only in FireEvent.
	/// </summary>
	public override void ProcessEvent(float deltaTime)
	{
		// If our affected object doesn't have an audio source, then we can't do anything.
		AudioSource asource = AffectedObject.GetComponent<AudioSource>();
		if(!asource)
		{
			return;
		}

		// Already playing.
		if( asource.isPlaying )
		{
			return;
		}
	}
}
