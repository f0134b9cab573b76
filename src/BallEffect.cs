/*
 * Drives the particle and trail effects on a golf ball: a shot burst, an in-flight trail in normal
 * and "nice" variants, and landing bursts in normal and "nice" variants. Init must run first. It
 * caches the ParticleSystem of every child under each effect root, finds the normal trail, clones
 * the nice trail, hides the roots and sets isReady. EffectOn shows and plays one group by kind and
 * sets isPlaying; Update then counts down the shot or landing timer and calls EffectOff when it
 * runs out. EffectReset and Reset_Trail clear leftover particles and trail points.
 */
using System.Collections;
using UnityEngine;

public class BallEffect : MonoBehaviour {

    public GameObject airEffect;
    public GameObject airEffect_Nice;
    public GameObject landingEffect;
    public GameObject landingEffect_Nice;
    public GameObject shotEffect;
    public GameObject idleEffect;
    /// <summary>
    /// Init sets this to the child of airEffect that has a TrailRenderer; if several children have
    /// one, the last one found wins.
    /// </summary>
    private GameObject airTrail_Good;
    public GameObject airTrail_Nice;

    private ParticleSystem[] airParticles;
    private ParticleSystem[] airParticles_Nice;
    private ParticleSystem[] landingParticles;
    private ParticleSystem[] landingParticles_Nice;
    private ParticleSystem[] shotParticles;

    /// <summary>
    /// Init makes this copy of airTrail_Nice and parents it under airEffect_Nice. EffectOn with
    /// FEVER_END or kind 222 shows one of the pair and hides the other.
    /// </summary>
    private GameObject fakeTrail_Nice;

    /// <summary>
    /// Only Init sets isReady; isPlaying gates the countdowns in Update.
    /// </summary>
    private bool isReady = false;
    private bool isPlaying = false;

    private bool isNiceshot = false;
    /// <summary>
    /// Seconds left before Update turns the shot group off, seeded from the first shot child's
    /// duration.
    /// </summary>
    private float shotTime = 0;
    private float landingTime = 0;

    void OnEnable()
    {
        // Every enable starts with all effects hidden and only the idle effect showing.
        if(airEffect != null)       airEffect.SetActive(false);
        if(airEffect_Nice != null)  airEffect_Nice.SetActive(false);
        if(landingEffect != null)   landingEffect.SetActive(false);
        if(landingEffect_Nice != null)  landingEffect_Nice.SetActive(false);
        if(shotEffect != null)      shotEffect.SetActive(false);
        if(idleEffect != null)      idleEffect.SetActive(true);
    }

    void Update()
    {
        if(!isReady || !isPlaying)
            return;

        // Only one timer ticks per frame: while the shot effect is visible, the landing timer
        // waits.
        if (shotEffect != null && shotEffect.activeSelf)
        {
            shotTime -= Time.deltaTime;

            if (shotTime <= 0)
            {
                // EffectOff clears isPlaying for every kind, so after this the landing timer also
                // stops until the next EffectOn.
                EffectOff(1);
            }
        }
        else if (landingEffect != null && landingEffect.activeSelf || landingEffect_Nice != null && landingEffect_Nice.activeSelf)
        {
            // Runs only when the shot effect is not visible and either landing root is active;
            // both landing variants share landingTime.
            landingTime -= Time.deltaTime;

            if (landingTime <= 0)
            {
                EffectOff(3);
            }
        }
    }

