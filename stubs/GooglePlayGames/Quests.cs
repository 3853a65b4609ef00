// Stand-in for Google Play Games' quests API (GooglePlayGames.BasicApi.Quests).
using System;

namespace GooglePlayGames.BasicApi.Quests {
    public enum QuestUiResult {
        UserRequestsQuestAcceptance,
        UserRequestsMilestoneClaiming,
        BadInput,
        UserCanceled
    }

    public enum QuestAcceptStatus {
        Success,
        BadInput
    }

    public enum QuestClaimMilestoneStatus {
        Success,
        BadInput
    }

    public interface IQuest {
        string Id { get; }
    }

    public interface IQuestMilestone {
        string Id { get; }
        byte[] CompletionRewardData { get; }
    }

    public interface IQuestsClient {
        void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback);
        void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback);
        void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback);
    }
}
