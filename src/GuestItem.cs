/*
 * Scroller cell for one guest in a shop list, showing the portrait, an owned-level label and a
 * select scale animation. SetGuestData stores the data and sets rarity, particles and scale, but
 * it loads no thumbnail. DidBecomeVisible resets the cell to the deselected scale and starts the
 * load through the portrait, and UnloadItem releases the thumbnail assets and bundle. DidSelect
 * and DidDeselect share animateRoutine, so only one scale coroutine runs at a time.
 */
using EnhancedUI.EnhancedScroller;
using Lanretor.AssetLoader;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GuestItem : EnhancedScrollerCellView, IScrollItem 
{
	public GuestShopData shopData;

	public int index;
	
	private Coroutine delayedLoading;

	public GuestImagePortrait portrait;

	public bool isOwned;

	public int particleSortOrder;

	public int guestLevel;

	public Coroutine animateRoutine;

	public Color grayedOutColor = Color.gray;

	public void SetGuestData(GuestShopData shopData, int index)
	{
		this.shopData = shopData;
		this.index = index;


		portrait.didLoadCallback = DidLoadThumbnail;

		portrait.SetRarity(shopData.guestRarity);

		portrait.LoadRarityParticles(particleSortOrder);

		portrait.SetScale(shopData.thumbScale);

	}

	public void SetLevel(int level)
	{
		guestLevel = level;
		// A level of zero or below means not owned. Levels at or above Balance.guestMaxLevel show
		// the max label; lower levels are inserted into the localized format string.
		isOwned = level > 0;
		
		if (isOwned)
		{
			portrait.SetAssetColor(Color.white);

			portrait.EnablePanelLabel(true);
			if (level >= Balance.guestMaxLevel)
			{
				string maxLevelString = LanguageManager.Instance.GetTextValue("GuestUI.Max_Level");
				portrait.SetLabelText(maxLevelString);
			}
			else
			{
				string localizedLevel = LanguageManager.Instance.GetTextValue("GuestUI.Level_Value");
				localizedLevel = string.Format(localizedLevel, level);
				portrait.SetLabelText(localizedLevel);
			}
		}
		else
		{
            // Unowned guests that can be bought are tinted grayedOutColor, and ones that cannot be
            // bought are tinted black.
            if (shopData.canBeBought)
            {
                portrait.SetAssetColor(grayedOutColor);
            }
            else
            {
                portrait.SetAssetColor(Color.black);
            }

			portrait.EnablePanelLabel(false);
		}
	}

	public void StopAllParticles()
	{
		portrait.StopBackParticle();
	}

	public void DidBuy()
	{
		portrait.PlayFrontParticle();
	}

	public void DidLoadThumbnail()
	{
		portrait.image.gameObject.SetActive(true);
		portrait.image.SetNativeSize();
	}

	public void DidBecomeVisible()
	{
		// Passing false snaps to the deselected scale at once, with no animation.
		DidDeselect(false);
		portrait.SetRarityColor();
		portrait.SetGuestData(shopData);
	}

	public void UnloadItem()
	{
		Debug.Log("UNLOADING: " + shopData.thumbLocation.assetName);

		// Both objects are fetched before the loader's entries are unloaded, so
		// Resources.UnloadAsset can still free them afterwards.
		Texture2D texture =
			AssetLoader.Instance.ObjectForKey<Texture2D>(shopData.thumbLocation.assetName, typeof(Texture2D));
		Sprite sprite =
			AssetLoader.Instance.ObjectForKey<Sprite>(shopData.thumbLocation.assetName, typeof(Sprite));
		AssetLoader.Instance.UnloadAsset(shopData.thumbLocation.assetName, typeof(Sprite));
		AssetLoader.Instance.UnloadAsset(shopData.thumbLocation.assetName, typeof(Texture2D));
		AssetLoader.Instance.UnloadBundle(shopData.thumbLocation.assetBundleName);

		Resources.UnloadAsset(texture);
		Resources.UnloadAsset(sprite);
	}

	public void DidSelect()
	{
		if (animateRoutine != null)
		{
			StopCoroutine(animateRoutine);
			animateRoutine = null;
		}
		if (isOwned)
		{
			portrait.PlayBackParticle();
		} 
		// Selected cells grow to full scale; deselected ones shrink to 0.72.
		animateRoutine = StartCoroutine(AnimateTo(1.0f, true, 0.5f));
	}
	
	public void DidDeselect(bool animated = true)
	{
		if (animateRoutine != null)
		{
			StopCoroutine(animateRoutine);
			animateRoutine = null;
		}
		portrait.StopBackParticle();
		animateRoutine = StartCoroutine(AnimateTo(0.72f, animated, 0.5f));
	}

	private IEnumerator AnimateTo(float scale, bool animated = true, float lerp = 0.5f)
	{
		if (animated)
		{
			float currScale = transform.localScale.x;
			
			// A lerp factor of 0.5 halves the gap each fixed update. From 0.72 to 1.0 the gap goes
			// 0.28, 0.14, 0.07, 0.035, 0.0175, 0.00875, so the loop ends after five steps and the
			// exact scale is then set.
			while (Mathf.Abs(currScale - scale) > 0.01f)
			{
				currScale = Mathf.Lerp(currScale, scale, lerp);
				Vector3 newScale = new Vector3(currScale, currScale, currScale);
				transform.localScale = newScale;
				yield return new WaitForFixedUpdate();
			}
		}

		transform.localScale = new Vector3(scale, scale, scale);

		// The handle is cleared on completion so a later call does not stop a coroutine that has
		// already finished.
		animateRoutine = null;
	}
}
