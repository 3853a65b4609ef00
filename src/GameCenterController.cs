using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GameCenterController : Bribedex.Singleton<GameCenterController>{
	void Awake () {
		// Only the registered instance initializes; any other copy destroys its GameObject.
		if(Bribedex.Singleton<GameCenterController>.Instance!=null)
		{
			if(Bribedex.Singleton<GameCenterController>.Instance==this)
			{
				this.Initialize();
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	void Initialize()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// recommended for debugging:
    PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate the Google Play Games platform
    PlayGamesPlatform.Activate();
		Debug.Log("Starting authentication yes");
    // Play Games must be activated before Social.localUser authenticates, so that it handles the
    // sign-in.
    Social.localUser.Authenticate(ProcessAuthentication);
	}

	void ProcessAuthentication (bool success) {
	  if (success) {
	    Debug.Log ("Authenticated, checking achievements");
	    Social.LoadAchievements (ProcessLoadedAchievements);
	  } else {
	    Debug.Log ("Failed to authenticate");
	  }
	}

	void ProcessLoadedAchievements (IAchievement[] achievements) {
	  // An empty result is logged as an error but nothing else happens.
	  if (achievements.Length == 0)
	    Debug.Log ("Error: no achievements found");
	  else
	    Debug.Log ("Got " + achievements.Length + " achievements");
	}
}
