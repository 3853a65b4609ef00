/*
 * Main menu frame that sends the play and Facebook buttons through an Android storage permission
 * check, then hides itself and loads the next scene. It also holds debug controls that edit saved
 * venue and day values. When play or Facebook is pressed on Android without the write permission,
 * the frame stores which action was asked for and shows the permission frame. The
 * PermissionGrantedEvent handler, registered in OnEnable, then reruns that action. Play sets a
 * flag and hides the frame, and DidHide reads the flag to pick the comics scene for a fresh save
 * or the map otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

using Lanretor.UI;

using PotionPunch;
using TalnoRa.Constants;
using TalnoRa.UI;
using SmartLocalization;
using SmartLocalization.Editor;

public class MainMenuFrame : ScalingFrame
{

    /// <summary>
    /// Chooses the action PermissionAllowed reruns after the prompt: "facebook" reruns the Facebook
    /// login, and any other value, including null, reruns play.
    /// </summary>
    private string permissionRedirect;
    /// <summary>
    /// Copied from the grant event's justOnce flag; while true, the permission check in
    /// DidPressPlay and DidPressFacebookLogin is skipped so the rerun goes straight through.
    /// </summary>
    private bool skipPermissionForNow;
    public GameObject fbConnectButton;
    /// <summary>
    /// Set only by DidPressPlay, so a hide started by anything else leaves the scene unchanged in
    /// DidHide.
    /// </summary>
    private bool shouldNavigate;

    public GameObject aboutFrame;
    public UnlockList list;
    public GuestList guestList;
    public GameObject cheatzPanel;
    public Text textUI;
    public Text textUI2;

    protected override void WillShow()
    {
        base.WillShow();
        
        // The connect button is shown only while no Facebook login is active, rechecked on every
        // show.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            fbConnectButton.SetActive(false);
        }
        else
        {
            fbConnectButton.SetActive(true);
        }        
    }

    protected override void DidShow()
    {
        base.DidShow();
        UpdateDayString();
        UpdateVenueString();
    }

    public void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<PermissionGrantedEvent>(PermissionAllowed);
    }

    public void OnDisable()
    {
        // The event manager instance is checked before removing the listener, since it may already
        // be null when this object is disabled.
        if (Bribedex.Singleton<EventManager>.Instance != null)
        {
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<PermissionGrantedEvent>(PermissionAllowed);
        }
    }

    public void DidPressPlay()
    {
        // The prompt appears only on Android, and only when the storage permission is missing, has
        // not been permanently denied and skipPermissionForNow is false; in every other case play
        // starts at once.
        if (Application.platform == RuntimePlatform.Android
            && !NoodlePermissionGranter.CheckPermission(NoodlePermissionGranter.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE)
            && !PhoneSettings.Instance.permissionPermanentlyDenied
            && !skipPermissionForNow)
        {
            permissionRedirect = "play";
            PPFrameManager.Instance.ShowGrantPermissions();
        }
        else
        {
            // Menu input is turned off so the buttons cannot be pressed again while the frame
            // hides; the scene load itself waits for DidHide.
            menuGroup.interactable = false;
            PPFrameManager.Instance.HideCurrent(true);
            shouldNavigate = true;

            // The logo object is found by tag and hidden only if present, so play still works in a
            // scene without it.
            GameObject go = GameObject.FindWithTag("MainMenuObjects");
            if(go != null)
            {
                MainMenuObjects mainMenuObjects = go.GetComponent<MainMenuObjects>();
                mainMenuObjects.HideLogo();
            }
        }
    }

    protected override void DidHide()
    {
        base.DidHide();
        if (shouldNavigate)
        {
            // Venue 0 with 0 finished days counts as a fresh start and goes to "Comics"; venue 0
            // with 2 days, or any later venue, goes to "MapScene".
            if (PlayerData.Instance.GetCurrentVenue() == 0 && PlayerData.Instance.GetDaysForCurrentVenue() == 0)
            {
                PPFrameManager.Instance.NavigateToScene("Comics");
            }
            else
            {
                PPFrameManager.Instance.NavigateToScene("MapScene");
            }
        }
    }

    public void DidPressOptions()
    {
        PPFrameManager.Instance.ShowOptions(true);
    }

    public void DidPressAbout()
    {
        GameObject go = GameObject.Instantiate(aboutFrame);
        Frame frame = go.GetComponent<Frame>();
        PPFrameManager.Instance.Show(frame, true);
    }

    public void DidPressMoreGames()
    {
    }

    public void TriggerBack()
    {
        PPFrameManager.Instance.ShowExit();
    }

    public void DidPressFacebookLogin()
    {
        if (Application.platform == RuntimePlatform.Android
            && !NoodlePermissionGranter.CheckPermission(NoodlePermissionGranter.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE)
            && !PhoneSettings.Instance.permissionPermanentlyDenied
            && !skipPermissionForNow)
        {
            permissionRedirect = "facebook";
            PPFrameManager.Instance.ShowGrantPermissions();
        }
        else
        {
            PPFrameManager.Instance.ShowFacebook();
        }
    }

    public void PermissionAllowed(PermissionGrantedEvent permissionEvent)
    {
        skipPermissionForNow = permissionEvent.justOnce;

        if(permissionRedirect == "facebook")
        {
            DidPressFacebookLogin();
        }
        else
        {
            DidPressPlay();
        }
    }

    public void SecretButtonPressed()
    {
    }

    public void DidPressDayPlus()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();
        
        // Days are stored per venue under a key built from the venue index, so venue 2 gives
        // "VENUE2_DAYS"; the count rises by one with no upper bound.
        string key = "VENUE" + venueType + "_DAYS";
        int days = PlayerData.Instance.LevelForKey(key);
        days++;
        PlayerData.Instance.SetKeyValue(key, days);
        UpdateDayString();
    
        list.CheckUnlocks();
    }

    private void UpdateDayString()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();
        string day = "Finished Days: " + PlayerData.Instance.GetDaysForCurrentVenue();
        textUI.text = day;
    }

    public void DidPressDayMinus()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();

        string key = "VENUE" + venueType + "_DAYS";
        int days = PlayerData.Instance.LevelForKey(key);
        // Lowering stops at zero: 0 stays 0 and 3 becomes 2.
        days = Mathf.Max(0, days-1);
        PlayerData.Instance.SetKeyValue(key, days);

        UpdateDayString();
    }

    #region Venue

    /// <summary>
    /// Writes the larger of the stored and given value, so it can only raise a key: stored 0 with
    /// current 1 gives 1, and stored 4 stays 4.
    /// </summary>
    private void UseMax(string key, int current)
    {
        int stored = PlayerData.Instance.LevelForKey(key);
        stored = Mathf.Max(current, stored);
        PlayerData.Instance.SetKeyValue(key, stored);
    }

    public void DidPressVenuePlus()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();
        // The active venue is capped at 3, so pressing again on the last venue rewrites 3 and
        // re-applies the steps below.
        venueType = Mathf.Clamp(venueType + 1, 0, 3);
        PlayerData.Instance.SetKeyValue("VENUE_ACTIVE", venueType);

        if (venueType > 0)
        {
            string key = "VENUE" + (venueType - 1) + "_DAYS";
            int days = PlayerData.Instance.LevelForKey(key);
            // The venue just left gets at least the day count that unlocks the next venue; if that
            // setting were 5, a stored 2 becomes 5, while a higher count is kept.
            days = Mathf.Max(days, Balance.daysToUnlockNextVenue);

            // if we switch to a new venue - start this done and update next one to max
            UseMax("DURATION_VENUE" + venueType, 1);
            UseMax("PATIENCE_VENUE" + venueType, 1);
            UseMax("TIP_VENUE" + venueType, 1);
            UseMax("ARRIVAL_VENUE" + venueType, 1);

            PlayerData.Instance.SetKeyValue(key, days);
        }

        // The unlocked venue count only grows, to at least the new index plus one; moving to venue
        // 2 makes it at least 3.
        int venuesUnlocked = PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
        if (venuesUnlocked < venueType + 1)
        {
            PlayerData.Instance.SetKeyValue("VENUES_UNLOCKED", venueType + 1);
        }

        UpdateVenueString();
        UpdateDayString();

        list.CheckUnlocks();
    }

    private void UpdateVenueString()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();
        string venueName = "";

        // Indices 0 to 2 map to their own names, and every other value falls through to the last
        // name.
        if (venueType == 0)
        {
            venueName = "Starluck";
        }
        else if (venueType == 1)
        {
            venueName = "Ironboar";
        }
        else if (venueType == 2)
        {
            venueName = "Wildwood";
        }
        else
        {
            venueName = "Cloverleaf";
        }

        textUI2.text = "Current Venue: " + venueName;
    }

    public void DidPressVenueMinus()
    {
        int venueType = PlayerData.Instance.GetCurrentVenue();
        venueType = Mathf.Clamp(venueType - 1, 0, 3);
        // Going back only changes the active venue, never below 0; day counts and the unlocked
        // count stay as they are.
        PlayerData.Instance.SetKeyValue("VENUE_ACTIVE", venueType);

        UpdateVenueString();
        UpdateDayString();

        list.CheckUnlocks();
    }

    #endregion

    #region SAVE / LOAD / CLEAR

    public void Save()
    {
        PlayerManager.Instance.Save();
    }

    public void Load()
    {
        PlayerManager.Instance.LoadPlayerData();
    }

    public void UnlockAllGuests()
    {
        // Each press raises every listed guest by one level, capped at the balance maximum; a
        // guest already at the cap stays there.
        foreach (var data in guestList.shopData)
        {
            int val = PlayerData.Instance.GetGuestLevel(data.key);
            PlayerData.Instance.SetGuestLevel(data.key, Mathf.Min(val + 1, Balance.guestMaxLevel));

            Debug.Log("data.key: " + data.key + " LVL: " + val);
        }
    }

    public void ClearSave()
    {
        PlayerManager.Instance.ClearSaveData();
        UpdateDayString();
        UpdateVenueString();
    }
    #endregion
}
