/*
 * Raises each mesh vertex by a random height that grows with its distance from x = 0, in the
 * editor as well as in play. It can also add a mesh collider.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class RandomiseTerrain : MonoBehaviour
{
	public bool AddCollider = false;
	public float MaxHeight = 10.0f;
	public float IgnoreWidth = 4.0f;
	public float Multiplier = 0.5f;
	
	
	void Start ()
	{
	    Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
		int CtVertices = 0;
        while (CtVertices < vertices.GetLength(0))
        {
			// For x 12, IgnoreWidth 4 and Multiplier 0.5: (12-4)/4*0.5 = 1, so the vertex rises by
			// up to 1 unit. Vertices within IgnoreWidth stay put.
			float PosX = Mathf.Abs(vertices[CtVertices].x) - IgnoreWidth;
			PosX /= 4;
			PosX *= Multiplier;
			if (PosX > MaxHeight)
			{
				PosX = MaxHeight;
			}
			if (PosX < 0)
			{
				PosX = 0;
			}
			vertices[CtVertices].y += Random.Range(0.0f, PosX);
            CtVertices++;
        }
        mesh.vertices = vertices;
		if ((AddCollider || gameObject.name == "RoadDirt1") && !gameObject.GetComponent<MeshCollider>())
		{
			gameObject.AddComponent<MeshCollider>();
		}
	}
}
