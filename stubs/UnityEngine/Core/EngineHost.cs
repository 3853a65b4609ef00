// Host side of the Unity engine stand-in (UnityEngine): what the player program and the tests use to drive frames,
// build scenes, provide prefabs and deliver input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class EngineHost {
		/// <summary>Unscaled length of one frame, in seconds.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Builds the named scene's objects (called on LoadFirstScene and on SceneManager loads).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Gives the prefab (a GameObject made with CreatePrefab) for a Resources path or "bundle:NAME"; null if none.</summary>
		public static Func<string, Object> PrefabProvider;
		/// <summary>Folder of the data assets that Resources.Load reads.</summary>
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Called by Application.Quit().</summary>
		public static Action QuitHandler;
		/// <summary>Where Debug.Log writes its lines.</summary>
		public static TextWriter Log = Console.Out;
		/// <summary>Exceptions thrown by game code inside messages and coroutines (logged and skipped, as the engine does).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>One frame: input, Start, triggers, mouse messages, Update, coroutines, LateUpdate,
		/// end-of-frame coroutines, destroys, then a pending scene load.</summary>
		public static void Step() { Engine.Step(FrameTime); }

		/// <summary>Runs frames for that much unscaled time.</summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void LoadFirstScene(string name) {
			Engine.s_ActiveScene = name;
			Engine.BuildScene(name);
		}

		/// <summary>Destroys everything (no messages) and clears the engine's static state, so a test can boot again.</summary>
		public static void Reset() { Engine.Reset(); }

		/// <summary>A prefab asset: not in the scene, gets no messages; Instantiate makes live copies.
		/// With a parent (another prefab object) it is made as that prefab's child.</summary>
		public static GameObject CreatePrefab(string name, Transform parent = null) {
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.m_IsAsset = true;
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static bool IsAsset(GameObject go) { return go.m_IsAsset; }

		public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneObjects(); } }

		/// <summary>Calls the method (any access) with these arguments on every component of the object that has it.</summary>
		public static void SendMessage(GameObject go, string method, params object[] args) {
			foreach (Component c in go.m_Components.ToArray()) {
				if (!c.m_Destroyed && Engine.FindMethod(c.GetType(), method, args.Length) != null) Engine.Call(c, method, args);
			}
		}

		/// <summary>The UI object under the pointer from the next frame on (null: none), which the event system's handlers get.</summary>
		public static void SetPointerTarget(GameObject uiObject) { EventSystems.PointerInput.s_Target = uiObject; }

		/// <summary>An event of the clip that the Animator plays when it starts: at that time it calls the function on the object's scripts.</summary>
		public static void AddAnimationEvent(Animator animator, float time, string function) { animator.AddEvent(time, function); }

		public static void SetMousePosition(Vector3 screenPos) { Input.s_PendingMousePosition = screenPos; }
		/// <summary>Button state from the next frame on (GetButtonDown/Up are true in the frame it changes).</summary>
		public static void SetMouseButton(bool down) { Input.s_PendingMouse = down; }
		/// <summary>GetKeyDown(key) is true in the next frame only.</summary>
		public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }
		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

		public static void ApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
		public static void ApplicationQuit() { Engine.SendToAll("OnApplicationQuit"); }
	}
}
