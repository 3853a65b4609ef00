/*
 * Builds the SDK version label by prefixing the static revision with a fixed tag, and defines a
 * result base carrying the request and caller data.
 */
namespace PlayFab.Internal
{
    public class PlayFabVersion
    {
        public static string SdkRevision = "0.26.160502";

        public static string getVersionString()
        {
            return "UnitySDK-" + SdkRevision;
        }
    }

    public class PlayFabResultCommon
    {
        public object Request;
        public object CustomData;
    }
}
