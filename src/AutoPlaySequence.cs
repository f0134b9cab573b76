using UnityEngine;

/// <summary>
/// Plays the sequence once, delay seconds after start. The timer uses scaled time.
/// </summary>
public class AutoPlaySequence : MonoBehaviour
{
	public float delay = 1.0f;
	public USSequencer sequence;
	
	private float currentTime;
	private bool hasPlayed;

	// Use this for initialization
	void Start ()
	{
		// Just for sanity's sake, check to make sure the sequence object is assigned before we try to do anything.
		if( !sequence ) return;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Prevents replaying after the first Play.
		if(hasPlayed) return;
		
		currentTime += Time.deltaTime;

		// Play once the delay has elapsed, provided the sequence object has been assigned.
		if( currentTime >= delay && sequence )
		{
			// An unassigned sequence keeps the timer running, and it plays once assigned.
			sequence.Play();
			hasPlayed = true;
		}
	}
}
