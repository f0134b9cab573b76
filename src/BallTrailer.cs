using UnityEngine;

public class BallTrailer : MonoBehaviour {

	public PvpUserEffect pvpUserEffect;

	Vector3 startPos, endPos;

    float flyingTime;

	bool onDrawStart, onDrawEnd;

	float horizontalSpeed, elapsedTime;
	Vector3 horizontalDir;

    Vector3 verticalDir;

    float maxHeight;
    float diffHeight;

	readonly float heightFactor = 0.1f;
	readonly float timeFactor   = 5f;

	// Use this for initialization
	void Awake () {
		gameObject.SetActive(false);

		onDrawStart = false;
		onDrawEnd = false;
	}

	// Max Height factor technically serves 3 purposes -
	// 						1) As the goal height for the veritical parabola factor
	//						2) Using the Height Difference the Vert. Parabola workaround trajectory gets corrected for
	//						3) Short game shots will reduce the Max height based on the club type passed in because it looks more natural
	//
	//						note: it's not clean because it def should be broken up based on what function it's performing

	/// <summary>
	/// Initializes the ball trail renderer
	/// Calculates the height the ball will reach (defined by a parabola but yielding a gaussian)
	/// and applies the appropriate lateral forces to match the angle the user created when
	/// initializing the shot.
	/// 
	/// Everything is adjusted once the ball hits the ground (based on the max height calculated and the delta from start and end pts)
	/// and will be dependent on the timing of the ball's "fake" flight trail.
	/// </summary>
	/// <param name="StartPos">Start position of the flight</param>
	/// <param name="EndPos">End position of hte flight</param>
	/// <param name="is_left_curve">Is the intialized shot swinging left</param>
	/// <param name="is_right_curve">Is the initialized shot swinging right</param>
	public float Init(Vector3 StartPos, Vector3 EndPos, int club_index, bool is_putting, bool is_left_curve = false, bool is_right_curve = false) {
		startPos = StartPos;
		endPos = EndPos;

        horizontalDir = new Vector3(endPos.x - startPos.x, 0, endPos.z - startPos.z);
        verticalDir = new Vector3(0, 1, 0);

        // Flight time grows with the square root of the ground distance, so a 100 unit shot takes
        // sqrt(100)/5 = 2 seconds and a 400 unit shot only 4 seconds. A zero distance gives zero
        // time and a NaN speed on the next line.
        flyingTime = Mathf.Sqrt(horizontalDir.magnitude) / (timeFactor);
        horizontalSpeed = horizontalDir.magnitude / flyingTime;

        elapsedTime = 0f;

        // Club index 14 gets no arc at all; every other club peaks at a tenth of the ground
        // distance, so a 100 unit shot rises 10 units.
        maxHeight = club_index == 14? 0f : horizontalDir.magnitude * heightFactor;

        // Normalize only after the magnitude has been used for time, speed and height, since those
        // all need the raw distance.
        horizontalDir.Normalize();

        if (is_left_curve)
        {
            // A left curve tilts the arc's "up" direction sideways, so the height term bends the
            // trail off the straight line; the factor 2 sets how far it leans.
            verticalDir -= 2 * Vector3.Cross(Vector3.up, horizontalDir);
        }

        if (is_right_curve)
        {
            verticalDir += 2 * Vector3.Cross(Vector3.up, horizontalDir);
        }

        // The height gap is added to the arc on the higher end's half, so the first half and
        // second half each meet their own endpoint.
        diffHeight = Mathf.Abs( startPos.y - endPos.y );

		onDrawStart = false;
		onDrawEnd = false;

		TrailRenderer ballTrail = this.gameObject.GetComponent<TrailRenderer>();
		ballTrail.enabled = true;

        if (!is_putting)
        {
            // Putts use a smaller trail head and thinner widths than full shots.
            this.transform.localScale = new Vector3(5.0f, 5.0f, 5.0f);
            ballTrail.startWidth = 0.5f;
            ballTrail.endWidth = 0.25f;
        }
        else
        {
            this.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
            ballTrail.startWidth = 0.3f;
            ballTrail.endWidth = 0.15f;
        }
        

        return flyingTime;
	}