    public void Init()
    {
        isReady = false;
        isPlaying = false;

        if (airEffect != null)
        {
            // Array slots match child indices. A child without a ParticleSystem leaves a null
            // slot, which every later loop skips.
            airParticles = new ParticleSystem[airEffect.transform.childCount];

            for (int i = 0; i < airEffect.transform.childCount; i++)
            {
                Transform temp = airEffect.transform.GetChild(i);

                if (temp != null)
                {
                    airParticles[i] = temp.GetComponent<ParticleSystem>();

                    if(temp.GetComponent<TrailRenderer>() != null)
                    {
                        airTrail_Good = temp.gameObject;
                    }
                }
            }

            // Roots are hidden after caching, so nothing shows until EffectOn.
            airEffect.SetActive(false);
        }

        if (airEffect_Nice != null)
        {
            airParticles_Nice = new ParticleSystem[airEffect_Nice.transform.childCount];

            for (int i = 0; i < airEffect_Nice.transform.childCount; i++)
            {
                Transform temp = airEffect_Nice.transform.GetChild(i);
                
                if (temp != null)
                {
                    airParticles_Nice[i] = temp.GetComponent<ParticleSystem>();
                }
            }

            
            if(airTrail_Nice != null)
            {
                // The clone is created at the world origin and then moved under airEffect_Nice;
                // assigning transform.parent keeps its world position.
                fakeTrail_Nice = Instantiate(airTrail_Nice, Vector3.zero, Quaternion.identity) as GameObject;

                if(fakeTrail_Nice != null)
                {
                    fakeTrail_Nice.transform.parent = airEffect_Nice.transform;
                }
            }
            
            airEffect_Nice.SetActive(false);
        }

        if(landingEffect != null)
        {
            landingParticles = new ParticleSystem[landingEffect.transform.childCount];

            for (int i = 0; i < landingEffect.transform.childCount; i++)
            {
                Transform temp = landingEffect.transform.GetChild(i);

                if (temp != null)
                {
                    landingParticles[i] = temp.GetComponent<ParticleSystem>();
                }
            }

            landingEffect.SetActive(false);
        }

        if (landingEffect_Nice != null)
        {
            landingParticles_Nice = new ParticleSystem[landingEffect_Nice.transform.childCount];

            for (int i = 0; i < landingEffect_Nice.transform.childCount; i++)
            {
                Transform temp = landingEffect_Nice.transform.GetChild(i);

                if (temp != null)
                {
                    landingParticles_Nice[i] = temp.GetComponent<ParticleSystem>();
                }
            }

            landingEffect_Nice.SetActive(false);
        }

        if(shotEffect != null)
        {
            shotParticles = new ParticleSystem[shotEffect.transform.childCount];

            for (int i = 0; i < shotEffect.transform.childCount; i++)
            {
                Transform temp = shotEffect.transform.GetChild(i);

                if (temp != null)
                {
                    shotParticles[i] = temp.GetComponent<ParticleSystem>();
                }
            }

            shotEffect.SetActive(false);
        }

        // && binds tighter than ||, so the component is ready when both air arrays exist, or when
        // the two landing arrays and the shot array all exist.
        if(airParticles != null && airParticles_Nice != null || landingParticles != null && landingParticles_Nice != null && shotParticles != null)
        {
            isReady = true;
        }
    }

    public void EffectOn(int kind)
    {
        // Until Init has set isReady, every kind is ignored.
        if(!isReady)
            return;

        if(!isPlaying)
            isPlaying = true;


        // Shot Particle
        if(kind == (int)eBallEffect.SHOT_START)
        {
            if(shotEffect != null && shotParticles != null)
            {
                shotEffect.SetActive(true);
                for(int i = 0; i < shotParticles.Length; i++)
                {
                    if(shotParticles[i] != null)
                    {
                        shotParticles[i].Play();
                        // The countdown uses child 0's duration, written again for each non-null
                        // child; the landing branches seed landingTime the same way.
                        shotTime = shotParticles[0].duration;
                    }
                }
            }
        }

        // Good & Great Shot Particle
        else if(kind == (int)eBallEffect.TRAIL)
        {
            if(airEffect != null && airParticles != null)
            {
                airEffect.SetActive(true);
                for(int i = 0; i < airParticles.Length; i++)
                {
                    if(airParticles[i] != null)
                    {
                        airParticles[i].Play();
                    }
                }
            }
        }
        // Nice Shot Particle
        else if(kind == (int)eBallEffect.FEVER_END || kind == 222)
        {
            // FEVER_END and kind 222 both replay the nice air particles and differ only in which
            // trail object is shown.
            if(airEffect_Nice != null && airParticles_Nice != null)
            {
                airEffect_Nice.SetActive(true);

                // Trail Reset
                if(airTrail_Nice != null && fakeTrail_Nice != null)
                {
                    if(kind == (int)eBallEffect.FEVER_END)
                    {
                        // FEVER_END shows the real nice trail and hides its copy; kind 222 below
                        // does the reverse.
                        fakeTrail_Nice.SetActive(false);
                        airTrail_Nice.SetActive(true);
                    }
                    else if (kind == 222)
                    {
                        fakeTrail_Nice.SetActive(true);
                        airTrail_Nice.SetActive(false);
                    }
                }

                for (int i = 0; i < airParticles_Nice.Length; i++)
                {
                    if (airParticles_Nice[i] != null)
                    {
                        // Stopping first makes Play restart emission, children included, even if
                        // the system is still running from an earlier call.
                        airParticles_Nice[i].Stop(true);
                        airParticles_Nice[i].Play();
                    }
                }
            }
        }

        // Good & Great Landing Particle
        else if(kind == (int)eBallEffect.LANDING)
        {
            if(landingEffect != null && landingParticles != null)
            {
                // Each landing variant resets landingTime, so Update counts down whichever landing
                // burst was started last.
                landingEffect.SetActive(true);
                for(int i = 0; i < landingParticles.Length; i++)
                {
                    if(landingParticles[i] != null)
                    {
                        landingParticles[i].Stop(true);
                        landingParticles[i].Play();
                        landingTime = landingParticles[0].duration;
                    }
                }
            }
        }

        // Nice Landing Particle
        else if(kind == (int)eBallEffect.FEVER_LANDING)
        {
            if(landingEffect_Nice != null && landingParticles_Nice != null)
            {
                landingEffect_Nice.SetActive(true);
                for(int i = 0; i < landingParticles_Nice.Length; i++)
                {
                    if(landingParticles_Nice[i] != null)
                    {
                        landingParticles_Nice[i].Stop(true);
                        landingParticles_Nice[i].Play();
                        landingTime = landingParticles_Nice[0].duration;
                    }
                }
            }
        }
    }

