/*
 * Scroller cell that displays one achievement and lets the player claim its reward.
 * SetAchievementsData stores the data, sets localization keys, starts the icon bundle load,
 * chooses the reward sprite and particle prefabs, and then calls Refresh. Refresh reads PlayerData
 * to pick one of three looks: claimed, claimable or in progress. DidPressClaim records completion,
 * spawns a currency animation, credits the reward, refreshes, plays ClaimAnimation, notifies the
 * callback and saves. Each call to SetAchievementsData overwrites everything the previous call
 * set, so the cell can be given a new achievement.
 */
using System;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using TalnoRa.Constants;
using Bribedex;

public class AchievementsItem : EnhancedScrollerCellView
{
	[SerializeField]
	private LocalizedText name;

	[SerializeField]
	private LocalizedText description;

	[SerializeField]
	private Image icon;

	[SerializeField]
	private Outline titleOutline;

	[SerializeField]
	private Image background;

	[SerializeField]
	private Text rewardText;

	[SerializeField]
	private Image rewardIcon;

	[SerializeField]
	private Image progressBarContainer;

	[SerializeField]
	private Image progressBar;

	[SerializeField]
	private Button claimButton;

	[SerializeField]
	private Image checkIcon;

	[SerializeField]
	private GameObject bronzeBurst;

	[SerializeField]
	private GameObject bronzeGlow;

	[SerializeField]
	private GameObject silverBurst;

	[SerializeField]
	private GameObject silverGlow;

	[SerializeField]
	private GameObject goldBurst;

	[SerializeField]
	private GameObject goldGlow;

	[SerializeField]
	private GameObject crystalBurst;

	[SerializeField]
	private GameObject crystalGlow;



	/// <summary>
	/// Set by SetAchievementsData. Refresh, DidPressClaim and DidLoadBundle all read it, so none of
	/// them can run before that call.
	/// </summary>
	private AchievementsData data;
	private string achievementKey;

	/// <summary>
	/// Assigned from one of the four tiers in SetAchievementsData. If particleType matches none of
	/// them, these keep whatever an earlier call set.
	/// </summary>
	private GameObject burstPrefab;
	private GameObject glowPrefab;
	/// <summary>
	/// This cell's own copy of the icon material, so setting _Progress here does not affect other
	/// icons. Refresh destroys the old copy when it installs a new one.
	/// </summary>
	private Material iconMaterial;

	/// <summary>
	/// Local scales applied to the burst and glow after they are parented under the icon.
	/// </summary>
	private float burstScale = 60;
	private float glowScale = 65;

	/// <summary>
	/// Called with the achievement key after a claim has been processed.
	/// </summary>
	public Action<string> didAchieveCallback;

	public AnimationCurve claimCurve;

	public float animSpeed = 2f;

