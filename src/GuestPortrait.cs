/*
 * Draws a guest portrait frame styled by rarity. SetRarity looks up the rarity entry and applies
 * its gradient to the background. LoadRarityParticles swaps in back and front particle effects and
 * asynchronously loads the star sprite and an optional mask texture. Start gives the background
 * its own material copy, so gradient colours set on it reach no other image. Subclasses override
 * SetGuestData, SetScale and SetAssetColor to draw the guest itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using System;
using SmartLocalization;
using SmartLocalization.Editor;

public class GuestPortrait : MonoBehaviour
{
	public GuestRarityDetails rarityDetails;
	/// <summary>
	/// Null until SetRarity runs; LoadRarityParticles, DidLoadStars and SetRarityColor all read it.
	/// </summary>
	protected GuestRarityDetail rarityDetail;
	public Image backgroundImage;
	public Image[] starsImage;
	public Image[] imageFrame;

	public Image labelImage;
	public Text labelText;

	private ParticleSystem backParticle;
	public Transform backParticleRoot;

	private ParticleSystem frontParticle;
	public Transform frontParticleRoot;

	protected GuestShopData data;

	public bool useSpriteMask = true;

	public Action didLoadCallback;
		
	void Start() {
		

		Material material = Instantiate(backgroundImage.material);
		backgroundImage.material = material;
		// If SetRarity ran before Start, its colours are reapplied to the new material copy.
		if (rarityDetail != null) {
			SetRarityColor ();
		}
	}

	public virtual void SetGuestData(GuestShopData shopData) {
		data = shopData;
	}

	public virtual void SetScale(Vector3 scale) {
		
	}

	public void EnablePanelLabel(bool enabled) {
		if (labelImage != null) {
			labelImage.gameObject.SetActive (enabled);
		}
	}

	public void SetLabelText(string value) {
		if (labelImage != null) {
			labelText.text = value;
		}
	}

	public virtual void SetRarity(GuestRarity rarity) {
		rarityDetail = rarityDetails.GuestRarityDetail (rarity);
		SetRarityColor ();
	}
		
	/// <summary>
	/// Needs SetRarity first. Each call destroys the previous particles before creating new ones,
	/// and both new systems stay stopped until a Play call.
	/// </summary>
	public void LoadRarityParticles(int zOrder) {

		if (backParticle != null) {
			Destroy (backParticle.gameObject);
		}

		backParticle = Instantiate(rarityDetail.particleBackPrefab).GetComponent<ParticleSystem>();
		backParticle.Stop ();
		backParticle.transform.SetParent (backParticleRoot);
		backParticle.transform.localPosition = new Vector3 (0, 0, -1);
		backParticle.transform.localScale = rarityDetail.backScale;
		// Only the back particle renderers get the given sorting order.
		var items = backParticle.GetComponentsInChildren<ParticleSystemRenderer>();
		foreach (var item in items) {
			item.sortingOrder = zOrder;
		}

		if (frontParticle != null) {
			Destroy (frontParticle.gameObject);
		}
		frontParticle = Instantiate(rarityDetail.particleFrontPrefab).GetComponent<ParticleSystem>();
		frontParticle.Stop ();
		frontParticle.transform.SetParent (frontParticleRoot);
		frontParticle.transform.localPosition = new Vector3 (0, 0, -1);
		frontParticle.transform.localScale = rarityDetail.frontScale;


		// Stars are filled in by DidLoadStars once the bundle arrives.
		AssetLoader.Instance.LoadAssetBundle(rarityDetail.frameIconLocation.assetBundleName, DidLoadStars);

		// The mask is loaded only when useSpriteMask is set, and it applies to the back particle
		// root.
		if (useSpriteMask) {
			AssetLoader.Instance.LoadAssetBundle (rarityDetails.portraitFrameMask.assetBundleName, DidLoadMask);
		}

	}

	public void ReloadMask() {
		if (backParticleRoot != null) {
			backParticleRoot.GetComponent<SpriteMask> ().update ();
			backParticleRoot.GetComponent<SpriteMask> ().updateMask ();
		}
	}

	public void DidLoadMask(string bundlename) {
		Texture2D mask = AssetLoader.Instance.ObjectForKey<Texture2D>(rarityDetails.portraitFrameMask.assetName, typeof (Texture2D));
		backParticleRoot.GetComponent<SpriteMask>().texture = mask;
		backParticleRoot.GetComponent<SpriteMask>().update ();
		backParticleRoot.GetComponent<SpriteMask>().updateMask ();
	}

	private void DidLoadStars(string bundlename) {
		Sprite rarityImage = AssetLoader.Instance.ObjectForKey<Sprite>(rarityDetail.frameIconLocation.assetName, typeof (Sprite));

		int starCount = rarityDetail.starCount;

		// Shows the first starCount images with the rarity sprite and hides the rest. For example,
		// 5 images with starCount 3 shows indexes 0 to 2 and hides 3 and 4.
		for (int i = 0; i < starsImage.Length; i++) {
			
			if (i < starCount) {
				starsImage[i].gameObject.SetActive(true);
				starsImage[i].sprite = rarityImage;
			} else {
				starsImage [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Tints the background and stars through Image.color, separately from the material gradient.
	/// </summary>
	public virtual void SetColor(Color color) {
		backgroundImage.color = color;
		foreach (var item in starsImage) {
			item.color = color;
		}
	}

	public virtual void SetAssetColor(Color color) {
		
	}

	public void SetBackgroundColor(Color topColor, Color bottomColor) {
		backgroundImage.material.SetColor("_TopColor", topColor);
		backgroundImage.material.SetColor("_BottomColor", bottomColor);
	}

	public void SetRarityColor() {
		backgroundImage.material.SetColor("_TopColor", rarityDetail.topColor);
		backgroundImage.material.SetColor("_BottomColor", rarityDetail.bottomColor);
	}
		
	/// <summary>
	/// Play and Stop need LoadRarityParticles to have created the systems first.
	/// </summary>
	public void PlayFrontParticle() {
		frontParticle.Play ();
	}

	public void PlayBackParticle() {
		backParticle.Play ();
	}

	public void StopBackParticle() {
		backParticle.Stop ();
	}
}
