/*
 * Drives the map screen's badges and its queue of pop-ups for daily goals and the review prompt,
 * and opens the other screens from its buttons. When the map is shown or the app resumes,
 * CheckDailyGoalProgress reads the daily-goal keys in PlayerData and may roll a new goal, and
 * ReceiveReward, ShowNewGoal or ReviewGame entries are appended to popUpQueue. TriggerPopUpQueue
 * opens only the front entry, and every caller checks first that no tutorial event is running;
 * later entries wait for the next show, resume or tutorial end. On focus, badge counts are
 * recomputed from the shop lists, the achievements and the goal state.
 */
using UnityEngine;
using UnityEngine.UI;
using Bribedex;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;

namespace Lanretor.UI
{
	public class MapFrame : MovingFrame {
		public GameObject upgradesNotif;
		public Text upgradesNotifText;
		public GameObject achvNotif;
		public Text achvNotifText;
		public GameObject dailyTaskNotif;
		public GameObject dailyTaskCheck;
		public GameObject dailyTaskExclam;
		public AchievementsList achievementsList;
		public DailyTaskList dailyTaskList;
		public ShopItemList venueItemList;
		public ShopItemList shopItemList;
		public GameObject questButton;

		/// <summary>
		/// Pending pop-ups in arrival order: index 0 is shown next and removed once shown. It is
		/// created in Start, so the queue methods rely on Start having run.
		/// </summary>
		private List<PopUpType> popUpQueue;

		public GameObject fbConnectButton;
		public GameObject fbFreeCoinsBanner;

		void OnEnable() {
			// Subscribes while enabled so the queue can be flushed when the tutorial ends;
			// OnDisable removes the same handler.
			Singleton<EventManager>.Instance.AddListener<TutorialPhaseChange>(TutorialPhaseChange);
		}

		void OnDisable() {
			// Removal is skipped when the EventManager instance is null.
			if (Singleton<EventManager>.Instance != null) {
                Singleton<EventManager>.Instance.RemoveListener<TutorialPhaseChange>(TutorialPhaseChange);
            }
		}

		public void TutorialPhaseChange(TutorialPhaseChange phaseChange) {
			// Flushes only when the tutorial ended while this frame is shown, no tutorial event is
			// pending and the top frame's identifier is MAPFRAME, so a pop-up does not open over
			// another screen.
			if (phaseChange.state == TutorialPhase.Ended && isShown) {
                Debug.Log("LAST FRAME: " + PPFrameManager.Instance.CurrentFrame.Identifier);
                if (Singleton<TutorialManager>.Instance.currentEvent == null &&
                    PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME")
                {
                    TriggerPopUpQueue();
                }
			}
		}

		void Start() {
			popUpQueue = new List<PopUpType>();
			questButton.SetActive(true);
		}

		protected override void WillShow ()
		{
			base.WillShow ();
			// A logged-in session hides the connect button. Otherwise the button is shown, and the
			// free-coins banner is hidden when a non-empty FACEBOOK_ID is stored; in other cases
			// the banner is left as it was.
			if (FB.IsLoggedIn) {
				fbConnectButton.SetActive(false);
			}
			else {
				fbConnectButton.SetActive(true);
				if (PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID") != string.Empty) {
					fbFreeCoinsBanner.SetActive(false);
				}
			}
		}

		protected override void DidShow ()
		{
			base.DidShow ();
			Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_SHOW_MAP_UI"));

		 	// Runs before the review check, so goal pop-ups are queued ahead of ReviewGame.
		 	CheckDailyGoalProgress();
			upgradesNotif.GetComponent<Animator>().SetTrigger("Show");
			achvNotif.GetComponent<Animator>().SetTrigger("Show");
			dailyTaskNotif.GetComponent<Animator>().SetTrigger("Show");

			// Review is offered on every 25th completed day, once per such day. With 50 days done
			// and REVIEW_SHOWN_DAY at 25, 50 % 25 == 0 and 50 > 25, so it is queued and 50 is
			// stored; a later show on day 50 fails the second test. Day 0 passes the modulus but
			// must still exceed the stored day.
			if( Balance.CountDaysCompleted()%25 == 0 && Balance.CountDaysCompleted() > PlayerData.Instance.LevelForKey("REVIEW_SHOWN_DAY"))
			{
				// Queued when the game was never rated, or, on iPhone only, when the version last
				// rated differs from Application.version.
				if(PlayerData.Instance.LevelForKey("GAME_ALREADY_RATED") == 0 || (PlayerData.Instance.GetStringValueForKey("LAST_VERSION_RATED") != Application.version && Application.platform == RuntimePlatform.IPhonePlayer))
				{
					popUpQueue.Add(PopUpType.ReviewGame);
					PlayerData.Instance.SetKeyValue("REVIEW_SHOWN_DAY", Balance.CountDaysCompleted());
				}


			}
			// While a tutorial event runs the queue waits and is flushed later from
			// TutorialPhaseChange or on resume.
			if (Singleton<TutorialManager>.Instance.currentEvent == null) {
				TriggerPopUpQueue();
			}
		}

		/// <summary>
		/// Opens just the front entry, then removes it. With [ReceiveReward, ShowNewGoal], the
		/// reward screen opens now and the new-goal screen waits for the next call. An empty queue
		/// does nothing.
		/// </summary>
		private void TriggerPopUpQueue() {
			if (popUpQueue.Count > 0) {
				if (popUpQueue[0] == PopUpType.ReceiveReward) {
					ShowDailyRewardComplete();
				}
				else if (popUpQueue[0] == PopUpType.ShowNewGoal) {
					DidPressDailyReward();
				}
				else if(popUpQueue[0] == PopUpType.ReviewGame)
				{
					ShowReview();
				}
				popUpQueue.RemoveAt(0);
			}
		}

		public void ShowReview(){
			// Hides the frame beneath the map before the review prompt opens; the map frame itself
			// is not hidden here.
			PPFrameManager.Instance.FrameFromTop(1).Hide(true);
			PPFrameManager.Instance.ShowReview();


			
			// The blur backdrop is looked up by tag on each call. With no tagged object or no
			// BlurShaderPanel on it, the screen opens without blur; the handlers below repeat this
			// lookup.
			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");



			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
                BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);
			}
				

			
		}

