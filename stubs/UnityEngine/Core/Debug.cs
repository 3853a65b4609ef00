// Stand-in for the Unity engine's Debug (UnityEngine): each log call prints one line to EngineHost.Log.
using System;

namespace UnityEngine {
	public static class Debug {
		/// <summary>A release player: debug-only paths stay off.</summary>
		public static bool isDebugBuild { get { return false; } }

		static void Write(string prefix, object message) {
			EngineHost.Log?.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
	}
}