    public void EffectOff(int kind)
    {
        if(!isReady)
            return;

        // This runs for every kind, so any EffectOff halts the Update countdowns.
        isPlaying = false;

        // Kind 1 turns off the shot group, 2 both air groups and 3 both landing groups; any other
        // value only clears isPlaying.
        if(kind == 1)
        {
            if (shotParticles != null) {
                for(int i = 0; i < shotParticles.Length; i++)
                {
                    if(shotParticles[i] != null)
                    {
                        shotParticles[i].Stop(true);
                    }
                }
                shotEffect.SetActive(false);
            }
        }
        else if(kind == 2)
        {
            if(airParticles != null)
            {
                for(int i = 0; i < airParticles.Length; i++)
                {
                    if(airParticles[i] != null)
                    {
                        airParticles[i].Stop(true);
                    }
                }
                airEffect.SetActive(false);
            }

            if(airParticles_Nice != null)
            {
                for(int i = 0; i < airParticles_Nice.Length; i++)
                {
                    if(airParticles_Nice[i] != null)
                    {
                        airParticles_Nice[i].Stop(true);
                    }
                }
                airEffect_Nice.SetActive(false);
            }

            isPlaying = false;
        }
        else if(kind == 3)
        {
            if(landingParticles != null)
            {
                for(int i = 0; i < landingParticles.Length; i++)
                {
                    if(landingParticles[i] != null)
                    {
                        landingParticles[i].Stop(true);
                    }
                }
                landingEffect.SetActive(false);
            }

            if(landingParticles_Nice != null)
            {
                for(int i = 0; i < landingParticles_Nice.Length; i++)
                {
                    if(landingParticles_Nice[i] != null)
                    {
                        landingParticles_Nice[i].Stop(true);
                    }
                }
                landingEffect_Nice.SetActive(false);
            }
        }
    }

    public void EffectReset()
    {
        // turn off
        // clear memory

        if(shotParticles != null)
        {
            for(int i = 0; i < shotParticles.Length; i++)
            {
                if(shotParticles[i] != null)
                {
                    // Unlike EffectOff, Clear also removes particles already emitted, so nothing
                    // remains when the root is shown again. isReady and isPlaying are left
                    // unchanged.
                    shotParticles[i].Stop();
                    shotParticles[i].Clear();
                }
            }
            shotEffect.SetActive(false);
        }

        if(airParticles != null)
        {
            for(int i = 0; i < airParticles.Length; i++)
            {
                if(airParticles[i] != null)
                {
                    airParticles[i].Stop();
                    airParticles[i].Clear();
                }
            }
            airEffect.SetActive(false);
        }

        if(airParticles_Nice != null)
        {
            for(int i = 0; i < airParticles_Nice.Length; i++)
            {
                if(airParticles_Nice[i] != null)
                {
                    airParticles_Nice[i].Stop();
                    airParticles_Nice[i].Clear();
                }
            }
            airEffect_Nice.SetActive(false);
        }

        if(landingParticles != null)
        {
            for(int i = 0; i < landingParticles.Length; i++)
            {
                if(landingParticles[i] != null)
                {
                    landingParticles[i].Stop();
                    landingParticles[i].Clear();
                }
            }
            landingEffect.SetActive(false);
        }

        if(landingParticles_Nice != null)
        {
            for(int i = 0; i < landingParticles_Nice.Length; i++)
            {
                if(landingParticles_Nice[i] != null)
                {
                    landingParticles_Nice[i].Stop();
                    landingParticles_Nice[i].Clear();
                }
            }
            landingEffect_Nice.SetActive(false);
        }
    }

    public void Reset_Trail()
    {
        if(airTrail_Good == null)
            return;

        // When no normal trail was found, the method returns before reaching the nice trail, so
        // neither is reset.
        StartCoroutine(Remove_Trail(airTrail_Good));

        if(airTrail_Nice == null)
            return;

        StartCoroutine(Remove_Trail(airTrail_Nice));
    }

    IEnumerator Remove_Trail(GameObject target)
    {
        TrailRenderer tr = target.GetComponent<TrailRenderer>();
        // Setting TrailRenderer.time to 0 for one frame drops the points already drawn. The saved
        // time is restored after the yield so the trail draws normally on the next flight.
        float original_time = tr.time;
        tr.time = 0;
    
        // Waits one frame before the time is restored.
        yield return 0;
    
        tr.time = original_time;
    }
}
