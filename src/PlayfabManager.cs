/*
 * Signs the player into PlayFab and syncs the save file stored there as user data. On the
 * singleton instance, Awake initializes the Facebook SDK and, if a Facebook session already
 * exists, logs into PlayFab with its token; otherwise Start logs in by device ID on iOS or
 * Android. A Facebook login then runs CheckForNewSavefile, which silently adopts a newer server
 * save. GetSaveFile is the path the user sees: it shows the get-save frame and raises a
 * SavefileLoadedEvent naming the action for the UI. UpdateSaveFile writes every PlayerData table
 * as a string. The playfabId field, set by either login, is shared by all requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Facebook.Unity;
using Bribedex;
using Stores.Backend;
using UnityEngine.SceneManagement;

public class PlayfabManager : Singleton<PlayfabManager>
{
    /// <summary>
    /// Reread from AccessToken.CurrentAccessToken each time a Facebook session is used.
    /// </summary>
    AccessToken userAccessToken;
    /// <summary>
    /// Stays empty until a login succeeds, and UpdateSaveFile uploads nothing while it is empty.
    /// </summary>
    public string playfabId = string.Empty;

    //Called as soon as object is instantiated
    private void Awake()
    {
        // If Instance is null, neither branch runs: the object neither initializes nor destroys
        // itself.
        if (Instance != null)
        {
            if (Instance == this)
            {
                //the instance is not null and IS this gameobject, proceed with initializing
                Initialize();
            }
            else
            {
                //the instance is not null but it's not this gameobject, destroy this gameobject
                GameObject.Destroy(gameObject);
            }
        }
    }

    private void Initialize()
    {
        // FB.Init completes asynchronously, so the login attempt continues in InitCallback; an SDK
        // that is already ready takes the same steps at once.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, null);
        }
        else
        {
            FB.ActivateApp();
            TryFacebookLogin();
        }
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            TryFacebookLogin();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void TryFacebookLogin()
    {
        // Only an existing Facebook session is used; no login dialog is opened here.
        if (FB.IsLoggedIn)
        {
            userAccessToken = AccessToken.CurrentAccessToken;
            PlayfabLoginWithFacebook();
        }
    }

    /// <summary>
    /// Logs the Facebook user ID and granted permissions; it starts no PlayFab login.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            userAccessToken = AccessToken.CurrentAccessToken;
            Debug.Log(userAccessToken.UserId);
            foreach (string perm in userAccessToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Every login request copies PlayFabSettings.TitleId, so it must be set before a request
        // is built.
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";

        // Device login runs only without a Facebook session, but the device ID is stored in either
        // case.
        if(!FB.IsLoggedIn){
            Debug.Log("PLAYFAB --- Device login start");
            LoginWithDeviceID();
        }

        PlayerData.Instance.SetStringValueForKey("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
    }

    public void LoginWithDeviceID(){
        // On any other platform, the editor included, no request is sent and playfabId stays
        // empty.
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            // CreateAccount = true makes PlayFab create an account for a device it has not seen
            // instead of failing.
            var request = new LoginWithIOSDeviceIDRequest { TitleId = PlayFabSettings.TitleId, DeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, DeviceModel = SystemInfo.deviceModel, CreateAccount = true };
            PlayFabClientAPI.LoginWithIOSDeviceID(request, OnLoginResult, OnLoginError);
        }else if(Application.platform == RuntimePlatform.Android){
            var request = new LoginWithAndroidDeviceIDRequest { TitleId = PlayFabSettings.TitleId, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, AndroidDevice = SystemInfo.deviceModel, CreateAccount = true };
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginResult, OnLoginError);
        }
    }

    //On login success callback
    void OnLoginResult(LoginResult result)
    {
        Debug.Log("PLAYFAB ID for device: " + result.PlayFabId);
        // Unlike the Facebook path, device login does not check the server for a save.
        playfabId = result.PlayFabId;

        PlayerData.Instance.SetStringValueForKey("PLAYFAB_ID", result.PlayFabId);
    }

    //On login error callback
    void OnLoginError(PlayFabError error)
    {
        Debug.Log("PLAYFAB --- Your login is invalid " + error.ErrorMessage);
    }

    public void PlayfabLoginWithFacebook(){
        Debug.Log("PLAYFAB --- Facebook login start");
        // The token is read again because this public method can be called without
        // TryFacebookLogin.
        userAccessToken = AccessToken.CurrentAccessToken;
        var request = new LoginWithFacebookRequest { TitleId = PlayFabSettings.TitleId, AccessToken = userAccessToken.TokenString, CreateAccount = true };
        PlayFabClientAPI.LoginWithFacebook(request, OnFacebookLoginResult, OnFacebookLoginError);
    }

    void OnFacebookLoginResult(LoginResult result)
    {
        Debug.Log("PLAYFAB ID for facebook: " + result.PlayFabId);
        playfabId = result.PlayFabId;

        PlayerData.Instance.SetStringValueForKey("PLAYFAB_ID", result.PlayFabId);
        // With the PlayFab ID now set, the server save can be fetched and compared with the
        // device's.
        CheckForNewSavefile();
    }

    void OnFacebookLoginError(PlayFabError error)
    {
        Debug.Log("PLAYFAB --- Your facebook login is invalid " + error.ErrorMessage);
    }

    public void GetSaveFile()
    {
        GetUserDataRequest request = new GetUserDataRequest
        {
            PlayFabId = PlayfabManager.Instance.playfabId
        };

        PlayFabClientAPI.GetUserData(request, OnGetSaveResult, OnGetSaveError);
    }

    void OnGetSaveResult(GetUserDataResult result)
    {
        Debug.Log("PLAYFAB --- Save retrieved successfully");

        // The get-save frame is shown on both the success path and the error path, before the
        // event is raised.
        PPFrameManager.Instance.ShowGetSave();

        // The presence of CurrentCoins marks that a server save exists. Every other key except
        // GuestValues is then read without a check and must be present.
        if(result.Data.ContainsKey("CurrentCoins")){
            PlayfabSaveData saveData = new PlayfabSaveData();
            // Invariant culture matches how UpdateSaveFile writes these, so "1234.5" parses the
            // same on any device locale.
            saveData.currentCoins = float.Parse(result.Data["CurrentCoins"].Value, CultureInfo.InvariantCulture);
            saveData.timestamp = DateTime.Parse(result.Data["Timestamp"].Value, CultureInfo.InvariantCulture);
            saveData.values = Balance.ConvertStringToHashtable(result.Data["Values"].Value, true);
            saveData.stringValues = Balance.ConvertStringToHashtable(result.Data["StringValues"].Value, false);
            saveData.shopValues = Balance.ConvertStringToHashtable(result.Data["ShopValues"].Value, true);
            // Stat keys are compressed on upload, so they are decompressed before being turned
            // into a table.
            saveData.statValues = Balance.ConvertStringToHashtable(StatsTracker.DecompressStatKeys(result.Data["StatValues"].Value), true);
            saveData.achvValues = Balance.ConvertStringToHashtable(result.Data["AchvValues"].Value, true);

            // GuestValues may be absent from a save, in which case an empty table is used.
            if(result.Data.ContainsKey("GuestValues")){
                saveData.guestValues = Balance.ConvertStringToHashtable(result.Data["GuestValues"].Value, true);    
            }else{
                saveData.guestValues = new Hashtable();
            }

            // A save from another Facebook account, including when the device holds no Facebook ID
            // yet, raises a cancellable ReplaceSave event that carries the server save and
            // redirects to ReloadCurrent.
            if(saveData.stringValues["FACEBOOK_ID"].ToString() != PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID")){
                //This will include logging in for the first time
                EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.ReplaceSave, "GetSaveFrame.ReplaceSave", "ReloadCurrent", true, saveData));
            }else{
                //Save is from the same account
                if(saveData.timestamp > PlayerData.Instance.GetTimestamp()){
                    //Replace current savefile
                    PlayerData.Instance.ChangePlayerData(saveData);
                    PlayerManager.Instance.Save();
                    EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.UpdateSavefile, "GetSaveFrame.UpdateSavefile", "ReloadCurrent"));
                }else{
                    //Stay on device savefile
                    EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.DoNothing, "GetSaveFrame.DoNothing", string.Empty));
                }
            }

        }else{
            // With no server save, an unlinked device is linked to the current Facebook user and
            // saved, with the connect reward on the event. An already linked device gets a
            // cancellable ResetSave event carrying the Facebook user ID and redirecting to
            // MainMenu.
            if(PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID") == string.Empty){
                //User has no server savefile, and device is not linked to facebook account
                //Link to facebook and save to playfab
                PlayerData.Instance.SetStringValueForKey("FACEBOOK_ID", AccessToken.CurrentAccessToken.UserId);
                PlayerManager.Instance.Save();
                EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.LinkFacebook, "GetSaveFrame.LinkFacebook", string.Empty, SocialManager.FB_CONNECT_REWARD));
            }else{
                //User has no server savefile, device is already linked to a facebook account
                EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.ResetSave, "GetSaveFrame.ResetSave", "MainMenu", true, AccessToken.CurrentAccessToken.UserId));
            }
        }
    }

    void OnGetSaveError(PlayFabError error)
    {
        Debug.Log("PLAYFAB --- Retrieve error: " + error.ErrorMessage);
        PPFrameManager.Instance.ShowGetSave();
        EventManager.Instance.TriggerEvent(new SavefileLoadedEvent(LoadSaveAction.Error, error.ErrorMessage, string.Empty));
        // The loading indicator is found by tag and hidden only on this error path.
        LoadingIndicator loadingIndicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        loadingIndicator.HideLoading();
    }

    //This function is called after login to check if a savefile already exists
    public void CheckForNewSavefile()
    {
        GetUserDataRequest request = new GetUserDataRequest
        {
            PlayFabId = PlayfabManager.Instance.playfabId
        };

        PlayFabClientAPI.GetUserData(request, OnCheckNewSaveResult, OnCheckNewSaveError);
    }

    /// <summary>
    /// Bootup or resume counterpart of OnGetSaveResult. It shows no frame, raises no event and
    /// ignores which Facebook account wrote the save; it acts only when a server save exists and is
    /// newer than the device's.
    /// </summary>
    void OnCheckNewSaveResult(GetUserDataResult result)
    {
        Debug.Log("PLAYFAB --- Save retrieved successfully from bootup/resume");

        if(result.Data.ContainsKey("CurrentCoins")){
            PlayfabSaveData saveData = new PlayfabSaveData();
            saveData.currentCoins = float.Parse(result.Data["CurrentCoins"].Value, CultureInfo.InvariantCulture);
            saveData.timestamp = DateTime.Parse(result.Data["Timestamp"].Value, CultureInfo.InvariantCulture);
            saveData.values = Balance.ConvertStringToHashtable(result.Data["Values"].Value, true);
            saveData.stringValues = Balance.ConvertStringToHashtable(result.Data["StringValues"].Value, false);
            saveData.shopValues = Balance.ConvertStringToHashtable(result.Data["ShopValues"].Value, true);
            saveData.statValues = Balance.ConvertStringToHashtable(StatsTracker.DecompressStatKeys(result.Data["StatValues"].Value), true);
            saveData.achvValues = Balance.ConvertStringToHashtable(result.Data["AchvValues"].Value, true);

            if(result.Data.ContainsKey("GuestValues")){
                saveData.guestValues = Balance.ConvertStringToHashtable(result.Data["GuestValues"].Value, true);    
            }else{
                saveData.guestValues = new Hashtable();
            }

            if(saveData.timestamp > PlayerData.Instance.GetTimestamp()){
                //Replace current savefile
                PlayerData.Instance.ChangePlayerData(saveData);
                PlayerManager.Instance.Save();

                //Don't reload scene if we are on MainMenu
                if(SceneManager.GetActiveScene().name != "MainMenu"){
                    PPFrameManager.Instance.NavigateToScene("MapScene");    
                }
            }
        }
    }

    void OnCheckNewSaveError(PlayFabError error)
    {
        Debug.Log("PLAYFAB --- Retrieve error: " + error.ErrorMessage);
    }

    public void UpdateSaveFile()
    {
        // Uploads only when PlayFab login has succeeded and the device is linked to Facebook, so
        // device-only players never write a server save.
        if(playfabId != string.Empty && PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID") != string.Empty){
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Numbers and the timestamp are written and read in the invariant culture, so devices
            // with different date or decimal formats read each other's saves.
            data.Add("CurrentCoins", PlayerData.Instance.CurrentCoins.ToString(CultureInfo.InvariantCulture));
            data.Add("Timestamp", PlayerData.Instance.GetTimestamp().ToString(CultureInfo.InvariantCulture));
            data.Add("Values", Balance.ConvertHashtableToString(PlayerData.Instance.GetValues()));
            data.Add("StringValues", Balance.ConvertHashtableToString(PlayerData.Instance.GetStringValues()));
            data.Add("ShopValues", Balance.ConvertHashtableToString(ShopDisplayData.Instance.shownItems));
            // Keys are compressed after the table is turned into a string, the reverse of the
            // decompress-then-parse order used on load.
            data.Add("StatValues", StatsTracker.CompressStatKeys(Balance.ConvertHashtableToString(PlayerData.Instance.GetStatValues())));
            data.Add("AchvValues", Balance.ConvertHashtableToString(PlayerData.Instance.GetAchvValues()));
            data.Add("GuestValues", Balance.ConvertHashtableToString(PlayerData.Instance.GetGuestValues()));

            // A value longer than 10000 characters is reported to analytics but still sent
            // unchanged.
            foreach (KeyValuePair<string, string> entry in data)
            {
                if(entry.Value.Length > 10000){
                    AnalyticsManager.ReportSavefileOverflow(entry.Key, entry.Value.Length);
                }
            }

            var request = new UpdateUserDataRequest
            {
                Data = data
            };

            PlayFabClientAPI.UpdateUserData(request, OnUpdateSaveResult, OnUpdateSaveError);
        }
    }

    void OnUpdateSaveResult(UpdateUserDataResult result)
    {
        Debug.Log("PLAYFAB --- Save updated successfully");
    }

    void OnUpdateSaveError(PlayFabError error)
    {
        Debug.Log("PLAYFAB --- Saving error: " + error.ErrorMessage);
    }
}
