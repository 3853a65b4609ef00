// Stand-in for Google Play Games' events API (GooglePlayGames.BasicApi.Events).
namespace GooglePlayGames.BasicApi.Events {
    public interface IEventsClient {
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