		public void DidPressUpgrades() {
			Hide(true);
			PPFrameManager.Instance.ShowShop(ShopItemCategory.Items, 0);
			Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_BUTTON"));
			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
			

			
			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);
			}
		}

		/// <summary>
		/// TriggerPopUpQueue also calls this for ShowNewGoal, so a new goal is presented through
		/// the daily-reward screen; both the map and the frame beneath it are hidden.
		/// </summary>
		public void DidPressDailyReward() {
			Hide(true);
			PPFrameManager.Instance.FrameFromTop(1).Hide(true);
			PPFrameManager.Instance.ShowDailyReward();
			Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_DAILY_BUTTON"));

			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
			
			
			
			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);

			}

		}

		/// <summary>
		/// Used for queued ReceiveReward entries; only the map is hidden before the completion
		/// screen.
		/// </summary>
		public void ShowDailyRewardComplete() {
			Hide(true);
			PPFrameManager.Instance.ShowDailyRewardComplete();
			

			
			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
			
			
			
			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);
			}
		}

		public void DidPressStatistics() {
			Hide(true);
			PPFrameManager.Instance.FrameFromTop(1).Hide(true);
			PPFrameManager.Instance.ShowStats(0);
			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
			
			
			
			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);
				
				
			}
		}

		public void DidPressGuestUI() {
			Hide(true);
			PPFrameManager.Instance.ShowGuestUI();
			Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_GUEST_BUTTON"));

			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");



			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowDarkerBlur(true);


			}
		}

		public void DidPressFacebook() {
			Hide(true);
			PPFrameManager.Instance.ShowFacebook();
			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
			
			
			
			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);
				
				
			}
		}

		public void DidPressSettings() {
			Hide(true);
			PPFrameManager.Instance.FrameFromTop(1).Hide(true);
			PPFrameManager.Instance.ShowOptions(false);

			GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");



			if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
			{
				BlurRef.GetComponent<BlurShaderPanel>().ShowBlur(true);


			}
		}

		public void DidPressAchievements() {
			Hide(true);
			PPFrameManager.Instance.ShowAchievements();
			
			var BlurRef = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
			BlurRef.ShowBlur(true);
			


		}

		/// <summary>
		/// Recomputes all three badges when the frame gets focus, so purchases or claims made on
		/// other screens show up.
		/// </summary>
		public override void DidFocus() {
			base.DidFocus();
			ShowAvailableShopUpgrades();
			ShowUnclaimedAchievements();
			ShowDailyTaskStatus();
		}

		private void ShowAvailableShopUpgrades() {
			CountUpgrades();
		}

		/// <summary>
		/// Counts upgrades the player already owns (level above 0), has not maxed, and can pay for
		/// at the next level in coins, rubies and sapphires together. Example: level 2 of max 5
		/// counts only if every currency covers the level-3 price; level 0 never counts. A Grouped
		/// group's descriptor is tested as well as each child.
		/// </summary>
		private int CountBuyableFromList(ShopItemList list) {
			int available = 0;
			foreach (string itemKey in list.groupsTable.Keys) {
				ShopUpgradeItemGroup group = list.GroupForKey(itemKey);
				int level = 0;
				if (group.type == ShopUpgradeItemGroupType.Grouped) {
					ShopUpgradeItem item = group.descriptor;
					level = PlayerData.Instance.LevelForKey(item.key);
					if (item.maxLevel > level &&
						level > 0 && 
						PlayerData.Instance.CurrentCoins >= item.UpgradePriceForLevel(level+1) &&
					    PlayerData.Instance.CurrentRubies >= item.UpgradeRubiesForLevel(level+1) &&
					    PlayerData.Instance.CurrentSapphires >= item.UpgradeSapphiresForLevel(level+1))
					{
						available ++;
					}
				}
				foreach (ShopUpgradeItem upgrade in group.children) {
					level = PlayerData.Instance.LevelForKey(upgrade.key);
					if (upgrade.maxLevel > level &&
						level > 0 && 
						PlayerData.Instance.CurrentCoins >= upgrade.UpgradePriceForLevel(level+1) &&
					    PlayerData.Instance.CurrentRubies >= upgrade.UpgradeRubiesForLevel(level+1) &&
					    PlayerData.Instance.CurrentSapphires >= upgrade.UpgradeSapphiresForLevel(level+1))
					{
						available ++;
					}
				}
			}
			return available;
		}

		private void CountUpgrades() {
			int countAvailable = 0;
			countAvailable += CountBuyableFromList(shopItemList);
			countAvailable += CountBuyableFromList(venueItemList);
			if (countAvailable == 0) {
				upgradesNotif.SetActive(false);
			}
			else {
				upgradesNotif.SetActive(true);
				upgradesNotifText.text = countAvailable.ToString();
			}
		}

		private void ShowUnclaimedAchievements() {
			int countUnclaimed = achievementsList.CountUnclaimedAchievements();
			if (countUnclaimed == 0) {
				achvNotif.SetActive(false);
			}
			else {
				achvNotif.SetActive(true);
				achvNotifText.text = countUnclaimed.ToString();
			}
		}

		/// <summary>
		/// Keeps the daily goal in step with the clock, with DAILY_GOAL_START as the goal's
		/// creation time; no start time yields a fresh goal with streak 0.
		/// </summary>
		public void CheckDailyGoalProgress() {
			if (PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START") == string.Empty) {
				ResetGoalStreak();
			}
			else {
				DailyTaskData dailyTask = dailyTaskList.GetDailyTaskForKey(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_KEY"));
				// DAILY_GOAL_DONE is set by DailyRewardCompleteFrame when it grants the reward, so a
				// queued pop-up lost on quitting is queued again; it is queued once per map frame.
				// Notification 2 is the "almost up" reminder from GenerateNewDailyGoal.
				if (PlayerData.Instance.LevelForKey("DAILY_GOAL_PROGRESS") >= dailyTask.quantity &&
					PlayerData.Instance.LevelForKey("DAILY_GOAL_DONE") == 0 && !popUpQueue.Contains(PopUpType.ReceiveReward))
				{
					popUpQueue.Add(PopUpType.ReceiveReward);
					NotificationHandler.CancelNotification(2);
				}

				// Elapsed time decides the outcome: over 48 h resets the streak, over 24 h keeps
				// it only if the goal was done, and 24 h or less leaves the goal running. Example:
				// started 30 h ago, done, streak 5 gives streak 6 and a new goal.
				DateTime goalDate = DateTime.Parse(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START"));
				if ((DateTime.Now - goalDate).TotalHours > 48) {
					// Runs after the reward check, so a goal whose progress reached its quantity
					// with DAILY_GOAL_DONE at 0 queues ReceiveReward, and the reset then queues
					// ShowNewGoal behind it.
					ResetGoalStreak();
				}
				else if ((DateTime.Now - goalDate).TotalHours > 24) {
					if (PlayerData.Instance.LevelForKey("DAILY_GOAL_DONE") == 0) {
						ResetGoalStreak();
					}
					else {
						// Streak 29 wraps to 0 instead of reaching 30, so the streak stays in 0 to
						// 29.
						if (PlayerData.Instance.LevelForKey("DAILY_GOAL_STREAK") == 29) {
							ResetGoalStreak();
						}
						else {
							PlayerData.Instance.IncrementKey("DAILY_GOAL_STREAK");
							GenerateNewDailyGoal();
						}
					}
				}
			}
		}

		/// <summary>
		/// Zeroes the streak and always rolls a new goal, which queues ShowNewGoal and saves.
		/// </summary>
		public void ResetGoalStreak() {
			PlayerData.Instance.SetKeyValue("DAILY_GOAL_STREAK", 0);
			GenerateNewDailyGoal();
		}

		/// <summary>
		/// Stores the current time as text for the DateTime.Parse calls elsewhere, picks a random
		/// task from the VENUES_UNLOCKED count, clears progress and done, schedules notifications,
		/// queues ShowNewGoal and saves.
		/// </summary>
		public void GenerateNewDailyGoal() {   
			PlayerData.Instance.SetStringValueForKey("DAILY_GOAL_START", DateTime.Now.ToString());
			PlayerData.Instance.SetStringValueForKey("DAILY_GOAL_KEY", dailyTaskList.GetRandomDailyTask(PlayerData.Instance.LevelForKey("VENUES_UNLOCKED")));
			PlayerData.Instance.SetKeyValue("DAILY_GOAL_PROGRESS", 0);
			PlayerData.Instance.SetKeyValue("DAILY_GOAL_DONE", 0);
			Debug.Log("NEW TASK GENERATED");
			// Notification 1 fires after 24 * 60 * 60 = 86400 s and notification 2 after 20 * 60 *
			// 60 = 72000 s; the reward check cancels 2 once the goal is met.
			NotificationHandler.SendNotification(1, 24 * 60 * 60, "Potion Punch", SmartLocalization.LanguageManager.Instance.GetTextValue("Notifications.NewGoal"), new Color32(0,0,0,0), true, true, true, string.Empty, NotificationHandler.NotificationExecuteMode.InAppOnly);
			NotificationHandler.SendNotification(2, 20 * 60 * 60, "Potion Punch", SmartLocalization.LanguageManager.Instance.GetTextValue("Notifications.AlmostUp"), new Color32(0,0,0,0), true, true, true, string.Empty, NotificationHandler.NotificationExecuteMode.InAppOnly);
			popUpQueue.Add(PopUpType.ShowNewGoal);
			PlayerManager.Instance.Save();
		}

		/// <summary>
		/// The exclamation shows when there is no goal, the goal is over 24 h old, or it is not
		/// done; the check shows only for a done goal at most 24 h old.
		/// </summary>
		public void ShowDailyTaskStatus() {
			if (PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START") == string.Empty) {
				dailyTaskCheck.SetActive(false);
				dailyTaskExclam.SetActive(true);
			}
			else {
				DateTime goalDate = DateTime.Parse(PlayerData.Instance.GetStringValueForKey("DAILY_GOAL_START"));
				if ((DateTime.Now - goalDate).TotalHours > 24 || PlayerData.Instance.LevelForKey("DAILY_GOAL_DONE") == 0) {
					dailyTaskCheck.SetActive(false);
					dailyTaskExclam.SetActive(true);
				}
				else {
					dailyTaskCheck.SetActive(true);
					dailyTaskExclam.SetActive(false);
				}
			}
		}

		//Google stuff
		public void DidPressGoogleQuests(){
			
			PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI(ShowQuestsCallback);
		}
		
		
		/// <summary>
		/// Acceptance requests go to AcceptQuest and claim requests to ClaimMilestone; other
		/// results are ignored.
		/// </summary>
		public void ShowQuestsCallback(QuestUiResult result, IQuest quest, IQuestMilestone milestone)
		{
			
			if (result == QuestUiResult.UserRequestsQuestAcceptance)
			{
				AcceptQuest(quest);
			}
			
			if (result == QuestUiResult.UserRequestsMilestoneClaiming)
			{
				ClaimMilestone(milestone);
			}
		}
		
		
		public void AcceptQuest(IQuest toAccept)
		{
			PlayGamesPlatform.Instance.Quests.Accept(toAccept, (status, quest) =>
			                                         {
			});
		}
		
		
		
		public void ClaimMilestone(IQuestMilestone toClaim)
		{
			PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, (status, quest, milestone) =>
			                                                 {
				// Only a successful claim shows a reward: the milestone's completion bytes are
				// decoded as UTF-8 and passed as text to the reward screen.
				if (status == QuestClaimMilestoneStatus.Success)
				{
					byte[] rewardData = milestone.CompletionRewardData;
					string rewardText = System.Text.Encoding.UTF8.GetString(rewardData);
					
					
					PPFrameManager.Instance.ShowGoogleQuestReward(rewardText);
					
					
				}
			});
		}

		/// <summary>
		/// On resume the goal is rechecked, the task badge refreshed, and the queue flushed under
		/// the same tutorial and top-frame tests as TutorialPhaseChange; pausing does nothing.
		/// </summary>
		private void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus == false) {
				CheckDailyGoalProgress();
				ShowDailyTaskStatus();
				if (Singleton<TutorialManager>.Instance.currentEvent == null &&
				    PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME")
				{
					TriggerPopUpQueue();
				}
			}
		}
	}

	public enum PopUpType {
		ReceiveReward,
		ShowNewGoal, 
		ReviewGame

	}
}
