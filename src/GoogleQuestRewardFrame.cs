/*
 * Grants a quest reward parsed from text and plays the currency fly-in for it. SetRewardText
 * parses the amounts, shows them through shopPrice, credits each positive currency at once, saves,
 * and records the balances held before the grant. ReceiveReward later spawns animated items from
 * rewardOrigin that start at those recorded balances, so SetRewardText must run first. Back hides
 * this frame, shows the next frame from the top and hides the blur.
 */
using UnityEngine;
using System.Collections;
using TalnoRa.UI;

public class GoogleQuestRewardFrame : ScalingFrame
{
    [SerializeField] ShopPrice shopPrice;
    [SerializeField] Transform rewardOrigin;
    private int coinCount;
    private int rubyCount;
    private int sapphireCount;

    private float currentCoinCount;
    private float currentRubyCount;
    private float currentSapphireCount;

    public void SetRewardText(string rewardText)
    {
        // Each of the three keys must hold an int value, since the unboxing casts throw otherwise.
        Hashtable rewardTable = Balance.ConvertStringToHashtable(rewardText, true);

        coinCount = (int)rewardTable["coin"];
        rubyCount = (int)rewardTable["ruby"];
        sapphireCount = (int)rewardTable["sapphire"];

        shopPrice.SetData(coinCount, rubyCount, sapphireCount);

        // The balance is read before crediting: with 200 coins and a reward of 30,
        // currentCoinCount is 200 and the balance becomes 230. Amounts of zero or less are neither
        // credited nor animated.
        if (coinCount > 0)
        {
            currentCoinCount = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins(coinCount);
        }
        if (rubyCount > 0)
        {
            currentRubyCount = PlayerData.Instance.CurrentRubies;
            PlayerData.Instance.EarnRubyGems(rubyCount);
        }
        if (sapphireCount > 0)
        {
            currentSapphireCount = PlayerData.Instance.CurrentSapphires;
            PlayerData.Instance.EarnSapphireGems(sapphireCount);
        }

        PlayerManager.Instance.Save();
    }

    public void ReceiveReward()
    {
        Vector3 origin = rewardOrigin.position;

        PPCurrencySpawner itemSpawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();

        if (coinCount > 0)
        {
            // Coins and gems use different helpers to turn the amount into a spawn count.
            CurrencyValueCount countVal = PPCurrencySpawner.CoinCountForValue(coinCount);
            itemSpawner.SpawnItem(origin, currentCoinCount, countVal, CurrencyType.Coin);
        }

        if (rubyCount > 0)
        {
            CurrencyValueCount countVal = PPCurrencySpawner.GemCountForValue(rubyCount);
            itemSpawner.SpawnItem(origin, currentRubyCount, countVal, CurrencyType.Ruby);
        }

        if (sapphireCount > 0)
        {
            CurrencyValueCount countVal = PPCurrencySpawner.GemCountForValue(sapphireCount);
            itemSpawner.SpawnItem(origin, currentSapphireCount, countVal, CurrencyType.Sapphire);
        }
    }

    public override void DidPressBack()
    {
        base.DidPressBack();
        PPFrameManager.Instance.HideCurrent();
        PPFrameManager.Instance.FrameFromTop(1).Show();
        GameObject blurPanel = GameObject.FindGameObjectWithTag("BlurBackground");
        // The blur panel may be absent, so both the object and its component are checked before
        // use.
        if (blurPanel != null && blurPanel.GetComponent<BlurShaderPanel>() != null)
        {
            blurPanel.GetComponent<BlurShaderPanel>().HideBlur();
        }
    }
}
