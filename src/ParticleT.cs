using UnityEngine;

/// <summary>
/// Holds off a legacy ParticleEmitter until StartPlaytime seconds after Start, then turns emission
/// on once.
/// </summary>
public class ParticleT : MonoBehaviour
{

    public float StartPlaytime;
    bool bPlay;
    ParticleEmitter particle;
	float fTime;
    
    // Use this for initialization
	void Start () {
        particle = transform.GetComponent<ParticleEmitter>();
        particle.emit = false;
	}
	
	// Update is called once per frame
	void Update () {
		fTime += Time.deltaTime;

		if (fTime >= StartPlaytime)
		{
			// bPlay limits this to once, so emission is switched on a single time and not again
			// each frame.
			if (bPlay != true)
			{
				particle.emit = true;
				bPlay = true;
			}
			
		}
	}
}
