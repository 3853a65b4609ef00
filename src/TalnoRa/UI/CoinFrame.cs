/*
 * Currency bar frame that shows coins, rubies and sapphires and routes bar taps to the shop
 * frames. While enabled it listens for tutorial and currency-refresh events. A tutorial EarnCoins
 * event grants coins, and a refresh event animates all three bars to PlayerData values. On focus
 * and show it checks the ANIMATE_PREVIOUS_DAY_COINS flag to pick the coin value and the events to
 * raise. The two empty event types at the end are the one this frame listens for and the one it
 * raises on show.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor;
using Lanretor.UI;
using Bribedex;
using TalnoRa.Constants;
using SmartLocalization;

namespace TalnoRa.UI
{
	public class CoinFrame : MovingFrame
	{
		public GameObject removeAdsBanner;
		public ShopMoneyBar coinsBar;
		public ShopMoneyBar rubyBar;
		public ShopMoneyBar sapphireBar;

		void Start()
		{
		}

		#region Events
		/// <summary>
		/// Subscribing here and removing in OnDisable means a disabled frame receives no events.
		/// </summary>
		public void OnEnable()
        {
            Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
            Singleton<EventManager>.Instance.AddListener<RefreshCurrencyEvent>(RefreshCurrency);
        }

		public void OnDisable()
		{
            // Removal is skipped when the manager instance is null.
            if (Singleton<EventManager>.Instance != null)
            {
                Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
                Singleton<EventManager>.Instance.RemoveListener<RefreshCurrencyEvent>(RefreshCurrency);
            }
		}

        public void TutorialEventReceived(TutorialActionEvent tutorialEvent)
		{
			
			// Only the EarnCoins key is handled. If Amount fails to parse, TryParse leaves amount
			// at 0, so no coins are added, but the bar still refreshes.
			if(tutorialEvent.eventKey == "EarnCoins")
			{
				string amountStr = tutorialEvent.table.GetValueForKey("Amount");
				float amount;
				float.TryParse(amountStr, out amount);
				PlayerData.Instance.EarnCoins(amount);
				RefreshCoinText(true);
			}
		}

		/// <summary>
		/// Routing depends on the current frame. From offers, two frames are hidden before the coin
		/// shop opens. If the coin shop is already open, it returns without blurring. On the map,
		/// the shop opens on top. Anywhere else, the current frame is hidden first.
		/// </summary>
		public void DidPressCoins()
		{
            if (PPFrameManager.Instance.CurrentFrame.Identifier == "OFFERSFRAME")
            {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppCoins();
            }
            else if (PPFrameManager.Instance.CurrentFrame.Identifier == "INAPPFRAME" &&
                PPFrameManager.Instance.CurrentFrame.subId == "INAPPFRAMECOINS")
            {
                return;
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME"){
                PPFrameManager.Instance.ShowInAppCoins();
            }
            else
            {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppCoins();
            }

            GameObject blurObject = GameObject.FindGameObjectWithTag("BlurBackground");

            if ((blurObject != null)  && blurObject.GetComponent<BlurShaderPanel>() != null)
            {
                blurObject.GetComponent<BlurShaderPanel>().ShowBlur();
            }
		}

        /// <summary>
        /// Same routing as DidPressCoins, but it targets the gem shop and checks for the
        /// INAPPFRAMEGEMS sub-id.
        /// </summary>
        public void DidPressGems()
        {
            if (PPFrameManager.Instance.CurrentFrame.Identifier == "OFFERSFRAME")
            {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppGems();
            }
            else if (PPFrameManager.Instance.CurrentFrame.Identifier == "INAPPFRAME" &&
                PPFrameManager.Instance.CurrentFrame.subId == "INAPPFRAMEGEMS")
            {
                return;
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME"){
                PPFrameManager.Instance.ShowInAppGems();
            }
            else
            {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppGems();
            }

            GameObject blurObject = GameObject.FindGameObjectWithTag("BlurBackground");

            if ((blurObject != null)  && blurObject.GetComponent<BlurShaderPanel>() != null)
            {
                blurObject.GetComponent<BlurShaderPanel>().ShowBlur();
            }
        }

		/// <summary>
		/// Passes the value to the coin bar's DidChangeCoins with animation on; the ruby and
		/// sapphire variants do the same on their bars.
		/// </summary>
		public void AddAnimatedCoin(float coin)
		{
			coinsBar.DidChangeCoins(coin, true);
		}

        public void AddAnimatedRuby(float ruby)
        {
            rubyBar.DidChangeCoins(ruby, true);
        }

        public void AddAnimatedSapphire(float sapphire)
        {
            sapphireBar.DidChangeCoins(sapphire, true);
        }

		/// <summary>
		/// Sets the coin bar to PlayerData's current coins; skipped if the bar is not assigned.
		/// </summary>
		public void RefreshCoinText(bool animated = false)
		{
			if(coinsBar != null)
			{
				coinsBar.DidChangeCoins(PlayerData.Instance.CurrentCoins, animated);
			}
		}

        /// <summary>
        /// Rubies and sapphires are read from the BOOSTER1_QUANTITY and BOOSTER2_QUANTITY levels.
        /// </summary>
        public void RefreshGemText(bool animated = false)
        {
            if(rubyBar != null)
            {
                rubyBar.DidChangeCoins(PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY"), animated);
            }
            if(sapphireBar != null)
            {
                sapphireBar.DidChangeCoins(PlayerData.Instance.LevelForKey("BOOSTER2_QUANTITY"), animated);
            }
        }

		/// <summary>
		/// Shows the stored PREVIOUS_DAY_COINS value with no animation.
		/// </summary>
		public void ShowPreviousCoins(){
			if(coinsBar != null)
			{
                coinsBar.DidChangeCoins(PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS"), false);
			}
		}

		#endregion

		/// <summary>
		/// Gem bars always refresh without animation. The coin bar shows the previous-day value
		/// while ANIMATE_PREVIOUS_DAY_COINS is 1, and the current coins otherwise.
		/// </summary>
		public override void DidFocus()
		{
			base.DidFocus();
            RefreshGemText();

            if (PlayerData.Instance.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS") == 1)
            {
                ShowPreviousCoins();
            }
            else
            {
                RefreshCoinText();
            }
		}

        protected override void DidShow()
        {
            base.DidShow();

            // The same flag makes a show raise EarnCoinsFromVenueEvent; CoinFrameShownEvent is
            // raised on every show.
            if (PlayerData.Instance.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS") == 1)
            {
                Singleton<EventManager>.Instance.TriggerEvent(new MapVenue.EarnCoinsFromVenueEvent());
            }

            Singleton<EventManager>.Instance.TriggerEvent(new CoinFrameShownEvent());
        }

        /// <summary>
        /// Acts only when the map frame is current; from any other frame the tap does nothing.
        /// </summary>
        public void DidPressRemoveAds()
		{
			if (PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME")
			{
				Hide();
				PPFrameManager.Instance.ShowRemoveAds();

                GameObject blurObject = GameObject.FindGameObjectWithTag("BlurBackground");

                if ((blurObject != null)  && blurObject.GetComponent<BlurShaderPanel>() != null)
                {
                    blurObject.GetComponent<BlurShaderPanel>().ShowBlur();
                }
            }
        }

        /// <summary>
        /// Animates all three bars to the values stored in PlayerData.
        /// </summary>
        public void RefreshCurrency(RefreshCurrencyEvent refreshEvent)
        {
            RefreshCoinText(true);
            RefreshGemText(true);
        }
	}
}

/// <summary>
/// Carries no data; raising it makes any enabled CoinFrame refresh all bars with animation.
/// </summary>
public class RefreshCurrencyEvent : GameEvent
{
    public RefreshCurrencyEvent(){}
}

/// <summary>
/// Carries no data; raised by CoinFrame.DidShow on every show.
/// </summary>
public class CoinFrameShownEvent : GameEvent
{
    public CoinFrameShownEvent(){}
}
