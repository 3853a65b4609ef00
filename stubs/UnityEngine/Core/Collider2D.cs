// Stand-in for the Unity engine's 2D colliders (UnityEngine): world boxes for hit tests, triggers and mouse messages.
namespace UnityEngine {
	public class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }

		internal virtual Vector2 LocalSize { get { return new Vector2(0f, 0f); } }

		/// <summary>World box: centre transform.position + offset*lossyScale, size LocalSize*|lossyScale|.</summary>
		internal void WorldBox(out float minX, out float minY, out float maxX, out float maxY) {
			// Rotation is ignored, so a rotated collider is tested as an unrotated box, unlike
			// Unity, whose 2D physics shapes turn with the transform.
			Vector3 p = transform.position, s = transform.lossyScale;
			Vector2 o = offset, size = LocalSize;
			float cx = p.x + o.x * s.x, cy = p.y + o.y * s.y;
			float hw = System.Math.Abs(size.x * s.x) * 0.5f, hh = System.Math.Abs(size.y * s.y) * 0.5f;
			minX = cx - hw; maxX = cx + hw; minY = cy - hh; maxY = cy + hh;
		}
		internal bool IsLive { get { return !m_Destroyed && isActiveAndEnabled; } }

		public bool OverlapPoint(Vector2 point) {
			if (!IsLive) return false;
			float minX, minY, maxX, maxY;
			WorldBox(out minX, out minY, out maxX, out maxY);
			return point.x >= minX && point.x <= maxX && point.y >= minY && point.y <= maxY;
		}
		internal bool Overlaps(Collider2D other) {
			float ax0, ay0, ax1, ay1, bx0, by0, bx1, by1;
			WorldBox(out ax0, out ay0, out ax1, out ay1);
			other.WorldBox(out bx0, out by0, out bx1, out by1);
			return ax0 <= bx1 && bx0 <= ax1 && ay0 <= by1 && by0 <= ay1;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override Vector2 LocalSize { get { return size; } }
	}

	public class Collision2D {
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider?.gameObject; } }
		public Transform transform { get { return m_Collider?.transform; } }
	}
}
