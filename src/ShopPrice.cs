/*
 * Displays up to three prices (coins, rubies and sapphires), each in its own container that is
 * hidden when that price is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using PotionPunch;
using TalnoRa.Constants;

public class ShopPrice : MonoBehaviour {

    [SerializeField]
    private GameObject coinPriceContainer;
    [SerializeField]
    private GameObject rubyPriceContainer;
    [SerializeField]
    private GameObject sapphirePriceContainer;
    [SerializeField]
    private GameObject gemsContainer;
    [SerializeField]
    private Text coinPriceText;
    [SerializeField]
    private Text rubyPriceText;
    [SerializeField]
    private Text sapphirePriceText;

    /// <summary>
    /// Set the price data for the displayed prices
    /// </summary>
    public void SetData(float coinPrice, float rubyPrice, float sapphirePrice)
    {
        // Each price is tested for exactly zero on its own; (150, 0, 2) shows the coin and
        // sapphire containers and hides the ruby one. All three amounts go through the same coin
        // formatter.
        if (coinPrice == 0)
        {
            coinPriceContainer.SetActive(false);
        }
        else
        {
            coinPriceContainer.SetActive(true);
            coinPriceText.text = Constants.FormattedCoins(coinPrice);
        }

        if (rubyPrice == 0)
        {
            rubyPriceContainer.SetActive(false);
        }
        else
        {
            rubyPriceContainer.SetActive(true);
            rubyPriceText.text = Constants.FormattedCoins(rubyPrice);
        }

        if (sapphirePrice == 0)
        {
            sapphirePriceContainer.SetActive(false);
        }
        else
        {
            sapphirePriceContainer.SetActive(true);
            sapphirePriceText.text = Constants.FormattedCoins(sapphirePrice);
        }
    }
}
