/*
 * Offers a boost for one venue, paid either by watching a rewarded ad or by spending the venue's
 * gem cost. SetVenueToBoost must be called first: it stores the venue and its cost and fills the
 * labels and gem icon. The three modals act as steps: the main choice, the gem confirmation, then
 * a notice. Both ways of paying end in WatchAdSuccess, which sets the venue's boosts-left key to 3
 * and saves. Going back raises the boosted event only after a success, then returns to the frame
 * below and hides any blur.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;
using Bribedex;
using SmartLocalization;
using SmartLocalization.Editor;

public class WatchAdFrame : ScalingFrame
{
    #region Member Variables
    public GameObject mainModal;
    public GameObject useGemsModal;
    public GameObject notifModal;

    public LocalizedText venueNameLabel;
    public LocalizedText useGemsText;
    public LocalizedText notifText;

    public LocalizedText gemCost;
    public Image gemImage;
    public VenueList venueList;

    /// <summary>
    /// Set on a successful boost and read in DidPressBack to decide whether to raise the boosted
    /// event.
    /// </summary>
    bool boostSuccess;
    int venueToBoost;
    string venueName;
    BoostCost boostCost;
    #endregion

    void Start(){
        mainModal.SetActive(true);
        useGemsModal.SetActive(false);
        notifModal.SetActive(false);
    }

    public void SetVenueToBoost(int venue){
        venueToBoost = venue;
        venueName = venueList.GetVenueForIndex(venueToBoost).name;
        boostCost = venueList.GetVenueForIndex(venueToBoost).boostCost;
        venueNameLabel.SetKey("VenueName." + venueName);
        gemCost.SetKey("BoostFrame.Use {0}");
        // The cost fills the placeholder in the key.
        gemCost.SetParameters(new string[]{boostCost.cost.ToString()});
        // Any gem type other than Ruby is shown as sapphires.
        if (boostCost.type == GemType.Ruby){
            useGemsText.SetKey("BoostFrame.GemAsk");
            useGemsText.SetParameters(new string[]{boostCost.cost.ToString(), LanguageManager.Instance.GetTextValue("Common.Rubies"), LanguageManager.Instance.GetTextValue("VenueName." + venueName)});
            gemImage.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby", typeof(Sprite));
        } else {
            useGemsText.SetKey("BoostFrame.GemAsk");
            useGemsText.SetParameters(new string[]{boostCost.cost.ToString(), LanguageManager.Instance.GetTextValue("Common.Sapphires"), LanguageManager.Instance.GetTextValue("VenueName." + venueName)});
            gemImage.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire", typeof(Sprite));
        }
    }

    public void DidPressWatchAd(){
        // With no ad ready, the failure notice shows instead. Otherwise WatchAdSuccess is passed
        // to the ad manager as the completion callback.
        if (AdManager.HasIncentivizedAds()){
            AdManager.RequestIncentivized(WatchAdSuccess);
        }
        else {
            WatchAdFail("BoostFrame.NoAvailable");
        }
    }

    public void DidPressUseGems(){
        mainModal.SetActive(false);
        useGemsModal.SetActive(true);
    }

    public void TryUseGems(){
        useGemsModal.SetActive(false);
        // The gem modal closes first. The cost is spent only when there is enough of the boost's
        // own gem type. Otherwise the not-enough-gems notice shows.
        if (boostCost.type == GemType.Ruby && boostCost.cost <= PlayerData.Instance.CurrentRubies){
            PlayerData.Instance.SpendRubyGems(boostCost.cost);
            EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());
            WatchAdSuccess(true);
        } else if (boostCost.type == GemType.Sapphire && boostCost.cost <= PlayerData.Instance.CurrentSapphires){
            PlayerData.Instance.SpendSapphireGems(boostCost.cost);
            EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());
            WatchAdSuccess(true);
        } else{
            WatchAdFail("BoostFrame.Not enough gems");
        }
    }

    public void WatchAdSuccess(bool success){
        mainModal.SetActive(false);
        notifModal.SetActive(true);
        notifText.localizedKey = "BoostFrame.BoostSuccess";
        notifText.SetParameters(new string[]{LanguageManager.Instance.GetTextValue("VenueName." + venueName)});
        boostSuccess = true;

        // A success always sets three boosts, replacing any boosts left, and saves at once.
        PlayerData.Instance.SetKeyValue("VENUE" + venueToBoost + "_BOOSTS_LEFT", 3);
        PlayerManager.Instance.Save();
    }

    public void WatchAdFail(string message){
        mainModal.SetActive(false);
        notifModal.SetActive(true);
        notifText.SetKey(message);
    }

    public override void DidPressBack()
    {
        base.DidPressBack();
        if (boostSuccess){
            // Lets listeners know a boost was bought before the frame closes.
            EventManager.Instance.TriggerEvent(new MapVenue.VenueBoostedEvent());
        }
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);

        // Remove blur panel if it exists
        GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
        if (blur != null && blur.GetComponent<BlurShaderPanel>() != null)
        {
            blur.GetComponent<BlurShaderPanel>().HideBlur(true);
        }
    }
}
