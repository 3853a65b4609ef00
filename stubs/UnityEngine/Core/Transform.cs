// Stand-in for the Unity engine's Transform (UnityEngine): hierarchy, sibling order, local/world position and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		// World values compose position and scale through the parents; rotation is stored but not composed.
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 eulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position {
			get {
				if (m_Parent == null) return m_LocalPosition;
				Vector3 p = m_Parent.position, s = m_Parent.lossyScale, l = m_LocalPosition;
				return new Vector3(p.x + l.x * s.x, p.y + l.y * s.y, p.z + l.z * s.z);
			}
			set {
				if (m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 p = m_Parent.position, s = m_Parent.lossyScale;
				m_LocalPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
			}
		}
		public Vector3 lossyScale {
			get {
				if (m_Parent == null) return m_LocalScale;
				Vector3 s = m_Parent.lossyScale;
				return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
			}
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>
		/// These give the fixed world axes and ignore the rotation, whereas Unity turns them by the
		/// object's rotation.
		/// </summary>
		public Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform parent) {
			for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
			return false;
		}

		/// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string n) {
			Transform cur = this;
			foreach (string part in n.Split('/')) {
				Transform found = null;
				foreach (Transform c in cur.m_Children) if (c.m_GameObject.name == part) { found = c; break; }
				if (found == null) return null;
				cur = found;
			}
			return cur;
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays) {
			if ((object)parent == m_Parent) return;
			if (parent != null && parent.IsChildOf(this)) return;
			GameObject go = m_GameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 worldPos = position, worldScale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) {
				parent.m_Children.Add(this);
				if (parent.m_GameObject.m_IsAsset) Engine.MarkAsset(go);
			}
			if (worldPositionStays) {
				position = worldPos;
				if (parent != null) {
					Vector3 s = parent.lossyScale;
					m_LocalScale = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
				} else m_LocalScale = worldScale;
			}
			bool nowActive = go.activeInHierarchy;
			if (!wasActive && nowActive) Engine.Activate(go);
			else if (wasActive && !nowActive) Engine.Deactivate(go);
		}

		public void SetSiblingIndex(int index) {
			// A root object keeps its place here, whereas Unity also reorders objects at the top
			// level of the scene.
			if (m_Parent == null) return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}
}
