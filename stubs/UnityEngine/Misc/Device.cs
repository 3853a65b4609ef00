// Stand-in for the Unity engine's device classes (UnityEngine): Screen, SystemInfo, Handheld and its movie enums, WWW.
using System;
using System.Net;

namespace UnityEngine {
    // Pixel size of the screen, settable by the host.
    public sealed class Screen {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public sealed class SystemInfo {
        // From the environment variable GAME_DEVICE_ID, else a fixed id.
        public static string deviceUniqueIdentifier {
            get {
                string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "local-device" : id;
            }
        }

        public static string deviceModel { get; set; } = "Headless Device";
        public static string operatingSystem { get; set; } = "Headless OS";
        public static int systemMemorySize { get; set; } = 4096;
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public class Handheld {
        // No movie is played; the call returns at once as if it had ended.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public class WWW {
        // Form-style URL escaping.
        public static string EscapeURL(string s) {
            return s == null ? null : WebUtility.UrlEncode(s);
        }
    }
}
