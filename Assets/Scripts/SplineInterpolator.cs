/*
 * Moves its GameObject along a path of nodes in time. Each node has a position, a rotation and a
 * time; between two nodes the position is a cubic Hermite curve whose tangent at a node is the
 * slope between its two neighbours (an end node takes the slope to its one neighbour), so the path
 * passes through every node without kinks. The rotation eases from one node's to the next.
 * SplineController hands it the nodes and starts it. While running, Update advances mCurrentTime
 * by the frame time and places the object at that time; at the last node's time it stops there
 * and raises the static SplineHasCompleted event with its GameObject's name. Disabling the
 * component pauses it. LockToSpline finds the point of the path nearest a target by sampling the
 * path, then either turns the target to the path's heading there or moves a second transform onto
 * that point, and returns the time of that point.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineInterpolator : MonoBehaviour
{
    public enum enumLockToSplineMethod { LockYRotation, LockPosition }

    public static event System.Action<string> SplineHasCompleted;

    [HideInInspector]
    public float mCurrentTime = 0;

    private List<Vector3> nodePositions = new List<Vector3>();
    private List<Quaternion> nodeRotations = new List<Quaternion>();
    private List<float> nodeTimes = new List<float>();
    private bool running = false;

    public void ClearNodes()
    {
        nodePositions.Clear();
        nodeRotations.Clear();
        nodeTimes.Clear();
        running = false;
    }

    /// <summary>
    /// Nodes must be added in order of time.
    /// </summary>
    public void AddNode(Vector3 position, Quaternion rotation, float time)
    {
        nodePositions.Add(position);
        nodeRotations.Add(rotation);
        nodeTimes.Add(time);
    }

    public void StartInterpolation()
    {
        mCurrentTime = nodeTimes[0];
        running = true;
        PlaceAtTime(mCurrentTime);
    }

    public void JumpToTime(float time)
    {
        mCurrentTime = Mathf.Clamp(time, nodeTimes[0], nodeTimes[nodeTimes.Count - 1]);
        PlaceAtTime(mCurrentTime);
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }

        mCurrentTime += Time.deltaTime;
        float endTime = nodeTimes[nodeTimes.Count - 1];
        if (mCurrentTime >= endTime)
        {
            mCurrentTime = endTime;
            running = false;
            PlaceAtTime(endTime);
            if (SplineHasCompleted != null)
            {
                SplineHasCompleted(gameObject.name);
            }
            return;
        }
        PlaceAtTime(mCurrentTime);
    }

    private void PlaceAtTime(float time)
    {
        transform.position = GetHermiteAtTime(time);
        transform.rotation = GetRotationAtTime(time);
    }

    public Vector3 GetHermiteAtTime(float time)
    {
        Vector3 velocity;
        return GetHermiteAtTime(time, out velocity);
    }

    /// <summary>
    /// The point of the path at the time, clamped to the path's ends, and the path's velocity
    /// (change of position per second) there.
    /// </summary>
    private Vector3 GetHermiteAtTime(float time, out Vector3 velocity)
    {
        velocity = Vector3.zero;
        int i = SegmentAtTime(time);
        float span = nodeTimes[i + 1] - nodeTimes[i];
        if (span <= 0)
        {
            return nodePositions[i];
        }
        float s = Mathf.Clamp01((time - nodeTimes[i]) / span);
        float s2 = s * s;
        float s3 = s2 * s;

        Vector3 p0 = nodePositions[i];
        Vector3 p1 = nodePositions[i + 1];
        // Tangents are per second, so they are scaled by the segment's length in time.
        Vector3 m0 = Tangent(i) * span;
        Vector3 m1 = Tangent(i + 1) * span;

        // The Hermite basis: at s = 0.5 the weights are 0.5, 0.125, 0.5 and −0.125.
        Vector3 point = (2 * s3 - 3 * s2 + 1) * p0 + (s3 - 2 * s2 + s) * m0 + (-2 * s3 + 3 * s2) * p1 + (s3 - s2) * m1;
        velocity = ((6 * s2 - 6 * s) * p0 + (3 * s2 - 4 * s + 1) * m0 + (-6 * s2 + 6 * s) * p1 + (3 * s2 - 2 * s) * m1) / span;
        return point;
    }

    private Quaternion GetRotationAtTime(float time)
    {
        int i = SegmentAtTime(time);
        float span = nodeTimes[i + 1] - nodeTimes[i];
        float s = span <= 0 ? 1 : Mathf.Clamp01((time - nodeTimes[i]) / span);
        // Eased so the turn starts and ends gently at each node.
        return Quaternion.Lerp(nodeRotations[i], nodeRotations[i + 1], s * s * (3 - 2 * s));
    }

    /// <summary>
    /// The index of the node that starts the segment holding the time, from 0 to count − 2.
    /// </summary>
    private int SegmentAtTime(float time)
    {
        int low = 0;
        int high = nodeTimes.Count - 2;
        while (low < high)
        {
            int middle = (low + high + 1) / 2;
            if (nodeTimes[middle] <= time)
            {
                low = middle;
            }
            else
            {
                high = middle - 1;
            }
        }
        return low;
    }

    private Vector3 Tangent(int i)
    {
        int before = i > 0 ? i - 1 : i;
        int after = i < nodePositions.Count - 1 ? i + 1 : i;
        float span = nodeTimes[after] - nodeTimes[before];
        if (span <= 0)
        {
            return Vector3.zero;
        }
        return (nodePositions[after] - nodePositions[before]) / span;
    }

    /// <summary>
    /// Samples the path at the given number of evenly spread times and finds the one nearest the
    /// target. LockYRotation turns the target to face along the path there, keeping its pitch and
    /// roll; LockPosition moves the follower onto that point. Returns the time of the point.
    /// </summary>
    public float LockToSpline(Transform target, Transform follower, int samples, enumLockToSplineMethod method)
    {
        float startTime = nodeTimes[0];
        float endTime = nodeTimes[nodeTimes.Count - 1];
        samples = samples < 2 ? 2 : samples;

        float nearestTime = startTime;
        float nearestDistance = float.MaxValue;
        for (int sample = 0; sample < samples; sample++)
        {
            float time = Mathf.Lerp(startTime, endTime, (float)sample / (samples - 1));
            float distance = (GetHermiteAtTime(time) - target.position).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestTime = time;
            }
        }

        Vector3 velocity;
        Vector3 nearestPoint = GetHermiteAtTime(nearestTime, out velocity);
        switch (method)
        {
            case enumLockToSplineMethod.LockYRotation:
                // Heading from the path's direction on the ground: moving along +x gives 90 degrees.
                if (velocity.x != 0 || velocity.z != 0)
                {
                    Vector3 angles = target.eulerAngles;
                    angles.y = Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg;
                    target.eulerAngles = angles;
                }
                break;
            case enumLockToSplineMethod.LockPosition:
                if (follower != null)
                {
                    follower.position = nearestPoint;
                }
                break;
        }
        return nearestTime;
    }
}
