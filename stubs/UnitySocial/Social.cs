// Stand-in for Unity's Social API (UnityEngine.Social): sign-in succeeds for a local user (id from the environment
// variable GAME_USER_ID, default "local-user"); achievement progress and scores are kept and answered true; the
// platform UIs only log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public static class Social {
        sealed class LocalUser : ILocalUser {
            public string id { get { return Environment.GetEnvironmentVariable("GAME_USER_ID") is string s && s.Length > 0 ? s : "local-user"; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback) {
                // Sign-in always succeeds here, with no platform or dialog; in Unity the callback
                // gets false when sign-in fails.
                authenticated = true;
                Debug.Log("Social: signed in as " + id);
                if (callback != null) callback(true);
            }
        }

        sealed class Achievement : IAchievement {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100.0; } }
        }

        public class Score {
            public string board;
            public long value;
        }

        static readonly LocalUser user = new LocalUser();

        // What was reported: achievement id to the highest percentage, and every score in order.
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
        public static readonly List<Score> ReportedScores = new List<Score>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            double old;
            if (!ReportedProgress.TryGetValue(achievementID ?? string.Empty, out old) || progress > old) ReportedProgress[achievementID ?? string.Empty] = progress;
            Debug.Log("Social: achievement " + achievementID + " at " + progress + "%");
            // The callback always gets true here; in Unity it gets false when the platform rejects
            // the report.
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            ReportedScores.Add(new Score { board = board, value = score });
            Debug.Log("Social: score " + score + " on " + board);
            if (callback != null) callback(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) {
            List<IAchievement> list = new List<IAchievement>();
            foreach (KeyValuePair<string, double> pair in ReportedProgress) list.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
            if (callback != null) callback(list.ToArray());
        }

        public static void ShowAchievementsUI() {
            Debug.Log("Social: achievements UI");
        }

        public static void ShowLeaderboardUI() {
            Debug.Log("Social: leaderboard UI");
        }
    }
}
