/*
 * Purchase result dialog: PurchaseSuccess credits coins, gems or ad removal at once and saves,
 * remembering the balances from before the credit; PurchaseError zeroes all counts and shows the
 * failure. PurchaseComplete, reached from the done button or back, spawns currency pickups for
 * each positive count, hides the frame and raises PurchaseModalCloseEvent for listeners such as
 * RemoveAdsFrame.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;
using SmartLocalization.Editor;

public class PurchaseFrame : ScalingFrame
{
    [SerializeField]
    private LocalizedText title;
    [SerializeField]
    private LocalizedText body;
    [SerializeField]
    private Button doneButton;

    /// <summary>
    /// Amounts credited by this purchase; a positive value is what makes PurchaseComplete spawn
    /// that currency.
    /// </summary>
    private float coinCount;
    private int rubyCount;
    private int sapphireCount;
    /// <summary>
    /// Balances read before crediting, passed to the spawner as the starting values.
    /// </summary>
    private float currentCoinCount;
    private float currentRubyCount;
    private float currentSapphireCount;

    public void PurchaseSuccess(string productId, InAppType type, int quantity) {
        if (type == InAppType.Coins) {
            this.coinCount = quantity;
            // Balance is captured before EarnCoins so the spawned coins start from the old total.
            this.currentCoinCount = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins(this.coinCount);
            title.localizedKey = "PurchaseFrame.Purchase Coins Completed";
            body.localizedKey = "PurchaseFrame.SuccessCoins";
            body.SetParameters(new string[] { quantity.ToString() });
        }
        else if (type == InAppType.Gems) {
            // Gem purchases are split evenly with integer division: 10 gives 5 rubies and 5
            // sapphires, 7 gives 3 and 3.
            this.rubyCount = quantity / 2;
            this.sapphireCount = quantity / 2;
            this.currentRubyCount = PlayerData.Instance.CurrentRubies;
            this.currentSapphireCount = PlayerData.Instance.CurrentSapphires;
            PlayerData.Instance.EarnRubyGems(this.rubyCount);
            PlayerData.Instance.EarnSapphireGems(this.sapphireCount);
            title.localizedKey = "PurchaseFrame.Purchase Gems Completed";
            body.localizedKey = "PurchaseFrame.SuccessGems";
            body.SetParameters(new string[] { this.rubyCount.ToString(), this.sapphireCount.ToString() });
        }
        else if (type == InAppType.RemoveAds) {
            PlayerData.Instance.DisableAds();
            title.localizedKey = "PurchaseFrame.Remove Ads Completed";
            body.localizedKey = "PurchaseFrame.SuccessRemoveAds";
        }

        //in case quit right away
        PlayerManager.Instance.Save();

        AnalyticsManager.DidPurchase(productId);
    }

    public void PurchaseError(string failureReason) {
        this.coinCount = 0;
        this.rubyCount = 0;
        this.sapphireCount = 0;
        this.currentCoinCount = 0;
        this.currentRubyCount = 0;
        this.currentSapphireCount = 0;

        title.localizedKey = "PurchaseFrame.Error on purchasing";
        // The failure reason is used directly as the localization key.
        body.localizedKey = failureReason;
    }

    public void PurchaseComplete() {
        // Subtracting a negative z offset places the spawn point 0.1 further along z than the
        // button.
        Vector3 pos = doneButton.transform.position - new Vector3(0, 0, -0.1f);
        PPCurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();
        // Number of currency kinds being spawned, passed to each SpawnItem: 1 for coins, 2 for
        // gems, 0 after an error or ad removal.
        int spawnCount = (this.coinCount > 0 ? 1 : 0) + (this.rubyCount > 0 ? 1 : 0) + (this.sapphireCount > 0 ? 1 : 0);
        if (this.coinCount > 0) {
            CurrencyValueCount valueCount = PPCurrencySpawner.CoinCountForValue((int)coinCount);
            spawner.SpawnItem(pos, this.currentCoinCount, valueCount, CurrencyType.Coin, spawnCount);
        }
        if(this.rubyCount > 0) {
            CurrencyValueCount valueCount = PPCurrencySpawner.GemCountForValue(rubyCount);
            spawner.SpawnItem(pos, this.currentRubyCount, valueCount, CurrencyType.Ruby, spawnCount);
        }
        if (this.sapphireCount > 0) {
            CurrencyValueCount valueCount = PPCurrencySpawner.GemCountForValue(sapphireCount);
            spawner.SpawnItem(pos, this.currentSapphireCount, valueCount, CurrencyType.Sapphire, spawnCount);
        }
        PPFrameManager.Instance.HideCurrent(true);
        EventManager.Instance.TriggerEvent(new PurchaseModalCloseEvent());
    }

    /// <summary>
    /// Back behaves like the done button, so closing always runs the spawn, the hide and the close
    /// event.
    /// </summary>
    public override void DidPressBack() {
        this.PurchaseComplete();
    }

}