	/// <summary>
	/// Callback for LoadAssetBundle. The icon stays hidden until the bundle has loaded, and then
	/// its sprite is looked up by asset name.
	/// </summary>
	private void DidLoadBundle(string bundlename)
	{
		icon.gameObject.SetActive(true);

		icon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.icon.assetName, typeof(Sprite));
	}

	public void SetAchievementsData( AchievementsData aData)
	{
		data = aData;
		achievementKey = aData.key;

		// Both keys are built from the name field, not the key field. For example, a name "X"
		// gives "Achievement.X" and "AchievementDesc.X".
		name.SetKey("Achievement." + aData.name);
		description.SetKey("AchievementDesc." + aData.name);

		icon.gameObject.SetActive(false);
		AssetLoader.Instance.LoadAssetBundle(aData.icon.assetBundleName, DidLoadBundle);

		// The amount is formatted with FormattedCoins whatever the reward type.
		rewardText.text = Constants.FormattedCoins(aData.reward);

		// Every reward type other than rubies or sapphires, Coins included, shows the coin sprite.
		if(aData.rewardType == AchievementRewardType.RubyGems)
		{
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby", typeof(Sprite));
		} else if(aData.rewardType == AchievementRewardType.SapphireGems)
		{
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire", typeof(Sprite));
		} else
		{
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite));
		}
		rewardIcon.SetNativeSize();

		if(aData.particleType == AchievementParticleType.Bronze)
		{
			burstPrefab = bronzeBurst;
			glowPrefab = bronzeGlow;
		} else if(aData.particleType == AchievementParticleType.Silver)
		{
			burstPrefab = silverBurst;
			glowPrefab = silverGlow;
		} else if(aData.particleType == AchievementParticleType.Gold)
		{
			burstPrefab = goldBurst;
			glowPrefab = goldGlow;
		} else if (aData.particleType == AchievementParticleType.Crystal)
		{
			burstPrefab = crystalBurst;
			glowPrefab = crystalGlow;
		}

		// A hidden achievement deactivates the cell, but Refresh still runs below.
		if(data.hidden)
		{
			gameObject.SetActive(false);
		}

		Refresh();
	}

	public void Refresh()
	{
		progressBarContainer.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(false);
		checkIcon.gameObject.SetActive(false);

		// The copy is made from icon.material, which after the first Refresh is the previous copy.
		// The previous copy is destroyed only after the new one exists.
		Material newMaterial = GameObject.Instantiate(icon.material);
		newMaterial.SetFloat("_Progress", 0);
		if (iconMaterial != null)
		{
			Destroy(iconMaterial);
		}
		iconMaterial = newMaterial;
		icon.material = newMaterial;

		titleOutline.enabled = false;
		// The unclaimed look is applied first, so a cell that previously showed a claimed row is
		// reset. The claimed branch then overrides it.
		description.GetComponent<Text>().color = new Color(0.72f, 0.33f, 0.53f);

		background.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("achvui_row_unclaimed", typeof(Sprite));
		// Level 1 marks the achievement as claimed. Otherwise the row is claimable once the stat
		// reaches amountRequired, and in progress below that.
		if(PlayerData.Instance.GetAchievementLevel(data.key) == 1)
		{
			checkIcon.gameObject.SetActive(true);
			icon.material.SetFloat("_Progress", 1);

			titleOutline.enabled = true;
			description.GetComponent<Text>().color = new Color(1f, 0.81f, 0.41f);

			background.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("achvui_row_claimed", typeof(Sprite));

		} 
		else
		{
			if(PlayerData.Instance.GetStatInt(data.conditionKey) >= data.amountRequired)
			{
				claimButton.gameObject.SetActive(true);
			} else
			{
				progressBarContainer.gameObject.SetActive(true);
				// The int stat is divided by a float, so this is float division. Example: a stat
				// of 3 with 10 required gives a fill of 0.3.
				progressBar.fillAmount = PlayerData.Instance.GetStatInt(data.conditionKey) / data.amountRequired;
			}
		}
	}


	public void DidPressClaim()
	{
		PlayerData.Instance.AchievementComplete(data.key);

		PPCurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();

		if(data.rewardType == AchievementRewardType.Coins)
		{
			// The balance is read before EarnCoins so the HUD can count up from the old value.
			float prev = PlayerData.Instance.CurrentCoins; //this variable will be passed on to the hud label to rapidly count up
			CurrencyValueCount currency = PPCurrencySpawner.CoinCountForValue(data.reward); //find the exact amount of coins to show in the visual spawner
			spawner.SpawnItem(claimButton.transform.position, prev, currency, CurrencyType.Coin, 1f);

			PlayerData.Instance.EarnCoins(data.reward);

		}
		else if(data.rewardType == AchievementRewardType.RubyGems)
		{
			float prev = PlayerData.Instance.CurrentRubies; //this variable will be passed on to the hud label to rapidly count up
			CurrencyValueCount currency = PPCurrencySpawner.GemCountForValue(data.reward); //find the exact amount of gems to show in the visual spawner
			spawner.SpawnItem(claimButton.transform.position, prev, currency, CurrencyType.Ruby, 1f);

			PlayerData.Instance.EarnRubyGems(data.reward);

		}
		else if(data.rewardType == AchievementRewardType.SapphireGems)
		{
			float prev = PlayerData.Instance.CurrentSapphires; //this variable will be passed on to the hud label to rapidly count up
			CurrencyValueCount currency = PPCurrencySpawner.GemCountForValue(data.reward); //find the exact amount of gems to show in the visual spawner
			spawner.SpawnItem(claimButton.transform.position, prev, currency, CurrencyType.Sapphire, 1f);

			PlayerData.Instance.EarnSapphireGems(data.reward);
		}
		
		// The tutorial event is sent only when an EventManager instance exists.
		if(Singleton<EventManager>.Instance != null)
		{
			Singleton<EventManager>.Instance.TriggerEvent (new TutorialConditionEvent("DID_CLAIM_" + achievementKey));


		}
		// Refresh runs after AchievementComplete so the row re-reads the recorded level.
		Refresh();

		StartCoroutine(ClaimAnimation());

		if(didAchieveCallback != null)
		{
			didAchieveCallback(achievementKey);
		}

		// Saving comes last so that the recorded completion and the new balance are stored
		// together.
		PlayerManager.Instance.Save();
		
	}

	/// <summary>
	/// Scales the icon along claimCurve until progress reaches 1, which takes about 0.5 seconds at
	/// an animSpeed of 2. It then spawns the burst and glow prefabs as children of the icon.
	/// </summary>
	public IEnumerator ClaimAnimation()
	{
		AudioManager.PlaySFX(gameObject.GetComponent<AudioSource>());
		
		float progress = 0f;
		while (progress < 1f)
		{
			progress += Time.deltaTime * animSpeed;

			float scale = claimCurve.Evaluate(progress);

			icon.transform.localScale = new Vector3(scale, scale, scale);

			yield return null;
		}
		// Progress usually overshoots 1 on the last frame, so the scale is set to exactly one
		// rather than left at the curve's last value.
		icon.transform.localScale = Vector3.one;

		Transform parent = icon.transform;

		GameObject burst = GameObject.Instantiate(burstPrefab, parent.position, Quaternion.identity);
		burst.transform.SetParent(parent);
		burst.transform.localScale = new Vector3(burstScale, burstScale, burstScale);

		ParticleSystem burstParticle = burst.GetComponent<ParticleSystem>();
		burstParticle.Play();

		GameObject glow = GameObject.Instantiate(glowPrefab, parent.position, Quaternion.identity);
		glow.transform.SetParent(parent);
		glow.transform.localScale = new Vector3(glowScale, glowScale, glowScale);

		ParticleSystem glowParticle = glow.GetComponent<ParticleSystem>();
		glowParticle.Play();

	}
}
