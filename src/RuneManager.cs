/*
 * Places one rune spawner for each unlocked rune at the current venue and keeps them in a table
 * keyed by rune key. Load reads the venue's rune keys and creates a spawner from the prefab the
 * first time a key is unlocked. It refreshes every unlocked spawner's cooldown and price levels on
 * each call, then hands the unlocked keys to GameManager. Tutorial events switch spawners on or
 * off by key, and the bundle list for loading comes straight from runeAssets.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using System.Collections.Generic;
using Bribedex;

public class RuneManager : MonoBehaviour, IFrameLoad {
	
	[SerializeField] private GameObject runeSpawnerPrefab;
	[SerializeField] private Transform[] positions;
	/// <summary>
	/// Maps rune key to RuneSpawner. Only MakeSpawner fills it, so each key has at most one spawner
	/// across repeated Load calls.
	/// </summary>
	private Hashtable runes;
	[SerializeField] private RuneAssets runeAssets;
	private List<string> unlockedRunes;
	[SerializeField] private OrderAvailabilityList availabilityList;
	
	// Use this for initialization
	void Awake () {
		runes = new Hashtable();
	}
	
	void OnEnable(){
		Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
	}
	
	void OnDisable(){
		if(Singleton<EventManager>.Instance != null){
			Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
		}
	}
	
	private void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent){
		if(tutorialEvent.eventKey == "ActivateRunes"){
			foreach(ActionKeyPair p in tutorialEvent.table){
				bool value;
				// A value that is not a valid bool parses as false.
				bool.TryParse(p.value, out value);
				
				if(p.key == "ALL"){
					// ALL sets every spawner made so far, and the loop then goes on to any later
					// pairs.
					foreach(RuneSpawner spawner in runes.Values){
						spawner.canMake = value;
					}
				}else{
					RuneSpawner spawner = (RuneSpawner)runes[p.key];
					spawner.canMake = value;
				}
				
			}
		}
	}
	
	string[] unlockKeys;
	public void Load(){
		runeAssets.Load();
		
		unlockedRunes = new List<string>();
		
		unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).runeKeys;
		// Index i picks the position slot, so the order of runeKeys fixes where each rune stands;
		// empty keys leave their slot unused.
		for(int i=0; i<unlockKeys.Length; i++){
			if(unlockKeys[i] != string.Empty){
				LoadRuneSpawner(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
			}
		}
		
		Singleton<GameManager>.Instance.SetAvailableRunes(unlockedRunes);
	}
	
	private void LoadRuneSpawner(string unlockKey, string runeKey, int posIndex){
        if(PlayerData.Instance.LevelForKey(unlockKey) > 0){
			
			// An existing spawner is kept, but its levels are refreshed each time Load runs.
			if(!runes.ContainsKey(runeKey)){
				MakeSpawner(runeKey, posIndex);
			}
			UpdateLevels(runeKey);
			unlockedRunes.Add(runeKey);
		}
    }
	
	private void UpdateLevels(string runeKey){
		//Get runeSpawner
		RuneSpawner spawner = (RuneSpawner)runes[runeKey];
		
		//Get runeAsset
		RuneDetail detail = runeAssets.RuneDetailForKey(runeKey);
		
		//Get Levels
		int pLevel = PlayerData.Instance.LevelForKey(detail.keys.qualityLevelKey);
		// The quality level is what sets the spawner's price, through SetPriceLevel below.
		int cLevel = PlayerData.Instance.LevelForKey(detail.keys.cooldownLevelKey);
		
		//Update Cooldown
		spawner.SetCooldownLevel(cLevel);
		
		//Update Price
		spawner.SetPriceLevel(pLevel);
	}
	
	private void MakeSpawner(string runeKey, int posIndex){
		//Get runeAsset
		RuneDetail detail = runeAssets.RuneDetailForKey(runeKey);
		
		//Instantiate Spawner
		GameObject instance = Instantiate(runeSpawnerPrefab);
		instance.transform.SetParent(positions[posIndex]);
		// Zeroing the local position puts the spawner exactly on its slot transform.
		instance.transform.localPosition = Vector3.zero;
		
		//Get RuneSpawner
		RuneSpawner spawner = instance.GetComponent<RuneSpawner>();
		
		//Set Detail
		spawner.SetRuneDetail(detail);
		
		//Add spawner
		runes.Add(runeKey, spawner);
	}
	
	public List<string> AssetsToLoad(){
		return runeAssets.AssetBundles();
	}

}
