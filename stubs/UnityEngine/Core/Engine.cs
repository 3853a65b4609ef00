// Part of the Unity engine stand-in (UnityEngine): the object registry, messages, activation, coroutines, destroy,
// Instantiate's copy, 2D triggers and mouse messages, scene loads and the frame loop that EngineHost drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Engine {
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<Object, float> s_PendingDestroy = new Dictionary<Object, float>();
		static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();
		static Collider2D s_MouseTarget;
		static int s_Deferring;	// while > 0 (scene build, Instantiate), new behaviours wait for Awake/OnEnable
		internal static string s_ActiveScene = "";
		static string s_PendingScene;
		static AsyncOperation s_PendingSceneOp;
		static readonly Assembly s_StubAssembly = typeof(Object).Assembly;

		// ---- registry ----
		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects() {
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
		}

		internal static IEnumerable<Object> FindAll(Type type) {
			foreach (GameObject go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void MarkAsset(GameObject go) {
			go.m_IsAsset = true;
			foreach (Transform c in go.transform.m_Children) MarkAsset(c.m_GameObject);
		}

		static void Walk(GameObject go, Action<GameObject> action) {
			action(go);
			foreach (Transform c in go.transform.m_Children.ToArray()) Walk(c.m_GameObject, action);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount) {
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
					&& t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
				}
			}
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls the message if the object has it; an exception is logged (as the engine does) and the game goes on.</summary>
		internal static object Call(object target, string name, params object[] args) {
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return null;
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException ?? e);
			} catch (ArgumentException e) {
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e) {
			EngineHost.Errors.Add(e);
			Debug.LogException(e);
		}

		static void SendToObject(GameObject go, string name, bool enabledOnly, params object[] args) {
			foreach (Component c in go.m_Components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed || (enabledOnly && !mb.m_Enabled)) continue;
				Call(mb, name, args);
			}
		}

		internal static void SendScriptableMessages(ScriptableObject so) {
			Call(so, "Awake");
			Call(so, "OnEnable");
		}

		// ---- activation ----
		internal static void ComponentAdded(Component c) {
			if (c is Animator animator) Animator.s_Playing.Add(animator);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_Behaviours.Add(mb);
			AwakeAndEnable(mb);
		}

		static void AwakeAndEnable(MonoBehaviour mb) {
			if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (!mb.m_Awoken) {
				if (s_Deferring > 0) return;
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) {
				mb.m_EnableCalled = true;
				Call(mb, "OnEnable");
				if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_PendingStart.Add(mb); }
			}
		}

		static void Disable(MonoBehaviour mb) {
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			Call(mb, "OnDisable");
		}

		/// <summary>The object became active in the hierarchy: Awake and OnEnable down the tree.</summary>
		internal static void Activate(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) AwakeAndEnable(mb);
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) {
				if (child.m_GameObject.m_ActiveSelf) Activate(child.m_GameObject);
			}
		}

		/// <summary>The object became inactive in the hierarchy: OnDisable down the tree; its coroutines stop.</summary>
		internal static void Deactivate(GameObject go) {
			Walk(go, g => {
				foreach (Component c in g.m_Components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					Disable(mb);
					StopCoroutines(mb);
				}
			});
		}

		internal static void EnabledChanged(MonoBehaviour mb) {
			if (mb.m_Enabled) AwakeAndEnable(mb);
			else Disable(mb);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine(owner, routine);
			c.m_LastFrame = Time.frameCount;
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)owner && c.m_Routine == routine) c.Stop();
		}
		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)owner) c.Stop();
		}

		static void Advance(Coroutine c) {
			c.m_Wait = null;
			while (!c.m_Done) {
				if (c.m_Stack.Count == 0) { c.m_Done = true; break; }
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					c.Stop();
					break;
				}
				if (c.m_Done) break;	// stopped from inside
				if (!moved) { c.m_Stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = current;
				WaitForSeconds w = current as WaitForSeconds;
				if (w != null) c.m_ResumeTime = Time.time + w.m_Seconds;
				break;
			}
		}

		static bool Ready(Coroutine c) {
			object w = c.m_Wait;
			if (w is WaitForSeconds) return Time.time >= c.m_ResumeTime;
			if (w is Coroutine inner) return inner.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void ResumeCoroutines(bool endOfFrame) {
			foreach (Coroutine c in s_Coroutines.ToArray()) {
				if (c.m_Done) continue;
				MonoBehaviour owner = c.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { c.Stop(); continue; }
				if ((c.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && c.m_LastFrame >= Time.frameCount) continue;
				if (!Ready(c)) continue;
				c.m_LastFrame = Time.frameCount;
				Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float delay) {
			if (!Object.Alive(obj)) return;
			float at = Time.time + delay;
			float old;
			if (s_PendingDestroy.TryGetValue(obj, out old) && old <= at) return;
			s_PendingDestroy[obj] = at;
		}

		static void ProcessDestroys() {
			List<Object> due = new List<Object>();
			foreach (KeyValuePair<Object, float> kv in s_PendingDestroy) if (kv.Value <= Time.time) due.Add(kv.Key);
			foreach (Object o in due) { s_PendingDestroy.Remove(o); DestroyNow(o); }
		}

		internal static void DestroyNow(Object obj) {
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy) Deactivate(go);
				Walk(go, g => {
					foreach (Component c in g.m_Components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
					}
				});
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				Walk(go, g => {
					foreach (Component c in g.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
					g.m_Destroyed = true;
				});
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
				// refuses to destroy a Transform and logs an error.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null) {
					Disable(mb);
					StopCoroutines(mb);
					if (mb.m_Awoken) Call(mb, "OnDestroy");
				}
				comp.m_Destroyed = true;
				comp.m_GameObject?.m_Components.Remove(comp);
				return;
			}
			if (obj is ScriptableObject) { Call(obj, "OnDisable"); Call(obj, "OnDestroy"); }
			obj.m_Destroyed = true;
		}

		// ---- scenes ----
		internal static AsyncOperation QueueSceneLoad(string name) {
			s_PendingScene = name;
			s_PendingSceneOp = new AsyncOperation();
			return s_PendingSceneOp;
		}

		static void ProcessSceneLoad() {
			if (s_PendingScene == null) return;
			string name = s_PendingScene;
			AsyncOperation op = s_PendingSceneOp;
			s_PendingScene = null;
			s_PendingSceneOp = null;
			foreach (GameObject go in SceneObjects()) {
				if (go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
			}
			s_ActiveScene = name;
			BuildScene(name);
			op.Complete();
		}

		/// <summary>The player builds the scene; Awake/OnEnable run once it is all built (as after a scene file loads).</summary>
		internal static void BuildScene(string name) {
			s_Deferring++;
			try {
				EngineHost.SceneBuilder?.Invoke(name);
			} finally {
				s_Deferring--;
			}
			if (s_Deferring > 0) return;
			foreach (GameObject go in SceneObjects()) if (go.transform.m_Parent == null) Activate(go);
		}

		// ---- frame ----
		internal static void Step(float frameTime) {
			// No FixedUpdate or physics step runs in the frame, unlike Unity; a coroutine that
			// yields WaitForFixedUpdate therefore resumes like a null yield, in the next frame's
			// update pass.
			Time.Advance(frameTime);
			Input.BeginFrame();
			RunStarts();
			ProcessColliders();
			ProcessMouse();
			EventSystems.PointerInput.Process();
			CallOnAll("Update");
			ResumeCoroutines(false);
			Animator.Advance(Time.deltaTime);
			CallOnAll("LateUpdate");
			ResumeCoroutines(true);
			ProcessDestroys();
			ProcessSceneLoad();
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Objects.RemoveAll(g => g.m_Destroyed);
		}

		static void RunStarts() {
			MonoBehaviour[] starting = s_PendingStart.ToArray();
			s_PendingStart.Clear();
			foreach (MonoBehaviour mb in starting) {
				mb.m_StartQueued = false;
				if (mb.m_Destroyed || mb.m_Started || !mb.isActiveAndEnabled) continue;
				mb.m_Started = true;
				IEnumerator routine = Call(mb, "Start") as IEnumerator;
				if (routine != null && mb.isActiveAndEnabled) StartCoroutine(mb, routine);
			}
		}

		static void CallOnAll(string message) {
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
				if (!mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
				if (FindMethod(mb.GetType(), message, 0) != null) Call(mb, message);
			}
		}

		internal static void SendToAll(string message, params object[] args) {
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
				if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
				Call(mb, message, args);
			}
		}

		static List<Collider2D> LiveColliders() {
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components) if (c is Collider2D col && col.IsLive) list.Add(col);
			}
			return list;
		}

		/// <summary>Enter/exit trigger messages when two collider boxes start or stop overlapping; collision stay for solid pairs.</summary>
		static void ProcessColliders() {
			// Unlike Unity's 2D physics, no Rigidbody2D is needed. Any overlapping pair on
			// different GameObjects gets OnTriggerEnter2D and OnTriggerExit2D even when neither
			// collider is a trigger. Solid pairs get only OnCollisionStay2D, with no Enter or
			// Exit, and no OnTriggerStay2D is sent. Overlapping solids are never pushed apart.
			List<Collider2D> cols = LiveColliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider2D a = cols[i], b = cols[j];
					if (a.m_GameObject == b.m_GameObject || !a.Overlaps(b)) continue;
					if (a.m_InstanceId > b.m_InstanceId) { Collider2D t = a; a = b; b = t; }
					now.Add((a, b));
				}
			}
			foreach (var pair in now) {
				if (s_Touching.Contains(pair)) continue;
				if (pair.Item1.IsLive && pair.Item2.IsLive) SendToObject(pair.Item1.m_GameObject, "OnTriggerEnter2D", false, pair.Item2);
				if (pair.Item1.IsLive && pair.Item2.IsLive) SendToObject(pair.Item2.m_GameObject, "OnTriggerEnter2D", false, pair.Item1);
			}
			foreach (var pair in s_Touching) {
				if (now.Contains(pair) || !pair.Item1 || !pair.Item2) continue;
				SendToObject(pair.Item1.m_GameObject, "OnTriggerExit2D", false, pair.Item2);
				SendToObject(pair.Item2.m_GameObject, "OnTriggerExit2D", false, pair.Item1);
			}
			s_Touching = now;
			foreach (var pair in now) {
				if (pair.Item1.isTrigger || pair.Item2.isTrigger || !pair.Item1.IsLive || !pair.Item2.IsLive) continue;
				SendToObject(pair.Item1.m_GameObject, "OnCollisionStay2D", false, new Collision2D { m_Collider = pair.Item2 });
				SendToObject(pair.Item2.m_GameObject, "OnCollisionStay2D", false, new Collision2D { m_Collider = pair.Item1 });
			}
		}

		/// <summary>The collider under the mouse (nearest by z, later-made on ties), through the main camera.</summary>
		static Collider2D HitTest() {
			// Layers are not checked, so a collider on the Ignore Raycast layer still gets mouse
			// messages, unlike Unity.
			Vector3 mp = Input.mousePosition;
			Camera cam = Camera.main;
			Vector3 wp = cam != null ? cam.ScreenToWorldPoint(mp) : mp;
			Collider2D best = null;
			foreach (Collider2D c in LiveColliders()) {
				if (!c.OverlapPoint(new Vector2(wp.x, wp.y))) continue;
				if (best == null || c.transform.position.z <= best.transform.position.z) best = c;
			}
			return best;
		}

		static void ProcessMouse() {
			// Here a pointer over a UI object keeps OnMouseDown from the colliders, unlike Unity,
			// where OnMouse messages ignore the UI unless the game checks IsPointerOverGameObject
			// itself.
			if (Input.s_MouseDown) {
				// A pointer on a UI object does not reach the 2D colliders behind it.
				s_MouseTarget = EventSystems.PointerInput.s_Target == null ? HitTest() : null;
				if (s_MouseTarget != null) SendToObject(s_MouseTarget.m_GameObject, "OnMouseDown", true);
			} else if (Input.s_Mouse && s_MouseTarget) {
				SendToObject(s_MouseTarget.m_GameObject, "OnMouseDrag", true);
			}
			if (Input.s_MouseUp && s_MouseTarget) {
				Collider2D target = s_MouseTarget;
				s_MouseTarget = null;
				SendToObject(target.m_GameObject, "OnMouseUp", true);
				if (HitTest() == target && target) SendToObject(target.m_GameObject, "OnMouseUpAsButton", true);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) {
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) SendScriptableMessages(so);
				return copy;
			}
			s_Deferring++;
			GameObject root;
			try {
				List<(Object, Object)> pairs = new List<(Object, Object)>();
				root = CopyTree(src, map, pairs);
				foreach (var pair in pairs) CopyFields(pair.Item1, pair.Item2, map);
				root.name = src.name + "(Clone)";
				if (src.transform.m_Parent != null) {
					root.transform.position = src.transform.position;
					root.transform.localScale = src.transform.lossyScale;
				}
				if (parent != null) root.transform.SetParent(parent, worldPositionStays && !position.HasValue);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			} finally {
				s_Deferring--;
			}
			if (s_Deferring == 0) Activate(root);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Object, Object)> pairs) {
			GameObject dst = new GameObject(src.name, src.transform is RectTransform, src.m_ActiveSelf);
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			pairs.Add((src.transform, dst.transform));
			foreach (Component c in src.m_Components.ToArray()) {
				if (c is Transform || c.m_Destroyed) continue;
				Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				componentCopy.m_GameObject = dst;
				dst.m_Components.Add(componentCopy);
				map[c] = componentCopy;
				pairs.Add((c, componentCopy));
				ComponentAdded(componentCopy);
			}
			foreach (Transform child in src.transform.m_Children.ToArray()) {
				GameObject childCopy = CopyTree(child.m_GameObject, map, pairs);
				childCopy.transform.m_Parent = dst.transform;
				dst.transform.m_Children.Add(childCopy.transform);
			}
			return dst;
		}

		/// <summary>Unity's serializer rule: public (not [NonSerialized]) or [SerializeField], of a type it can store.</summary>
		internal static bool IsSerializedField(FieldInfo f) {
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
			bool marked = false;
			foreach (object a in f.GetCustomAttributes(true)) if (a.GetType().Name == "SerializeField" || a.GetType().Name == "SerializeReference") marked = true;
			if (!(marked || (f.IsPublic && !f.IsNotSerialized))) return false;
			// A [SerializeReference] field still has to pass the type check below, so an interface
			// field type is refused, though Unity's SerializeReference stores interface-typed
			// fields.
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool allowCollection) {
			// decimal counts as storable here, though Unity's serializer does not store decimal
			// fields.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.Assembly == s_StubAssembly) return true;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericTypeDefinition;
		}

		static bool IsBookkeeping(FieldInfo f) {
			Type d = f.DeclaringType;
			if (d == typeof(Object) || d == typeof(Component) || d == typeof(MonoBehaviour)) return true;
			return d == typeof(Transform) && (f.Name == "m_Parent" || f.Name == "m_Children");
		}

		/// <summary>Copies fields: the serialized ones of game types, all but the engine's bookkeeping of stand-in types.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				bool stub = t.Assembly == s_StubAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral || IsBookkeeping(f)) continue;
					if (!stub && !IsSerializedField(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Type || v is MemberInfo) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;	// an asset outside the copied hierarchy stays
			if (v is Delegate d) return RemapDelegate(d, map);
			if (v is Array a) {
				if (a.Rank != 1) return v;
				Array arrayCopy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = arrayCopy;
				for (int i = 0; i < a.Length; i++) arrayCopy.SetValue(CopyValue(a.GetValue(i), map), i);
				return arrayCopy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (t.Assembly != s_StubAssembly && !(t.IsSerializable && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))) return v;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}

		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map) {
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList()) {
				object target;
				Delegate remapped = part;
				if (part.Target != null && map.TryGetValue(part.Target, out target)) remapped = Delegate.CreateDelegate(part.GetType(), target, part.Method);
				result = Delegate.Combine(result, remapped);
			}
			return result;
		}

		// ---- reset ----
		internal static void Reset() {
			// The last run's behaviours are disabled first, as when a player closes, so they let go of static events.
			foreach (GameObject go in s_Objects.ToArray()) {
				foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && !mb.m_Destroyed) Disable(mb);
			}
			foreach (GameObject go in s_Objects) {
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			foreach (Coroutine c in s_Coroutines) c.Stop();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_Touching = new HashSet<(Collider2D, Collider2D)>();
			s_MouseTarget = null;
			s_Deferring = 0;
			s_ActiveScene = "";
			s_PendingScene = null;
			s_PendingSceneOp = null;
			Time.Reset();
			Input.Reset();
			EventSystems.PointerInput.Reset();
			Animator.s_Playing.Clear();
			Resources.s_Cache.Clear();
			Random.InitState(Random.DefaultSeed());
			EngineHost.Errors.Clear();
		}
	}
}
