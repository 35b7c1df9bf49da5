/*
 * Gives the cube one random push at start, e.g. 720–800 upward with the defaults, then raises its
 * drag every physics step until it slows.
 */
using UnityEngine;

public class CubeBenchmark : MonoBehaviour
{
    public float yForce = 800.0f;
    public float sideForce = 800.0f;
    public float randomness = 0.1f;
    public float dragIncrement = 0.05f;

    void Start()
    {
        rigidbody.AddForce(new Vector3(Random.Range(-sideForce, sideForce), Random.Range(yForce - randomness * yForce, yForce), Random.Range(-sideForce, sideForce)));
    }

    void FixedUpdate()
    {
        rigidbody.drag += dragIncrement;
    }
}
