/*
 * Sets up the grill from the player's progress: it picks grill art by grill level, loads coal art,
 * and shows one snack maker for each unlocked snack at the current venue. Only AssetsToLoad reads
 * the grill level into grillLevel, so Load uses whatever that call stored, or 0 if it has not run.
 * AssetsToLoad also names the bundles that Load later takes sprites from. Load runs its grill step
 * and its coal step once each, guarded by isLoaded and isCoalLoaded, and passes the unlocked snack
 * keys to GameManager. Tutorial events can later switch makers on or off.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using System.Collections.Generic;
using Bribedex;

public class Grill : MonoBehaviour, IFrameLoad{
	
	/// <summary>
	/// Slots are indexed like the venue's snackKeys array, so entry i of that array drives
	/// makers[i].
	/// </summary>
	[SerializeField] private SnackMaker[] makers;
	[SerializeField] private List<string> keys;
	private List<string> unlockedSnacks;
	[SerializeField] private GrillAssets grillAsset;
	private bool isLoaded;
	private bool isCoalLoaded;
	private GrillAsset currentAsset;
	[SerializeField] private SpriteRenderer grillSprite;
	[SerializeField] private SpriteRenderer grateSprite;
	[SerializeField] private SpriteRenderer[] coalSprites;
	[SerializeField] private SpriteRenderer[] burningSprites;
	[SerializeField] private ParticleSystem[] particles;
	[SerializeField] private OrderAvailabilityList availabilityList;
	
	/// <summary>
	/// Set only by AssetsToLoad from the GRILL_LEVEL key; it selects both the grill art and the
	/// cook-time reduction given to each maker.
	/// </summary>
	private int grillLevel;
	
	void Awake(){
		// Every maker starts hidden, and LoadSnackMaker shows only those whose unlock level is
		// above zero.
		foreach(SnackMaker s in makers){
			s.gameObject.SetActive(false);
		}
		// Fixed draw order: grill body 60, coal 61, burning coal 62, and grate and particles 64,
		// so the grate and sparks sit over the coals.
		grillSprite.sortingOrder = 60;
		grateSprite.sortingOrder = 64;
		
		foreach(SpriteRenderer sr in coalSprites){
			sr.sortingOrder = 61;
		}
		
		foreach(SpriteRenderer sr in burningSprites){
			sr.sortingOrder = 62;
		}
		
		foreach(ParticleSystem particle in particles){
			ParticleSystemRenderer particleRenderer = particle.GetComponent<ParticleSystemRenderer>();
			particleRenderer.sortingOrder = 64;
		}
	}
	
	private Coroutine emberRoutine;
	
	/// <summary>
	/// Callback for the grill bundle load. It reads both sprite names from currentAsset, which Load
	/// sets before requesting the bundle, and it ignores the bundle name argument.
	/// </summary>
	private void LoadGrillAsset(string bundlename){
		grillSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.grillAssetName, typeof(Sprite));
		grateSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.grateAssetName, typeof(Sprite));
		
		// The placer component is optional; when present, it swaps its particle art once the new
		// bundle is ready.
		ParticleAssetPlacer placer = GetComponent<ParticleAssetPlacer>();
		if(placer){
			placer.ReplaceAssets();
		}
	}
	
	private void LoadCoalAsset(string bundlename){
		// Uses the shorter of the two arrays so that each coal has a burning partner.
		int coalCount = Mathf.Min(coalSprites.Length, burningSprites.Length);
			
		for(int i=0; i<coalCount; i++){
			// Each pair of sprites shares one name, counted from the end of the list: i = 0 and 1
			// use entry 2, i = 2 and 3 use entry 1, and i = 4 and 5 use entry 0.
			coalSprites[i].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(grillAsset.GetCoalAsset().normalCoalAssetName[2 - (i/2)], typeof(Sprite));
			burningSprites[i].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(grillAsset.GetCoalAsset().burningCoalAssetName[2 - (i/2)], typeof(Sprite));
		}
	}
	
	string[] unlockKeys;
	public void Load(){
		if(!isLoaded){
			isLoaded = true;
			GrillAsset targetAsset = grillAsset.GrillAssetForLevel(grillLevel);
			
			// Only a change of grill asset starts a bundle load, and LoadGrillAsset runs later as
			// its callback.
			if(targetAsset != currentAsset){
				//Load up the new stuff
				currentAsset = targetAsset;
				AssetLoader.Instance.LoadAssetBundle(currentAsset.assetBundleName, LoadGrillAsset);
			}
			
			unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).snackKeys;
			unlockedSnacks = new List<string>();
			// Empty keys are skipped but still use up their index, so each key keeps its own maker
			// slot.
			for(int i=0; i<unlockKeys.Length; i++){
				if(unlockKeys[i] != string.Empty){
					LoadSnackMaker(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
				}
			}
			
			Singleton<GameManager>.Instance.SetAvailableSnacks(unlockedSnacks);
		}
		
		// The coal step does not depend on isLoaded, so it runs on the first Load call and never
		// again.
		if(!isCoalLoaded){
			isCoalLoaded = true;
			AssetLoader.Instance.LoadAssetBundle(grillAsset.GetCoalAsset().assetBundleName, LoadCoalAsset);
		}
	}
	
	private void LoadSnackMaker(string unlockedKey, string snackKey, int index){
        // A level of 0 or below means locked: the maker stays hidden and the snack is left out of
        // unlockedSnacks.
        if(PlayerData.Instance.LevelForKey(unlockedKey) > 0){
			
			SnackMaker sm = makers[index];
			if(!sm.gameObject.activeSelf){
				sm.gameObject.SetActive(true);
			}
			
			SnackDetail detail = Singleton<GameManager>.Instance.SnackDetailForKey(snackKey);
	        sm.SetSnackDetail(detail);
			// The reduction depends only on the grill level, so every maker gets the same value.
			sm.grillBonusSpeed = Singleton<GameManager>.Instance.GetGrillCookReduction(grillLevel);
			
			unlockedSnacks.Add(snackKey);
		}
    }
	
	void OnEnable(){
		Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
	}
	
	void OnDisable(){
		// The null check lets the grill be disabled even after the EventManager singleton is gone.
		if(Singleton<EventManager>.Instance != null){
			Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
		}
	}
	
	private void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent){
		// Only the ActivateGrill key is handled; each pair maps a maker index, or ALL, to an on or
		// off value.
		if(tutorialEvent.eventKey == "ActivateGrill"){
			foreach(ActionKeyPair p in tutorialEvent.table){
				bool value;
				// A value that is not a valid bool parses as false.
				bool.TryParse(p.value, out value);
				
				if(p.key == "ALL"){
					foreach(SnackMaker sm in makers){
						sm.canMake = value;
					}
					// An ALL pair sets every maker and then ends the loop, so any pairs after it
					// are ignored.
					break;
				}
				
				int i;
				// A key that is not a number parses as 0 and so targets the first maker.
				int.TryParse(p.key, out i);
				
				SnackMaker maker = makers[i];
				maker.canMake = value;
				
			}
		}
	}
	
	public List<string> AssetsToLoad(){
		grillLevel = PlayerData.Instance.LevelForKey("GRILL_LEVEL");
		GrillAsset targetAsset = grillAsset.GrillAssetForLevel(grillLevel);
			
		List<string> assets = new List<string>();
		assets.Add(targetAsset.assetBundleName);
		assets.Add(grillAsset.GetCoalAsset().assetBundleName);
			
		// Uses the same level-above-zero rule as LoadSnackMaker, so the snack bundles listed here
		// match the makers that Load will show.
		foreach(string key in availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).snackKeys){
			if(PlayerData.Instance.LevelForKey(key) > 0){
				SnackDetail detail = Singleton<GameManager>.Instance.SnackDetailForKey(availabilityList.GetItemKey(key));
				assets.Add(detail.bundle.assetBundleName);
			}
		}
			
		return assets;
		
	}
}
