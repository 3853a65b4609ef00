// Stand-in for the Unity engine's RectTransform (UnityEngine): UI layout data; anchoredPosition is tied to localPosition.
namespace UnityEngine {
	public class RectTransform : Transform {
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		/// <summary>The rectangle in local space: size from sizeDelta plus the stretched part of the parent's rect.</summary>
		public Rect rect {
			get {
				Vector2 size = Size();
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}
		Vector2 Size() {
			RectTransform p = m_Parent as RectTransform;
			if (p == null) return m_SizeDelta;
			Vector2 ps = p.Size();
			return new Vector2(m_SizeDelta.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y));
		}
		// Where anchoredPosition (0,0) lies in the parent's local space.
		Vector2 AnchorReference() {
			RectTransform p = m_Parent as RectTransform;
			if (p == null) return new Vector2(0f, 0f);
			Vector2 ps = p.Size(), pp = p.pivot;
			float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
			float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
			return new Vector2(-pp.x * ps.x + ax * ps.x, -pp.y * ps.y + ay * ps.y);
		}

		/// <summary>
		/// anchoredPosition is derived from localPosition, which is what is stored. So changing the
		/// anchors or the parent's size keeps localPosition and shifts anchoredPosition, whereas
		/// Unity keeps anchoredPosition and moves the rect.
		/// </summary>
		public Vector2 anchoredPosition {
			get { Vector3 l = localPosition; Vector2 r = AnchorReference(); return new Vector2(l.x - r.x, l.y - r.y); }
			set { Vector2 r = AnchorReference(); localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D {
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 l = localPosition; localPosition = new Vector3(l.x, l.y, value.z); }
		}
		public Vector2 offsetMin {
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y); }
			set {
				Vector2 cur = offsetMin, a = anchoredPosition;
				float dx = value.x - cur.x, dy = value.y - cur.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
				anchoredPosition = new Vector2(a.x + dx * (1f - m_Pivot.x), a.y + dy * (1f - m_Pivot.y));
			}
		}
		public Vector2 offsetMax {
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
			set {
				Vector2 cur = offsetMax, a = anchoredPosition;
				float dx = value.x - cur.x, dy = value.y - cur.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
				anchoredPosition = new Vector2(a.x + dx * m_Pivot.x, a.y + dy * m_Pivot.y);
			}
		}
	}
}
