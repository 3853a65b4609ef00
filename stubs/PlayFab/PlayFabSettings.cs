// Stand-in for the PlayFab client SDK's settings (PlayFab.PlayFabSettings).
namespace PlayFab {
    public static class PlayFabSettings {
        public static string TitleId;
    }
}
