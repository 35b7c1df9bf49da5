// Stand-in for UnityEngine.Bounds: an axis-aligned box by its centre and size.
namespace UnityEngine {
	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		// The faces count as inside.
		public bool Contains(Vector3 point) {
			Vector3 d = point - center;
			return System.Math.Abs(d.x) <= size.x * 0.5f && System.Math.Abs(d.y) <= size.y * 0.5f && System.Math.Abs(d.z) <= size.z * 0.5f;
		}
	}
}
