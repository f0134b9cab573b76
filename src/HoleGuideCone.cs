/*
 * Moves this object along a list of points one segment at a time, arcing upward between points,
 * then deactivates after a short pause at the last point. Init sets up the run and Update advances
 * it each frame. GetCameraDirection returns a heading that blends neighbouring segment directions
 * according to how far along the current segment the object is.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoleGuideCone : MonoBehaviour
{
    private bool m_init;
    private List<Vector3> m_pointList = new List<Vector3>();

    private Vector3 startPos;
    private Vector3 endPos;

    /// <summary>
    /// The step length derived from this is applied once per Update call and is not scaled by frame
    /// time.
    /// </summary>
    private readonly float velocityConst = 0.08f;
    private readonly float heightFactor = 0.0025f;
    /// <summary>
    /// Has no initializer, so it stays zero and movement begins on the first frame after Init.
    /// </summary>
    private readonly float delay;
    private readonly float delay_end = 0.5f;
    private float velocity;

    private int playCount;
    private int maxCount;

    private float elapsedTime;

    public void Init(List<Vector3> pointList)
    {
        // Needs at least two points to set up movement; with fewer, nothing past the activation
        // and counters is prepared.
        this.gameObject.SetActive(true);

        this.m_pointList = pointList;
        this.playCount = -1;

        this.maxCount = pointList.Count - 1;

        if (this.maxCount > 0)
        {
            // Start and end are the same point, one unit below the first point. The first Update
            // therefore finds it already arrived, bumps playCount from -1 to 0 and loads the first
            // real segment from point 0 to point 1.
            this.startPos = this.endPos = pointList[0] - new Vector3(0f, 1f, 0f);
            this.transform.position = this.endPos;

            float sqrDistance = 0f;
            int count = 0;
            while (count < this.maxCount)
            {
                // Sums the segment lengths; velocity becomes 0.08 times the square root of that
                // total. Example: a path 100 units long gives a step of 0.8 per frame.
                sqrDistance += (pointList[count + 1] - pointList[count]).magnitude;
                count++;
            }

            this.velocity = Mathf.Sqrt(sqrDistance) * this.velocityConst;

            this.elapsedTime = 0f;
            this.m_init = true;
        }
    }

    public void Deactive()
    {
        this.m_init = false;
        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        this.elapsedTime += Time.deltaTime;

        // After the last segment, waits delay_end (0.5 seconds) and then deactivates.
        if (this.playCount >= this.maxCount)
        {
            if (this.elapsedTime > this.delay_end)
            {
                this.Deactive();
            }
            return;
        }

        if (this.m_init && this.elapsedTime > this.delay)
        {
            if ((this.transform.position - this.endPos).magnitude > this.velocity)
            {
                float distanceFromStartPos = NSUtils.GetDistance2D(this.startPos, this.transform.position);
                float distanceFromEndPos = NSUtils.GetDistance2D(this.endPos, this.transform.position);

                // Height is a linear blend of start and end heights by 2D distance, plus a bump of
                // ds × de × 0.0025. Example: halfway along a flat 20-unit segment, ds = de = 10
                // adds 0.25.
                float height = distanceFromStartPos * distanceFromEndPos * this.heightFactor + (distanceFromStartPos * this.endPos.y + distanceFromEndPos * this.startPos.y) / (distanceFromStartPos + distanceFromEndPos);

                float speedFactor = 1f;
                // Steps slow down near the start and again near the end, with the end check
                // winning when both apply, and never fall below a tenth of full speed.
                if (distanceFromStartPos <= 5f * this.velocity)
                {
                    speedFactor = Mathf.Max(0.1f, Mathf.Sqrt(distanceFromStartPos / 5f * this.velocity));
                }
                if (distanceFromEndPos <= 3f * this.velocity)
                {
                    speedFactor = Mathf.Max(0.1f, Mathf.Sqrt(distanceFromEndPos / 3f * this.velocity));
                }
                Vector3 viewPos = this.transform.position + (this.endPos - this.transform.position).normalized * this.velocity * speedFactor;
                viewPos = new Vector3(viewPos.x, height, viewPos.z);

                this.transform.LookAt(viewPos);
                this.transform.position = viewPos;
            }
            else
            {
                // Within one step of the target: move on to the next segment and restart the
                // clock. Later segments start exactly on a point, without the one-unit drop used
                // by Init.
                this.playCount++;
                this.elapsedTime = 0f;

                if (this.playCount >= this.maxCount)
                {
                    return;
                }

                this.startPos = this.m_pointList[this.playCount];
                this.endPos = this.m_pointList[this.playCount + 1];
            }
        }
    }

    public Vector3 GetCameraDirection()
    {
        // Needs at least two points. Before the run starts and after it ends, it returns the first
        // or last segment direction. In between it weights by squared 2D distances to the current
        // segment's ends, so near the segment start the result leans toward previous plus current
        // direction, and near its end toward current plus next.
        if (playCount < 0)
            return (m_pointList[1] - m_pointList[0]).normalized;
        else if (playCount >= maxCount)
            return (m_pointList[maxCount] - m_pointList[maxCount - 1]).normalized;

        if (playCount == 0 && maxCount == 1)
        {
            return (m_pointList[1] - m_pointList[0]).normalized;
        }
        else if (playCount == 0)
        {
            Vector3 arrow1 = m_pointList[1] - m_pointList[0];
            Vector3 arrow2 = m_pointList[2] - m_pointList[1];

            float dist1 = NSUtils.GetDistance2D(m_pointList[0], this.transform.position);
            float dist2 = NSUtils.GetDistance2D(m_pointList[1], this.transform.position);

            dist1 *= dist1;
            dist2 *= dist2;

            return ((dist1 * (arrow1 + arrow2) + dist2 * arrow1) / (dist1 + dist2)).normalized;
        }
        else if (playCount == maxCount - 1)
        {
            Vector3 arrow1 = m_pointList[maxCount - 1] - m_pointList[maxCount - 2];
            Vector3 arrow2 = m_pointList[maxCount] - m_pointList[maxCount - 1];

            float dist1 = NSUtils.GetDistance2D(m_pointList[maxCount - 1], this.transform.position);
            float dist2 = NSUtils.GetDistance2D(m_pointList[maxCount], this.transform.position);

            dist1 *= dist1;
            dist2 *= dist2;

            return ((dist1 * (arrow2) + dist2 * (arrow1 + arrow2)) / (dist1 + dist2)).normalized;
        }
        else
        {
            Vector3 arrow1 = m_pointList[playCount] - m_pointList[playCount - 1];
            Vector3 arrow2 = m_pointList[playCount + 1] - m_pointList[playCount];
            Vector3 arrow3 = m_pointList[playCount + 2] - m_pointList[playCount + 1];

            float dist1 = NSUtils.GetDistance2D(m_pointList[playCount], this.transform.position);
            float dist2 = NSUtils.GetDistance2D(m_pointList[playCount + 1], this.transform.position);

            dist1 *= dist1;
            dist2 *= dist2;

            return ((dist1 * (arrow2 + arrow3) + dist2 * (arrow1 + arrow2)) / (dist1 + dist2)).normalized;
        }
    }

    public List<Vector3> GetPointList()
    {
        return this.m_pointList;
    }
}
