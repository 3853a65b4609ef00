// Stand-in for the Unity engine's Application (UnityEngine): settings from env GAME_SAVE_DIR / GAME_PLATFORM.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		static string s_PersistentDataPath;
		static RuntimePlatform? s_Platform;

		/// <summary>The save folder: GAME_SAVE_DIR, else a folder under the temp dir; settable by the host.</summary>
		public static string persistentDataPath {
			get {
				if (s_PersistentDataPath == null) {
					string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
					s_PersistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-save") : env;
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		/// <summary>GAME_PLATFORM parsed as a RuntimePlatform name, else WindowsPlayer; settable by the host.</summary>
		public static RuntimePlatform platform {
			get {
				if (s_Platform == null) {
					RuntimePlatform p;
					string env = Environment.GetEnvironmentVariable("GAME_PLATFORM");
					s_Platform = Enum.TryParse(env, true, out p) ? p : RuntimePlatform.WindowsPlayer;
				}
				return s_Platform.Value;
			}
			set { s_Platform = value; }
		}

		/// <summary>
		/// These are settable here, unlike Unity, where version and systemLanguage are read-only;
		/// the language is English unless set and is not read from the system.
		/// </summary>
		public static string version { get; set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { EngineHost.ApplicationQuit(); EngineHost.QuitHandler?.Invoke(); }
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}
