/*
 * Remove-ads offer: shows the store price if Purchaser has one for this product, starts the
 * purchase behind a loading indicator, and closes itself when any purchase dialog raises
 * PurchaseModalCloseEvent while it is enabled.
 */
using System;
using UnityEngine;
using TalnoRa.UI;
using UnityEngine.UI;

public class RemoveAdsFrame : ScalingFrame
{
    [SerializeField]
	private Text buyButtonText;
    private string productId = "remove_ads";

	void Start() {
		if (Purchaser.Instance.updatedPrices.Contains(productId)) {
			this.buyButtonText.text = (string)Purchaser.Instance.updatedPrices[productId];
		}
	}
	

	public void BuyRemoveAds() {
        // Interaction stays disabled until DidClosePurchaseModal restores it.
        this.Interactable = false;
        LoadingIndicator indicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        indicator.ShowLoading();
        Purchaser.Instance.PurchaseInApp(productId);
        
    }
	
	/// <summary>
	/// Hides this frame, re-shows the frame FrameFromTop(1) returns, and hides the blur background
	/// when one is tagged.
	/// </summary>
	public override void DidPressBack() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
        GameObject go = GameObject.FindGameObjectWithTag("BlurBackground");
        if (go != null && go.GetComponent<BlurShaderPanel>() != null) {
            go.GetComponent<BlurShaderPanel>().HideBlur(true);
        }
    }

    /// <summary>
    /// Listens only while enabled, so close events raised while the frame is disabled are not
    /// received.
    /// </summary>
    private void OnEnable() {
        EventManager.Instance.AddListener<PurchaseModalCloseEvent>(DidClosePurchaseModal);
    }

    private void OnDisable() {
        EventManager.Instance.RemoveListener<PurchaseModalCloseEvent>(DidClosePurchaseModal);
    }

    public void DidClosePurchaseModal(PurchaseModalCloseEvent closeEvent) {
        this.Interactable = true;
        this.DidPressBack();
    }
}
