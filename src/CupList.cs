/*
 * Indexes cup details by size and links each one to its condiment fill data when enabled, then
 * hands out random cups of a given size, either as a detail or as a fresh instance of the cup
 * template. The fill table is built first because each detail's condimentKeys are resolved through
 * it. UpdateCondimentFill edits only the serialized list, and the lookup tables pick up the change
 * the next time OnEnable runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "CupList" , menuName = "ScriptableObjects/CupList" )]
[ExecuteInEditMode]
public class CupList : JSONScriptableObject, IFrameLoad
{
	[SerializeField]
	private List<CupDetail> cupDetails;
	private Hashtable cupsDetailsTable;
	[SerializeField]
	private UniversalCupDetail universalCupDetail;
	[SerializeField]
	private List<CondimentFillData> condimentFills;
	private Hashtable condimentFillsTable;
	[SerializeField]
	private GameObject cupTemplate;

	public CupDetail RandomCupDetail(CupSize size){
		List<CupDetail> details = cupsDetailsTable [size] as List<CupDetail>;
		// Random.Range with int arguments excludes the upper bound, so the index falls between 0
		// and Count - 1.
		return details [Random.Range (0, details.Count)];
	}

	public ServingCup RandomCup(CupSize size){
		// Each call makes a new template instance, and the caller owns the returned cup.
		GameObject cupObject = Instantiate (cupTemplate.gameObject);
		ServingCup cup = cupObject.GetComponent<ServingCup> ();

		List<CupDetail> details = cupsDetailsTable [size] as List<CupDetail>;
		var currDetail =  details [Random.Range (0, details.Count)];
		cup.SetCupDetail (currDetail);
		return cup;

	}

	public int GetAddOnZOrder(string key){
		return universalCupDetail.GetAddOnZOrder (key);
	}

	//populate the condimentFillsTable so it has fill images for all the options
	void OnEnable(){
		condimentFillsTable = new Hashtable ();
		foreach (CondimentFillData data in condimentFills) {
			// When two fill entries share a key, the first one listed is kept.
			if(!condimentFillsTable.ContainsKey(data.key)){
				condimentFillsTable.Add (data.key, data);	
			}
			
		}
		cupsDetailsTable = new Hashtable ();
		foreach (CupDetail detail in cupDetails) {
			// Clearing first keeps the fill list from growing each time OnEnable runs again.
			detail.condimentFillTables.Clear ();
			
			foreach (string key in detail.condimentKeys) {
				// A key with no fill entry yields null, and that null is still added to the list.
				CondimentFillData data = condimentFillsTable [key] as CondimentFillData;
				detail.condimentFillTables.Add (data);
			}

			CupSize size = detail.cupSize;
			// Sizes are grouped lazily: the first detail of a size creates its list.
			if (!cupsDetailsTable.ContainsKey (size)) {
				List<CupDetail> d = new List<CupDetail> ();
				cupsDetailsTable.Add (size, d);
			}
			List<CupDetail> details = cupsDetailsTable[size] as List<CupDetail>;
			details.Add (detail);
		}
	}

	public void UpdateCondimentFill(CondimentFillData data){
		if (data != null) {
			for (int i = 0; i < condimentFills.Count; i++) {
				var fillData = condimentFills [i];
				if (fillData.key == data.key) {
					// An entry with the same key is replaced in place; otherwise the new data is
					// appended.
					condimentFills [i] = data;
					return;
				}
			}
			condimentFills.Add (data);
		}
	}

	public List<string> AssetsToLoad(){
		// Two bundle names are added for each cup detail, thumbnail first, and repeats are kept.
		List<string> assets = new List<string> ();
		foreach (CupDetail detail in cupDetails) {
			assets.Add (detail.thumbnailData.assetBundleName);
			assets.Add (detail.assetsLocation.assetBundleName);
		}
		return assets;
	}
}
