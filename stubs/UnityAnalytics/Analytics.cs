// Stand-in for Unity Analytics (UnityEngine.Analytics): keeps and logs the events and the user gender it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics {
    public enum AnalyticsResult {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        InvalidData
    }

    public enum Gender {
        Male,
        Female,
        Unknown
    }

    public static class Analytics {
        public class SentEvent {
            public string name;
            public Dictionary<string, object> data;
        }

        public static readonly List<SentEvent> Events = new List<SentEvent>();
        public static Gender UserGender = Gender.Unknown;

        /// <summary>
        /// Records a copy of the data in Events and always returns Ok, unlike Unity Analytics,
        /// which sends the event to its service and can report failures.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Dictionary<string, object> copy = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
            Events.Add(new SentEvent { name = customEventName, data = copy });
            Debug.Log("Analytics: " + customEventName + " (" + copy.Count + " values)");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserGender(Gender gender) {
            UserGender = gender;
            Debug.Log("Analytics: user gender " + gender);
            return AnalyticsResult.Ok;
        }
    }
}
