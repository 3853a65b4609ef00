/*
 * Modal shown when the player cannot afford a purchase. It fills its texts with the coin or gem
 * currency name and, on confirm, forwards to the owning shop or venue frame's buy-currency
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;
using SmartLocalization;
using PotionPunch;
using TalnoRa.UI;
using Lanretor.UI;

public class ShopPurchaseModal : MonoBehaviour {

    [SerializeField]
    private Frame frame;
    [SerializeField]
    private LocalizedText title;
    [SerializeField]
    private LocalizedText description;
    [SerializeField]
    private LocalizedText buttonText;

    /// <summary>
    /// Set by SetPurchaseData; Coin picks the coin path, and every other value picks the gem path.
    /// </summary>
    protected CurrencyType type;

    public void SetFrame(Frame frame)
    {
        this.frame = frame;
    }

    public void SetPurchaseData(CurrencyType type)
    {
        this.type = type;
        // Title, description and button text each get the same localized currency name as their
        // parameter.
        if (type == CurrencyType.Coin)
        {
            title.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Coins") });
            description.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Coins") });
            buttonText.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Coins") });
        }
        else
        {
            title.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Gems") });
            description.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Gems") });
            buttonText.SetParameters(new string[] { LanguageManager.Instance.GetTextValue("Generic.Gems") });
        }
    }

    public virtual void PurchaseMoreCurrency()
    {
        // The frame's runtime type picks the handler, checked as ShopFrame first and then
        // VenueFrame; with any other frame, or none, nothing happens.
        if (frame as ShopFrame)
        {
            if (type == CurrencyType.Coin)
            {
                ((ShopFrame)frame).DidPressCoins();
            }
            else
            {
                ((ShopFrame)frame).DidPressGems();
            }
        }
        else if (frame as VenueFrame)
        {
            if (type == CurrencyType.Coin)
            {
                ((VenueFrame)frame).DidPressCoins();
            }
            else
            {
                ((VenueFrame)frame).DidPressGems();
            }
        }
    }

    public void CloseModal()
    {
        // Destroys the whole modal object, not just this component.
        Destroy(gameObject);
    }
}
