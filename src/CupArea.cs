/*
 * Manages the row of mixing cups on the table. Load reads how many cups the player's level allows,
 * then dims one table symbol per slot and creates a cup for each. Cups are handed to the drop
 * area. As that area's drop delegate, this class parents each dropped cup under the slot transform
 * that matches its cupIndex. The static ReturnCup and SymbolUpdate calls reach enabled instances
 * through static events, so a returned cup is rebuilt by MakeNewCup and a slot symbol can be
 * recoloured from elsewhere. A tutorial event turns dragging on or off for each cup.
 */
using System.Collections.Generic;
using UnityEngine;
using Bribedex;
using TalnoRa.Constants;
using PotionPunch.Scenes.Gameplay;
using Lanretor.Touch;

public class CupArea : MonoBehaviour, IDropDelegate, IFrameLoad 
{
	#region Inspector Properties
	
	[SerializeField]
	DropArea dropArea;

	[SerializeField]
	List<Transform> cupPositions;

	[SerializeField] 
	SpriteRenderer[] symbolSprites;

	[SerializeField]
	MixingCupList mixingCupList;
	#endregion
	#region External Properties

	public GameObject cupPrefab;
	public Cup[] activeCups;
	#endregion

	MixingCupData data;

	/// <summary>
	/// Static events let callers without a reference reach the enabled instance. Subscription lasts
	/// from OnEnable to OnDisable.
	/// </summary>
	delegate void CupReturn(int index);
	static event CupReturn OnCupReturn;

	delegate void UpdateSymbol(int index, Color color);
	static event UpdateSymbol OnChangeSymbolColor;

	void Awake()
	{
		// Set in Awake so that drops made during Load already report back to this object.
		dropArea.dropDelegate = this;
	}

	#region External Methods
	public void Load()
	{
		data = mixingCupList.MixingCupAsset();
		int length = Singleton<GameManager>.Instance.GetMixingCupCountForLevel(PlayerData.Instance.LevelForKey("MIXINGCUP_COUNT"));
		activeCups = new Cup[length];
		// Each index needs a matching entry in symbolSprites and, for drops, in cupPositions.
		for(int i = 0; i < length; i++)
		{
			symbolSprites[i].sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>( mixingCupList.GetTableSymbol(i).symbol, typeof(Sprite));
			// Black at 30% alpha is the dimmed slot colour; MakeNewCup restores it whenever a new
			// cup fills the slot.
			symbolSprites[i].color = new Color(0.0f,0f,0f,0.3f);
			symbolSprites[i].sortingOrder = 150;
			MakeNewCup(i);
		}

	}
	public static void ReturnCup(int index)
	{
		OnCupReturn(index);
	}
	public static void SymbolUpdate(int index, Color color)
	{
		OnChangeSymbolColor(index, color);
	}
	#endregion

	#region Lifecycle
	void OnEnable()
	{
		OnCupReturn += MakeNewCup;
		OnChangeSymbolColor += ChangeSymbolColor;
		Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
	}

	void OnDisable()
	{
		OnCupReturn -= MakeNewCup;
		OnChangeSymbolColor -= ChangeSymbolColor;
		// The event manager singleton may already be gone during teardown, so it is checked before
		// unsubscribing.
		if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
        }
	}
	#endregion

	/// <summary>
	/// Builds a fresh cup for a slot, both during Load and when a cup is returned. activeCups must
	/// already be allocated by Load, and the new cup overwrites the old entry at index.
	/// </summary>
	void MakeNewCup(int index)
	{
		GameObject cupObject = Instantiate(cupPrefab);

		Cup cup = cupObject.GetComponent<Cup>();
		cup.cupIndex = index;
		cup.SetMixingCupData(data);

		Draggable draggable = cupObject.GetComponent<Draggable>();
		draggable.AttemptDropOnArea(dropArea);

		symbolSprites[index].color = new Color(0f,0f,0f,0.3f);

		Sprite sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>( mixingCupList.GetCupSymbol(index).symbol, typeof(Sprite));

		cup.SetSymbolAsset(sprite);

		activeCups[index] = cup;

	}

	void ChangeSymbolColor(int index, Color color)
	{
		symbolSprites[index].color = color;
	}
	public List<string> AssetsToLoad()
	{
		List<string> results = new List<string>();
		// Only the table symbol at index 0 is asked for its bundle name.
		MixingCupData mixingCupData = mixingCupList.MixingCupAsset();
		TableSymbolAsset tableSymbol = mixingCupList.GetTableSymbol(0);

		results.Add(mixingCupData.assetBundleName);
		results.Add(tableSymbol.assetBundleName);
		return results;
	}
	#region IDropDelegate
	public bool ShouldAllowDrop(Draggable draggable)
	{
		return true;
	}

	public void DidDrop(Draggable draggable)
	{
		Cup cup = draggable.GetComponent<Cup>();
		// cupIndex chooses the slot, so a cup goes back to the position it was made for.
		draggable.transform.SetParent( cupPositions[cup.cupIndex].transform );
		draggable.transform.localPosition = Vector3.zero;

		cup.endZOrder = 340;
		cup.SetZOrder(cup.endZOrder);
	}

	public void DidRemove(Draggable draggable)
	{

	}

	public void OnDropAreaSelect()
	{
		
	}

	public void OnDropAreaDeselect()
	{
		
	}
	#endregion

    void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        if (tutorialEvent.eventKey == "ActivateCupArea")
        {
            var value = tutorialEvent.table.GetValueForKey("IsActive");
            bool isActive;
            // A failed parse leaves isActive false, so a missing or malformed value disables every
            // cup.
            bool.TryParse(value, out isActive);

            if (isActive)
            {
                // ActiveCount enables only the first count cups. With 3 cups and "2", cups 0 and 1
                // can be dragged and cup 2 cannot. An unparseable count becomes 0 and disables all
                // cups.
                var countValue = tutorialEvent.table.GetValueForKey("ActiveCount");
                if (countValue != null && countValue.Length > 0)
                {
                    int count;
                    int.TryParse(countValue, out count);
                    for (int i = 0; i < activeCups.Length; i++)
                    {
                        if (i < count)
                        {
                            activeCups[i].EnableCupDrag(true);
                        }
                        else
                        {
                            activeCups[i].EnableCupDrag(false);
                        }
                    }
                }
                else
                {
                    // With no ActiveCount value, every cup becomes draggable.
                    for (int i = 0; i < activeCups.Length; i++)
                    {
                        activeCups[i].EnableCupDrag(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < activeCups.Length; i++)
                {
                    activeCups[i].EnableCupDrag(false);
                }
            }
        }
    }
}
