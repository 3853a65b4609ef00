/*
 * Shows a scaling bubble with a booster thumbnail, a price and an optional patience bar. Show and
 * Hide first stop any scale coroutine still running, so only one animation drives localScale at a
 * time. Each animation starts from the current scale, so reversing mid-animation carries on from
 * where it is. SetBoosterOrder stores the asset location, and the thumbnail sprite is assigned
 * later, when its bundle finishes loading.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PotionPunch.Scenes.Gameplay.MainMenu;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

public class BoosterBubble : MonoBehaviour
{
	[SerializeField]
	PatienceBarFill patienceBar;

	public Image boosterSprite;
	public Text price;

	/// <summary>
	/// The single scale coroutine in flight; cleared when it finishes or is stopped.
	/// </summary>
	Coroutine routine;

	[SerializeField]
	ImageAssetPlacer placer;

	/// <summary>
	/// Changes as soon as Show, Hide or HideInstantly is called, not when the animation ends.
	/// </summary>
	bool isActive = false;

	AssetLocation location;

	public void Show()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		routine = StartCoroutine(ShowRoutine());
		isActive = true;
	}

	public void HideInstantly()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		transform.localScale = Vector3.zero;
		isActive = false;
	}

	public void Hide()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		routine = StartCoroutine(HideRoutine());
		isActive = false;
	}

	IEnumerator ShowRoutine()
	{
		// Scale grows by 10 per second from its current value. Starting at 0 at 60 fps, each frame
		// adds about 0.17, so it reaches 1 in about six frames.
		var progress = transform.localScale.x;
		var increaseRate = 10f;
		
		while (progress < 1)
		{
			progress += Time.deltaTime * increaseRate;
			progress = Mathf.Min(1f, progress);
			transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		// Waits one more frame, then snaps the scale to exactly one.
		yield return null;
		transform.localScale = Vector3.one;
		routine = null;
	}
	
	IEnumerator HideRoutine()
	{
		var progress = transform.localScale.x;
		var increaseRate = 10f;
		
		while (progress > 0)
		{
			progress -= Time.deltaTime * increaseRate;
			progress = Mathf.Max(0f, progress);
			transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		yield return null;
		transform.localScale = Vector3.zero;
		routine = null;
	}

	public bool IsActive()
	{
		return isActive;
	}

	public void SetVisible(bool isVisible)
	{

	}

	public void SetPatience(float patience)
	{
		if (patienceBar != null)
		{
			patienceBar.SetProgress(patience);
		}
	}

	public void SetPatienceLevel(int level)
	{
	}

	void DidLoadBundle(string bundlename)
	{
		// The load callback can arrive after this component is destroyed, and Unity's overloaded
		// null check on this catches that case.
		if (this != null && boosterSprite != null)
		{
			boosterSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(location.assetName, typeof(Sprite));
		}
	}

	public void SetBoosterOrder(BoosterData data)
	{
		location = data.thumbnail;
		AssetLoader.Instance.LoadAssetBundle(data.thumbnail.assetBundleName, DidLoadBundle);
		price.text = string.Format("{0}", data.price);
	}

	public void Clean()
	{
	}
}
