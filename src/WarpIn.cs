/*
 * Pulses a warp sphere and, when the ball enters it, moves the ball to a randomly chosen exit
 * object after a short delay. Update scales the sphere, its particles and its trigger collider
 * together on an eight-second cosine cycle. EnterWarp reports the pickup to Flying_ItemManager for
 * any ball not in the Fake_Fly state. It then starts the teleport coroutine, which looks up exits
 * whose idx equals this object's sub_type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarpIn : Flying_Object {
    public GameObject[] materials;
    public ParticleSystem particle;
    public GameObject sphere;

    public bool isTrigger = true;
    public bool isAnimated = true;
    /// <summary>
    /// Starts at the maximum, so nothing animates until Update sees isAnimated and restarts the
    /// cycle. With isAnimated false, a running cycle finishes and no new one starts.
    /// </summary>
    private float animTime = 8.0f;
    private readonly float animTime_max = 8.0f;

    private void Awake()
    {
    }

    void Update()
    {
        //Warp-In에서만 애니메이션을 사용.
        if (animTime >= animTime_max && isAnimated == true)
            animTime = 0.0f;

        if (animTime < animTime_max)
        {
            // animValue runs from 2 down to 0 and back over 8 s. At 0 s the sphere is scaled to 5
            // at y 0 with a collider radius of 6; at 4 s it is scaled to 0 at y 30 with a radius
            // of 0.
            float animValue = 1.0f + Mathf.Cos(2 * Mathf.PI * animTime / animTime_max);

            sphere.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f) * animValue;
            sphere.transform.localPosition = new Vector3(0.0f, 30.0f - 15.0f * animValue, 0.0f);

            particle.startSize = 8.5f * animValue;

            GetComponent<SphereCollider>().radius = 3.0f * animValue;

            animTime += Time.deltaTime;
        }
    }

    public void EnterWarp(Collider other)
    {
        if (other.gameObject.GetComponent("Ball") != null)
        {
            Ball ball = other.gameObject.GetComponent<Ball>();

            if (ball.GetState() != eBallState.Fake_Fly)
            {
                Flying_ItemManager.Eat(idx, 0.0f);
            }

            // The sound plays for every ball, including Fake_Fly ones that are not reported.
            SoundManager.PlayEffectSound(eEffectSound.STAGE_WARPIN, 0.0f);
        }

        StartCoroutine(CollisionTrigger_Internal(other));
    }

    IEnumerator CollisionTrigger_Internal(Collider other)
    {
        if (other.gameObject.GetComponent("Ball") != null)
        {
            if (isTrigger)
            {
                List<GameObject> WarpOutPoints = new List<GameObject>();

                for (int i = 0; i < Flying_ItemManager.GetObjectList().Count; i++)
                {
                    GameObject flyingObject = Flying_ItemManager.GetObjectList()[i];

                    // Every object in the manager's list is expected to carry a Flying_Object
                    // component.
                    if (flyingObject.GetComponent<Flying_Object>().idx == this.sub_type)
                        WarpOutPoints.Add(flyingObject);
                }

                if (WarpOutPoints.Count == 0)
                    yield break;
                if (GameManager.GetInGameUI() != null)
                    GameManager.GetInGameUI().OnMsg_ActivateWarpEF();

                // Random.Range with int arguments excludes the upper bound, so the pick is always
                // a valid index into the list.
                int idx = Random.Range(0, WarpOutPoints.Count);
                GameObject WarpPoint = WarpOutPoints[idx];
                WarpOut warpOut = WarpPoint.GetComponent<WarpOut>();
                if (warpOut != null)
                {
                    yield return new WaitForSeconds(0.1f);

                    other.transform.position = warpOut.transform.position;
                    // The ball is moved directly after a 0.1 s wait, and continuous collision
                    // detection is switched on for its body. A positive sub_type on the exit sets
                    // the ball's speed along the exit's forward axis, so sub_type 20 gives a
                    // velocity of 20 * forward.
                    other.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

                    if (warpOut.sub_type > 0)
                    {
                        other.rigidbody.velocity = warpOut.sub_type * warpOut.transform.forward;
                    }
                }
            }
        }

        yield break;
    }
}
