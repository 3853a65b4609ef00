// Stand-in for Google Play Games (GooglePlayGames): activation succeeds, event increments are kept, and there are no
// quests (the quest UI answers nothing, accepting or claiming answers bad input).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;

namespace GooglePlayGames {
    public class PlayGamesPlatform {
        sealed class EventsClient : IEventsClient {
            /// <summary>
            /// Increments stay in IncrementedEvents here; the SDK sends them to Google Play Games.
            /// </summary>
            public void IncrementEvent(string eventId, uint stepsToIncrement) {
                ulong old;
                IncrementedEvents.TryGetValue(eventId ?? string.Empty, out old);
                IncrementedEvents[eventId ?? string.Empty] = old + stepsToIncrement;
                if (DebugLogEnabled) Debug.Log("PlayGames: event " + eventId + " +" + stepsToIncrement);
            }
        }

        sealed class QuestsClient : IQuestsClient {
            /// <summary>
            /// The callback is never called here, unlike the SDK's.
            /// </summary>
            public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback) {
                Debug.Log("PlayGames: quests UI (no quests)");
            }

            public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback) {
                if (callback != null) callback(QuestAcceptStatus.BadInput, null);
            }

            public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback) {
                if (callback != null) callback(QuestClaimMilestoneStatus.BadInput, null, null);
            }
        }

        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        // Event id to the total of its increments.
        public static readonly Dictionary<string, ulong> IncrementedEvents = new Dictionary<string, ulong>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get { return instance; } }

        /// <summary>
        /// Only returns the instance; the SDK also sets Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate() {
            if (DebugLogEnabled) Debug.Log("PlayGames: activated");
            return instance;
        }

        readonly IQuestsClient quests = new QuestsClient();
        readonly IEventsClient events = new EventsClient();

        public IQuestsClient Quests { get { return quests; } }
        public IEventsClient Events { get { return events; } }
    }
}