	void Update () {
        elapsedTime += Time.deltaTime;

        // More than one second past the flight time means the end was never handled normally, so
        // the trail is simply hidden without the landing effect.
        if (elapsedTime > flyingTime + 1f) {
			this.gameObject.SetActive (false); // sometimes Ball.Stop() isn't run, related to network delay
		} else if (elapsedTime > flyingTime) {
			// The landing effect fires only if the trail actually drew, not merely after Init.
			if(onDrawEnd && this.gameObject.activeSelf)
				pvpUserEffect.Activate(endPos);
			
			this.gameObject.SetActive (false);
			onDrawStart = false;
			onDrawEnd = false;
		} else {
            if (onDrawStart)
            {
                // The first frame after StartTrail restarts the clock, so flight timing begins at
                // the trigger rather than at Init.
                elapsedTime = 0f;
                onDrawEnd = true;
                onDrawStart = false;
            }

            if (onDrawEnd)
            {
                // Uphill shots add the height gap in the first half and downhill shots in the
                // second, so the arc starts at startPos and ends at endPos. With t = elapsedTime
                // and T = flyingTime, 4*h*t*(T-t)/T² is zero at both ends and h at the midpoint.
                if (startPos.y < endPos.y)
                {
                    if (elapsedTime < flyingTime / 2f) {
                        this.transform.position = startPos + horizontalDir * elapsedTime * horizontalSpeed +
                        verticalDir * 4 * (maxHeight + diffHeight) * elapsedTime * (flyingTime - elapsedTime) / (flyingTime * flyingTime);
                        // The look target adds the arc's derivative, 4*h*(T-2t)/T², so the trail
                        // head faces along its direction of travel.
                        this.transform.LookAt(this.transform.position + horizontalDir * horizontalSpeed +
                        verticalDir * 4 * (maxHeight + diffHeight) * (flyingTime - 2 * elapsedTime) / (flyingTime * flyingTime));
                    }
                    else {
                        this.transform.position = endPos - horizontalDir * (flyingTime - elapsedTime) * horizontalSpeed +
                        verticalDir * 4 * (maxHeight) * elapsedTime * (flyingTime - elapsedTime) / (flyingTime * flyingTime);
                        this.transform.LookAt(this.transform.position + horizontalDir * horizontalSpeed +
                        verticalDir * 4 * (maxHeight) * (flyingTime - 2 * elapsedTime) / (flyingTime * flyingTime));
                    }
                }
                else
                {
                    if (elapsedTime < flyingTime / 2f) {
                        this.transform.position = startPos + horizontalDir * elapsedTime * horizontalSpeed +
                        verticalDir * 4 * (maxHeight) * elapsedTime * (flyingTime - elapsedTime) / (flyingTime * flyingTime);
                        this.transform.LookAt(this.transform.position + horizontalDir * horizontalSpeed +
                        verticalDir * 4 * (maxHeight) * (flyingTime - 2 * elapsedTime) / (flyingTime * flyingTime));
                    }
                    else {
                        this.transform.position = endPos - horizontalDir * (flyingTime - elapsedTime) * horizontalSpeed +
                        verticalDir * 4 * (maxHeight + diffHeight) * elapsedTime * (flyingTime - elapsedTime) / (flyingTime * flyingTime);
                        this.transform.LookAt(this.transform.position + horizontalDir * horizontalSpeed +
                        verticalDir * 4 * (maxHeight + diffHeight) * (flyingTime - 2 * elapsedTime) / (flyingTime * flyingTime));
                    }
                }
            }
        }
	}
	
	public void StartTrail() {
		// The flag is consumed by Update, which resets elapsed time on the next frame.
		onDrawStart = true;
		if(!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);
	}
}
