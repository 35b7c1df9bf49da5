/*
 * Builds a path for the SplineInterpolator on its GameObject (got or added in Awake, so it is there
 * before any Setup) from the child transforms of SplineRoot, in hierarchy order, and starts it. Each
 * node's time is its share of the path's length times Duration, so the object covers the whole path
 * in Duration seconds at a steady speed; if all nodes sit on one spot they are spread evenly in time
 * instead. StartSpline sets the path up again, as Duration or the nodes may have changed. Start
 * starts the path, so a controller disabled at load starts when it is first enabled, and one that
 * stays disabled only runs when told. A path that something is locked to (CameraBehaviour) is given
 * a Duration of 1, so the time that LockToSpline returns reads as the share of the path covered.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;
    public float Duration = 10;

    [HideInInspector]
    public SplineInterpolator mSplineInterp;

    private void Awake()
    {
        mSplineInterp = GetComponent<SplineInterpolator>();
        if (mSplineInterp == null)
        {
            mSplineInterp = gameObject.AddComponent<SplineInterpolator>();
        }
    }

    private void Start()
    {
        StartSpline();
    }

    public void Setup()
    {
        mSplineInterp.ClearNodes();

        List<Transform> nodes = new List<Transform>();
        foreach (Transform node in SplineRoot.transform)
        {
            nodes.Add(node);
        }

        // Length along straight lines between the nodes up to each node.
        float[] lengthToNode = new float[nodes.Count];
        for (int i = 1; i < nodes.Count; i++)
        {
            lengthToNode[i] = lengthToNode[i - 1] + Vector3.Distance(nodes[i - 1].position, nodes[i].position);
        }
        float totalLength = lengthToNode[nodes.Count - 1];

        for (int i = 0; i < nodes.Count; i++)
        {
            // Nodes at 0, 30 and 100 metres with a Duration of 10 get times 0, 3 and 10.
            float share = totalLength > 0 ? lengthToNode[i] / totalLength : (nodes.Count > 1 ? (float)i / (nodes.Count - 1) : 0);
            mSplineInterp.AddNode(nodes[i].position, nodes[i].rotation, share * Duration);
        }
    }

    public void StartSpline()
    {
        Setup();
        mSplineInterp.StartInterpolation();
    }
}
