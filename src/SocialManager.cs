/*
 * Connects the game to Facebook and Twitter. It starts the Facebook SDK, logs in with read
 * permissions, sends friend invites, and opens the social pages for like and follow tasks. Like
 * and follow attempts set a wait flag in PlayerData, which CheckIfLiked and CheckIfFollowed read
 * later. Invited friend ids are stored in PlayerData.fbFriends. Each time the app resumes,
 * CheckIfFriendsLiked matches those ids against the friend list from the Graph API, pays coins for
 * each match, and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class SocialManager : Bribedex.Singleton<SocialManager> {
	
	public const string FB_CONNECTED_KEY = "FB_CONNECTED";
	public const string FB_LIKED_KEY = "FB_LIKED";
	public const string FB_LIKED_WAIT_KEY = "FB_LIKED_WAIT";
	public const string TW_FOLLOW_KEY = "TW_FOLLOW";
	public const string TW_FOLLOW_WAIT_KEY = "TW_FOLLOW_WAIT";
	
	//CONSTANTS
	public const string PP_FB_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
	public const string PP_FB_PAGE_URL = "https://www.facebook.com/lanretor/";
	public const string PP_TW_HANDLE_ID = "LanretorInc";
	public const string PP_TW_HANDLE_URL = "https://www.twitter.com/LanretorInc";
	public const string PP_MO_WEBSITE = "http://www.lanretor.com/";
	
	//FEEDBACK CONSTANTS
	public const string PP_MO_FEEDBACK_TARGET = "feedback@lanretor.com";
	public const string PP_MO_FEEDBACK_SUBJECT = "Feedback for Potion Punch";
	public const string PP_MO_FEEDBACK_BODY = "";
	
	public const int FB_CONNECT_REWARD = 1000;
	public const int FB_LIKED_REWARD = 500;
	public const int TW_FOLLOW_REWARD = 500;
	
	private System.Action loginCallback;
	
	private bool leftApp = false;
	
	private Coroutine fbOpen;
	private Coroutine twOpen;
	
	void Awake(){
		// Only the instance the Singleton base reports starts the SDK, and any other copy destroys
		// itself; while the base reports no instance, neither branch runs.
		if(Bribedex.Singleton<SocialManager>.Instance != null){
			if(Bribedex.Singleton<SocialManager>.Instance == this){
				Initialize();
			}else{
				Destroy(gameObject);
			}
		}
		
		
	}
	
	void Initialize(){
		// If the SDK was already started, only the app activation is repeated.
		if(!FB.IsInitialized){
			FB.Init(InitCallback, OnHideUnity);
		}else{
			FB.ActivateApp();
		}
	}
	
	void InitCallback(){
		if(FB.IsInitialized){
			FB.ActivateApp();
		}else{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	/// <summary>
	/// The callback is stored and runs only after a successful login; when the SDK is not ready or
	/// a user is already logged in, it is never called.
	/// </summary>
	public void TryFBLogin(System.Action result){
		if(FB.IsInitialized){
			if(!FB.IsLoggedIn){
				loginCallback = result;
				List<string> permissions = new List<string>();
				permissions.Add("public_profile");
				permissions.Add("user_friends");
				FB.LogInWithReadPermissions(permissions, AuthCallback);
				
			}
		}
	}
	
	void AuthCallback(ILoginResult result){
		if(FB.IsLoggedIn){
			AccessToken accessToken = AccessToken.CurrentAccessToken;
			Debug.Log(accessToken.UserId);
			foreach(string perm in accessToken.Permissions){
				Debug.Log(perm);
			}
			
			// Asks for gender and birthday, but UserDataCallback uses only gender.
			FB.API("me?fields=gender,birthday",HttpMethod.GET, UserDataCallback);
			
			BitStrap.Callback.Trigger(loginCallback);
			
			// Cleared after use so that a later login cannot fire an old callback.
			loginCallback = null;
			
		}else{
			Debug.Log("User cancelled login");
		}
	}
	
	void UserDataCallback(IGraphResult result){
		Debug.Log("RESULT :" + result);
		if(result.ResultDictionary.ContainsKey("gender")){
			AnalyticsManager.SetGender(result.ResultDictionary["gender"]);
		}
	}
	
	public void TryInviteFriends(System.Action<IAppRequestResult> callback){
		if(FB.IsLoggedIn){
			string title = "Come mix potions with me!";
			List<object> filters = new List<object>();
			filters.Add("app_non_users");
			// Limits the request to friends who do not use the app yet.
			FB.AppRequest(title, null, filters, null, null, null, "Invite Friends for FB", delegate(IAppRequestResult result){
				Debug.Log(result.RawResult);
				if(result.To != null){
					foreach(string user in result.To){
						// The Contains check keeps each invited id in the list only once, even
						// across repeated invites.
						if(!global::PlayerData.Instance.fbFriends.Contains(user)){
							Debug.Log("ADDING : " + user + " TO WAIT");
							global::PlayerData.Instance.fbFriends.Add(user);
						}
					}
				}
				
				if(callback != null){
					callback.Invoke(result);
				}
			});
		}
	}
	
	IEnumerator OpenFacebookPage(){
		Application.OpenURL(PP_FB_PAGE_URL);
		// Waiting one frame keeps fbOpen set for that frame, so a second call in the same frame
		// cannot open the page again.
		yield return null;
		fbOpen = null;
	}
	
	public void TryLikePage(){
        if (PlayerData.Instance.LevelForKey(FB_LIKED_KEY) == 0)
        {
			// The wait flag records that a like was started, and CheckIfLiked reports true while
			// it is set and FB_LIKED is still 0.
			PlayerData.Instance.SetKeyValue(FB_LIKED_WAIT_KEY, 1);
			if(fbOpen == null){
				fbOpen = StartCoroutine(OpenFacebookPage());
			}
        }
	}
	
	public static bool CheckIfLiked(){
		if(FB.IsInitialized && FB.IsLoggedIn){
			if(PlayerData.Instance.LevelForKey(FB_LIKED_KEY) == 0 && PlayerData.Instance.LevelForKey(FB_LIKED_WAIT_KEY) > 0){
				return true;
			}
		}
		return false;
	}
	
	IEnumerator OpenTwitter(){
		Application.OpenURL(PP_TW_HANDLE_URL);
		yield return null;
		twOpen = null;
	}
	
	public void TryTwitterFollow(){
        if (PlayerData.Instance.LevelForKey(TW_FOLLOW_KEY) <= 0)
        {
			PlayerData.Instance.SetKeyValue(TW_FOLLOW_WAIT_KEY, 1);
			if(twOpen == null){
				twOpen = StartCoroutine(OpenTwitter());
			}
			
			// StartCoroutine runs up to the first yield at once, so the web page opens first and
			// this app link opens right after.
			Application.OpenURL("twitter:///user?screen_name=LanretorInc");
        }
	}
	
	public static bool CheckIfFollowed(){
		// Unlike CheckIfLiked, this needs no login: it is true while the wait flag is set and the
		// follow level is 0 or below.
		if(PlayerData.Instance.LevelForKey(TW_FOLLOW_KEY) <= 0 && PlayerData.Instance.LevelForKey(TW_FOLLOW_WAIT_KEY) > 0){
			return true;
		}
		return false;
	}
	
	//CHECK IF FACEBOOK FRIENDS LIKED
	//GIVE COIN REWARDS FOR NEW LIKES AMONG FRIENDS
	public void CheckIfFriendsLiked(){
		if(FB.IsInitialized && FB.IsLoggedIn){
			
			if(global::PlayerData.Instance.fbFriends.Count > 0){
				FB.API("me/friends", HttpMethod.GET, delegate(IGraphResult result){
					Debug.Log("RESULT");
					if(result.ResultList.Count > 0){
						int count = 0;
						foreach(object o in result.ResultList){
							string data = (string)o;
							// Matched ids are removed, so each invited friend pays out only once;
							// ids that do not match stay for later checks.
							if(global::PlayerData.Instance.fbFriends.Contains(data)){
								global::PlayerData.Instance.fbFriends.Remove(data);
								count ++;
							}
						}
						
						if(count > 0){
							// Pays 10 coins for each newly matched friend, so 3 matches give 30.
							int reward = 10 * count;
							global::PlayerData.Instance.EarnCoins(reward);
							Bribedex.Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());
							PlayerManager.Instance.Save();
						}
					}
				});
			}
		}
	}
	
	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){//GOES TO BACKGROUND
			leftApp = true;
		}
		if(!pauseStatus){//COMES BACK
			leftApp = false;
			// Each return to the app runs the friend check again.
			CheckIfFriendsLiked();
		}
	}
	
	private void OnInitComplete() {
		string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn,FB.IsInitialized);
		Debug.Log(logMessage);
	}
	
	/// <summary>
	/// Passed to FB.Init as its visibility callback, and it takes no action.
	/// </summary>
	void OnHideUnity(bool isGameShown){
	}
}
