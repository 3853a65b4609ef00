/*
 * Runs a grill station. Each button press, while canMake holds, charges the restock cost, shows it
 * as an expense, and spawns one snack in the first free slot among the first cookCount slots,
 * starting both the snack's cook timer and that slot's coal. Upgrade levels from PlayerData set
 * the price, restock cost, cook time and slot count. The occupied list tracks slots, and DidRemove
 * frees a slot when its snack is dragged out of the drop area.
 */
using UnityEngine;
using System.Collections.Generic;

using Lanretor.Recycler;
using Lanretor.Touch;
using Lanretor.AssetLoader;

public class SnackMaker : MonoBehaviour, IDropDelegate, IGenericButtonDelegate
{
	public List<Transform> dropPoints;
	public int cookCount = 1;
	public List<Coal> coals;
	public bool canMake = true;
	private List<Snack> snacks;
	/// <summary>
	/// One flag per drop point. GenerateSnacks uses the slot index for this list, dropPoints and
	/// coals, so cookCount must not exceed any of their counts.
	/// </summary>
	private List<bool> occupied;

	public GameObject snackPrefab;

	public DropArea dropArea;

	private string snackKey;

	private SnackDetail detail;

	public SpriteRenderer snackIcon;

	public float grillBonusSpeed;

	public float cookDuration;

	public float price;

	public float restockCost;

	[SerializeField]
	private GenericButton button;

	private ExpenseSpriter expenseSpriter;

	void Awake() {
		dropArea.dropDelegate = this;
		button.buttonDelegate = this;

		snacks = new List<Snack>();
		occupied = new List<bool>();
		for (int i = 0; i < dropPoints.Count; i++) {
			occupied.Add(false);
		}

		// Requires a scene object tagged ExpenseSpriter.
		expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
	}

	/// <summary>
	/// Price, cook time and slot count are read at the player's current upgrade levels, so later
	/// upgrades apply only when this is called again.
	/// </summary>
	public void SetSnackDetail(SnackDetail detail) {
		this.detail = detail;

		snackKey = detail.key;
		Sprite s = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.iconSprite, typeof(Sprite));
		snackIcon.sprite = s;

		int priceLevel = PlayerData.Instance.LevelForKey(detail.priceUpgradeKey);
		price = detail.GetPriceForLevel(priceLevel);
		restockCost = detail.GetRestockPriceForLevel(priceLevel);

		int cookingTimeLevel = PlayerData.Instance.LevelForKey(detail.cookingTimeKey);
		cookDuration = detail.GetCookingTimeForLevel(cookingTimeLevel);

		int countLevel = PlayerData.Instance.LevelForKey(detail.countUpgradeKey);
		cookCount = detail.GetCookingCountForLevel(countLevel);

		snackIcon.sortingOrder = 61;
	}

	private void GenerateSnacks() {
		// The grill bonus shortens every cook, for example 5 seconds minus a 1.5 bonus gives 3.5.
		float cookTime = cookDuration - grillBonusSpeed;
		for (int i = 0; i < cookCount; i++) {
			if (occupied[i] == false) {
				GameManager.Instance.Spend(restockCost);
				expenseSpriter.MakeExpense("-" + restockCost, button.transform.position + new Vector3(0.0f, -0.3f, 0.0f));
				GameObject s = Object.Instantiate(snackPrefab, dropPoints[i].position, Quaternion.identity);
				s.transform.SetParent(dropPoints[i]);
				s.transform.localScale = Vector3.one;
				occupied[i] = true;
				Draggable d = s.GetComponent<Draggable>();
				d.isDraggable = false;
				dropArea.AddDraggable(d);

				Snack snack = s.GetComponent<Snack>();
				snack.basePosition = i;
				snack.snackKey = snackKey;
				snacks.Add(snack);

				Sprite uncooked = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.uncookedSprite, typeof(Sprite));
				Sprite cooked = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.cookedSprite, typeof(Sprite));
				snack.SetSprites(uncooked, cooked);

				snack.Cook(cookTime);
				snack.SetZOrder(65);

				coals[i].StartCooking(cookTime);
				// Only one snack is made per press because the loop stops at the first free slot;
				// a full grill charges nothing.
				return;
			}
		}
	}

	public bool AllowsDrops() {
		return false;
	}

	void IDropDelegate.OnDropAreaSelect() {

	}

	void IDropDelegate.OnDropAreaDeselect() {

	}

	public bool ShouldAllowDrop(Draggable draggable) {
		if (canMake) {
			return true;
		}

		return false;
	}

	public void DidDrop(Draggable draggable) {
		
	}

	/// <summary>
	/// Frees the snack's slot so that the next press can refill it.
	/// </summary>
	public void DidRemove(Draggable draggable) {
		Snack snack = draggable.GetComponent<Snack>();
		occupied[snack.basePosition] = false;
		snacks.Remove(snack);
	}

	public void DidPressButton(GenericButton button) {
		if (!canMake) {
			return;
		}
		GenerateSnacks();

		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_ADD_" + snackKey));
	}

	public void OnHighlightButton(GenericButton button) {
		snackIcon.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
	}

	public void OnUnhighlightButton(GenericButton button) {
		snackIcon.gameObject.transform.localScale = Vector3.one;
	}

}
