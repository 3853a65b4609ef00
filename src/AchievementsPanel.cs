using SmallList = EnhancedUI.SmallList<AchievementsData>;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using Bribedex;
using TalnoRa.UI;

public class AchievementsPanel : IndicatorLoad, IEnhancedScrollerDelegate
{
	[SerializeField]
	private GameObject achievementsItemPrefab;

	[SerializeField]
	private AchievementsList achievementsList;

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private Button gameCenterButton;

	[SerializeField]
	private Button googlePlayButton;

	private SmallList achievementsDataList;

	public EnhancedScroller scroller;

	[SerializeField]
	private SpriteMask spriteMask;

	private void Start()
	{
		// tell the scroller that this script
		// will be its delegate
		scroller.Delegate = this;

		achievementsDataList = new SmallList();
		StartIndicator();

		gameCenterButton.gameObject.SetActive(false);
		googlePlayButton.gameObject.SetActive(true);

		// Sizes the mask to the visible scroll area so items outside it are clipped.
		spriteMask.size = (scrollRect.transform as RectTransform).rect.size;
	}

	/// <summary>
	/// Claimable achievements come first, then the rest, so rewards waiting to be claimed sit at
	/// the top.
	/// </summary>
	public void FinishedShowing() {
		//Claimable achievements
		AchievementsData[] baseList = achievementsList.GetAchievementsList();
		// Claimable means the stat has reached the requirement, it is not yet claimed, and it is
		// not hidden.
		for(int i=0; i<baseList.Length; i++)
		{
			if(PlayerData.Instance.GetStatInt(baseList[i].conditionKey) >= baseList[i].amountRequired
				&& PlayerData.Instance.GetAchievementLevel(baseList[i].key) == 0
				&& !baseList[i].hidden)
			{
				achievementsDataList.Add(baseList[i]);
			}
		}

		//Others
		for(int i=0; i<baseList.Length; i++)
		{
			// Everything not claimable: still in progress, or already claimed.
			if(PlayerData.Instance.GetStatInt(baseList[i].conditionKey) < baseList[i].amountRequired
				|| PlayerData.Instance.GetAchievementLevel(baseList[i].key) == 1)
			{
				if(!baseList[i].hidden)
				{
					achievementsDataList.Add(baseList[i]);
				}
			}
		}

		// Items are appended to the existing list, so calling this again without clearing would
		// list them twice.
		scroller.ReloadData();
		StopIndicator();
	}
		

	private void DidAchieve(string achievementKey)
	{
		
	}

	#region EnhancedScroller Handlers

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return achievementsDataList.Count;
	}

	/// <summary>
	/// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
	/// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
	/// cell size will be the width.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell size</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <returns>The size of the cell</returns>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every cell uses the prefab's height, so all rows are the same size.
		return (achievementsItemPrefab.transform as RectTransform).rect.height;
	}

	/// <summary>
	/// Gets a cell from the scroller.
	/// This will call scroller.GetCellView to get a cell from the pool and set it's cellIndex and dataIndex.
	/// From here you can set the state of your SmallList.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
	/// <returns>The cell for in the scroller's recycle pool for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// first we get a cell from the scroller by passing a prefab.
		// if the scroller finds one it it's pool together it will return that cell, otherwise
		// it will create a new cell from the prefab
		AchievementsItem cellView = scroller.GetCellView(achievementsItemPrefab.GetComponent<EnhancedScrollerCellView>()) as AchievementsItem;

		cellView.SetAchievementsData(achievementsDataList[dataIndex]);
		// Set on each fetch because the cell may have been recycled from another row.
		cellView.didAchieveCallback = DidAchieve;

		return cellView;
	}

	#endregion
}
