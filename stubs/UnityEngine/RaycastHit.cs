// Stand-in for UnityEngine.RaycastHit: what a raycast hit, as plain data filled in by whoever answers the cast.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public int triangleIndex;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
