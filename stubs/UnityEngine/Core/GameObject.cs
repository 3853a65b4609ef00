// Stand-in for the Unity engine's GameObject (UnityEngine): components, activation, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			bool rect = false;
			foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
			foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		// Used by Instantiate: the copy of a GameObject, with the same kind of transform.
		internal GameObject(string name, bool rect, bool activeSelf) {
			this.name = name;
			m_ActiveSelf = activeSelf;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The setter keeps any string and turns null into "Untagged", whereas Unity throws when
		/// the tag is not defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored here; Unity refuses layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		/// <summary>Active self and all parents active (whether or not in the scene).</summary>
		internal bool activeInTree {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool activeInHierarchy { get { return !m_IsAsset && !m_Destroyed && activeInTree; } }

		public void SetActive(bool value) {
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			Collect(typeof(T), list, false, true);
			return list.ToArray();
		}
		public Component[] GetComponents(Type type) {
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(typeof(T), list, true, includeInactive);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(typeof(T), list, true, includeInactive);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() {
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				if (!t.m_GameObject.activeInTree) continue;
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		void Collect<T>(Type type, List<T> list, bool children, bool includeInactive) {
			if (!includeInactive && !activeInTree) return;
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			if (!children) return;
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.Collect(type, list, true, includeInactive);
		}

		public static GameObject Find(string name) {
			// Only the exact name is compared, so a path such as "Parent/Child" finds nothing in
			// this stub, whereas Unity follows such a path down the hierarchy.
			foreach (GameObject go in Engine.SceneObjects()) if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.SceneObjects()) if (go.activeInHierarchy && go.m_Tag == tag) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}
}
