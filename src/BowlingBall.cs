/*
 * When debugTrajectory is on, records the ball's position while it moves and redraws every
 * recorded point each frame. Reset turns replay back on in the attached replayData.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowlingBall : MonoBehaviour
{
    public bool debugTrajectory;
    private float lastSampleTime;
    private List<Vector3> samples;

    // Use this for initialization
    void Start()
    {
        lastSampleTime = Time.timeSinceLevelLoad;
        samples = new List<Vector3>();
    }

    // Update is called once per frame
    void Update()
    {
        if (debugTrajectory)
        {
            // A new sample needs a speed above 0.5 and more than 0.1 s since the last one, so a
            // slow or stopped ball adds nothing.
            if (rigidbody.velocity.magnitude > 0.5f && Time.timeSinceLevelLoad - lastSampleTime > 0.1)
            {
                lastSampleTime = Time.timeSinceLevelLoad;
                samples.Add(transform.position);
            }

            foreach (Vector3 sample in samples)
            {
                Utils.drawDebugPoint(sample, 2f);
            }
        }
    }

    public void Reset()
    {
        GetComponent<replayData>().enableReplay = true;
    }
}
