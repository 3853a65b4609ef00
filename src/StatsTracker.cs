/// <summary>
/// Class that takes care of all stat tracking and reporting
/// </summary>

using UnityEngine;
using System;
using System.Linq;
using SmartLocalization;

/// <summary>
/// Stat bookkeeping kept in PlayerData and SessionData under string keys. Every member except the
/// empty constructor is static. AddToStats folds a finished day into lifetime and per-venue totals.
/// The goal and achievement methods then read those totals. CompressStatKeys and DecompressStatKeys
/// shorten the key names in a serialized stat string and restore them.
/// </summary>
public class StatsTracker  {

	public StatsTracker () {

	}


	/// <summary>
	/// Folds one day's results into two sets of counters: the player-wide keys, and the same keys
	/// prefixed with the current venue. The current-time keys live in SessionData, so they only
	/// measure the running session, while everything else accumulates in PlayerData. Derived values
	/// are recomputed right after the counters they depend on: longest time, averages, racial
	/// preference and most sold color.
	/// </summary>
	public static void AddToStats(DataTable dayData) {
		// For venue 2 the prefix is "VENUE2_", giving keys such as "VENUE2_STATS_TOTAL_TIME";
		// ResetCurrentTime and the key compression build the same prefix shape.
		string venuePrefix = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_";

		PlayerData.Instance.IncrementStatFloat("STATS_TOTAL_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
		PlayerData.Instance.IncrementStatFloat(venuePrefix + "STATS_TOTAL_TIME", dayData.FloatForKey("DAY_TIME_KEY"));

		// The session's running time grows with each day played in it, and STATS_LONGEST_TIME
		// keeps the largest running total ever reached, so it records the longest single session
		// rather than the longest day.
		SessionData.Instance.IncrementFloat("STATS_CURRENT_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
		if(SessionData.Instance.FloatForKey("STATS_CURRENT_TIME") > PlayerData.Instance.GetStatFloat("STATS_LONGEST_TIME")) {
			PlayerData.Instance.SetStatValueFloat("STATS_LONGEST_TIME", SessionData.Instance.FloatForKey("STATS_CURRENT_TIME"));
		}
		SessionData.Instance.IncrementFloat(venuePrefix + "STATS_CURRENT_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
		if(SessionData.Instance.FloatForKey(venuePrefix + "STATS_CURRENT_TIME") > PlayerData.Instance.GetStatFloat(venuePrefix + "STATS_LONGEST_TIME")) {
			PlayerData.Instance.SetStatValueFloat(venuePrefix + "STATS_LONGEST_TIME", SessionData.Instance.FloatForKey(venuePrefix + "STATS_CURRENT_TIME"));
		}
		// Has to run after the longest-time update above, because it derives the minutes stat from
		// STATS_LONGEST_TIME.
		CheckMinutesPlayed();

		PlayerData.Instance.IncrementStat("STATS_CUSTOMERS_SERVED", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_CUSTOMERS_SERVED", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
		PlayerData.Instance.IncrementStat("STATS_CUSTOMERS_LOST", dayData.IntForKey("CUSTOMERS_ANGRY_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_CUSTOMERS_LOST", dayData.IntForKey("CUSTOMERS_ANGRY_KEY"));
		PlayerData.Instance.IncrementStat("STATS_CUSTOMERS_MISSED", dayData.IntForKey("CUSTOMERS_MISSED_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_CUSTOMERS_MISSED", dayData.IntForKey("CUSTOMERS_MISSED_KEY"));
		PlayerData.Instance.IncrementStat("STATS_GOODS_SOLD", dayData.IntForKey("GOODS_SOLD"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_GOODS_SOLD", dayData.IntForKey("GOODS_SOLD"));
		PlayerData.Instance.IncrementStat("STATS_GOODS_WASTED", dayData.IntForKey("GOODS_WASTED"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_GOODS_WASTED", dayData.IntForKey("GOODS_WASTED"));
		PlayerData.Instance.IncrementStat("STATS_COINS_EARNED", dayData.IntForKey("TOTAL_EARNINGS"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_COINS_EARNED", dayData.IntForKey("TOTAL_EARNINGS"));
		PlayerData.Instance.IncrementStat("STATS_DAYS_COMPLETED", 1);
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_DAYS_COMPLETED", 1);
		PlayerData.Instance.IncrementStatFloat("STATS_TOTAL_SATISFACTION", dayData.FloatForKey("SATISFACTION_ON_DAY"));
		// STATS_DAYS_COMPLETED was already incremented above, so the divisor counts this day and
		// is at least 1 here; e.g. a total of 4.5 after 3 days stores an average of 1.5.
		PlayerData.Instance.SetStatValueFloat("STATS_AVERAGE_SATISFACTION", PlayerData.Instance.GetStatFloat("STATS_TOTAL_SATISFACTION") / PlayerData.Instance.GetStatInt("STATS_DAYS_COMPLETED"));
		PlayerData.Instance.IncrementStatFloat(venuePrefix + "STATS_TOTAL_SATISFACTION", dayData.FloatForKey("SATISFACTION_ON_DAY"));
		PlayerData.Instance.SetStatValueFloat(venuePrefix + "STATS_AVERAGE_SATISFACTION", PlayerData.Instance.GetStatFloat(venuePrefix + "STATS_TOTAL_SATISFACTION") / PlayerData.Instance.GetStatInt(venuePrefix + "STATS_DAYS_COMPLETED"));

		// Names are lowercase here and uppercased into keys, so "dwarf" reads DWARF_SERVED_KEY
		// from the day table and writes STATS_DWARF_SERVED.
		string[] racialTypes = new string[] {"human", "orc", "dwarf", "elf", "goblin"};
		foreach(string racialType in racialTypes) {
			PlayerData.Instance.IncrementStat("STATS_" + racialType.ToUpper() + "_SERVED", dayData.IntForKey(racialType.ToUpper() + "_SERVED_KEY"));
			PlayerData.Instance.IncrementStat("STATS_" + racialType.ToUpper() + "_ANGRY", dayData.IntForKey(racialType.ToUpper() + "_ANGRY_KEY"));
			PlayerData.Instance.IncrementStatFloat("STATS_" + racialType.ToUpper() + "_TOTAL_SATISFACTION", dayData.FloatForKey(racialType.ToUpper() + "_TOTAL_SATISFACTION_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_" + racialType.ToUpper() + "_SERVED", dayData.IntForKey(racialType.ToUpper() + "_SERVED_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_" + racialType.ToUpper() + "_ANGRY", dayData.IntForKey(racialType.ToUpper() + "_ANGRY_KEY"));
			PlayerData.Instance.IncrementStatFloat(venuePrefix + "STATS_" + racialType.ToUpper() + "_TOTAL_SATISFACTION", dayData.FloatForKey(racialType.ToUpper() + "_TOTAL_SATISFACTION_KEY"));
		}

		// Track most satisfied race to please
		float[] satisfactions = new float[racialTypes.Length];
		// Per race, average satisfaction is total satisfaction divided by served plus angry; a
		// race never served scores 0. E.g. total 12 over 8 served and 2 angry gives 1.2.
		for(int i = 0; i < racialTypes.Length; i++) {
			if(PlayerData.Instance.GetStatInt("STATS_" + racialTypes[i].ToUpper() + "_SERVED") == 0) {
				satisfactions[i] = 0;
			} else {
				satisfactions[i] = (PlayerData.Instance.GetStatFloat("STATS_" + racialTypes[i].ToUpper() + "_TOTAL_SATISFACTION") / (PlayerData.Instance.GetStatInt("STATS_" + racialTypes[i].ToUpper() + "_SERVED") + PlayerData.Instance.GetStatInt("STATS_" + racialTypes[i].ToUpper() + "_ANGRY")));
			}
		}
		// IndexOf returns the first match, so ties go to the earlier race in the list, and when
		// every score is 0 the preference is "human".
		float maxSatisfaction = satisfactions.Max();
		PlayerData.Instance.SetStringValueForKey("STATS_RACIAL_PREFERENCE", racialTypes[satisfactions.ToList().IndexOf(maxSatisfaction)]);

		// Same calculation repeated on the venue-prefixed counters, reusing the satisfactions
		// array; every slot is overwritten, so no global values leak into the venue result.
		for(int i = 0; i < racialTypes.Length; i++) {
			if(PlayerData.Instance.GetStatInt(venuePrefix + "STATS_" + racialTypes[i].ToUpper() + "_SERVED") == 0) {
				satisfactions[i] = 0;
			} else {
				satisfactions[i] = (PlayerData.Instance.GetStatFloat(venuePrefix + "STATS_" + racialTypes[i].ToUpper() + "_TOTAL_SATISFACTION") / (PlayerData.Instance.GetStatInt(venuePrefix + "STATS_" + racialTypes[i].ToUpper() + "_SERVED") + PlayerData.Instance.GetStatInt(venuePrefix + "STATS_" + racialTypes[i].ToUpper() + "_ANGRY")));
			}
		}
		maxSatisfaction = satisfactions.Max();
		PlayerData.Instance.SetStringValueForKey(venuePrefix + "STATS_RACIAL_PREFERENCE", racialTypes[satisfactions.ToList().IndexOf(maxSatisfaction)]);

		// A stored value of 0 means no fastest time recorded yet, so the first day's serve time is
		// always taken; after that only a strictly smaller time replaces it.
		if(PlayerData.Instance.GetStatFloat("STATS_FASTEST_SERVE_TIME") > dayData.FloatForKey("SERVE_TIME_KEY") || PlayerData.Instance.GetStatFloat("STATS_FASTEST_SERVE_TIME") == 0) {
			PlayerData.Instance.SetStatValueFloat("STATS_FASTEST_SERVE_TIME", dayData.FloatForKey("SERVE_TIME_KEY"));
		}
		if(PlayerData.Instance.GetStatFloat(venuePrefix + "STATS_FASTEST_SERVE_TIME") > dayData.FloatForKey("SERVE_TIME_KEY") || PlayerData.Instance.GetStatFloat(venuePrefix + "STATS_FASTEST_SERVE_TIME") == 0) {
			PlayerData.Instance.SetStatValueFloat(venuePrefix + "STATS_FASTEST_SERVE_TIME", dayData.FloatForKey("SERVE_TIME_KEY"));
		}
		// Colors are numbered 1 to 24. The most sold color is recomputed only after all 24
		// counters include this day.
		for(int i = 1; i < 25; i++) {
			PlayerData.Instance.IncrementStat("STATS_COLOR" + i + "_SOLD", dayData.IntForKey("COLOR" + i + "_SOLD_KEY"));
		}
		PlayerData.Instance.SetStringValueForKey("STATS_MOST_SOLD_COLOR", StatsTracker.GetMostSoldColor());
		for(int i = 1; i < 25; i++) {
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_COLOR" + i + "_SOLD", dayData.IntForKey("COLOR" + i + "_SOLD_KEY"));
		}
		PlayerData.Instance.SetStringValueForKey(venuePrefix + "STATS_MOST_SOLD_COLOR", StatsTracker.GetMostSoldColor(venuePrefix));
		for(int i = 1; i < 6; i++) {
			PlayerData.Instance.IncrementStat("STATS_DISPENSER" + i + "_USED", dayData.IntForKey("DISPENSER" + i + "_USED_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_DISPENSER" + i + "_USED", dayData.IntForKey("DISPENSER" + i + "_USED_KEY"));
		}
		for(int i = 1; i < 4; i++) {
			PlayerData.Instance.IncrementStat("STATS_MIX" + i + "_SOLD", dayData.IntForKey("MIX" + i + "_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_MIX" + i + "_SOLD", dayData.IntForKey("MIX" + i + "_SOLD_KEY"));
		}
		for(int i = 1; i < 8; i++) {
			PlayerData.Instance.IncrementStat("STATS_LAYER" + i + "_POTIONS_SOLD", dayData.IntForKey("LAYER" + i + "_POTIONS_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_LAYER" + i + "_POTIONS_SOLD", dayData.IntForKey("LAYER" + i + "_POTIONS_SOLD_KEY"));
		}
		PlayerData.Instance.IncrementStat("STATS_GECKO_SOLD", dayData.IntForKey("GECKO_SOLD_KEY"));
		PlayerData.Instance.IncrementStat("STATS_ROOT_SOLD", dayData.IntForKey("ROOT_SOLD_KEY"));
		PlayerData.Instance.IncrementStat("STATS_MEAT_SOLD", dayData.IntForKey("MEAT_SOLD_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_GECKO_SOLD", dayData.IntForKey("GECKO_SOLD_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_ROOT_SOLD", dayData.IntForKey("ROOT_SOLD_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_MEAT_SOLD", dayData.IntForKey("MEAT_SOLD_KEY"));
		for(int i = 1; i < 4; i++) {
			PlayerData.Instance.IncrementStat("STATS_CONDIMENT" + i + "_SOLD", dayData.IntForKey("CONDIMENT" + i + "_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_CONDIMENT" + i + "_SOLD", dayData.IntForKey("CONDIMENT" + i + "_SOLD_KEY"));
		}
		for(int i = 1; i < 4; i++) {
			PlayerData.Instance.IncrementStat("STATS_GARNISH" + i + "_SOLD", dayData.IntForKey("GARNISH" + i + "_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_GARNISH" + i + "_SOLD", dayData.IntForKey("GARNISH" + i + "_SOLD_KEY"));
		}
		for(int i = 1; i < 3; i++) {
			PlayerData.Instance.IncrementStat("STATS_RUNE" + i + "_SOLD", dayData.IntForKey("RUNE" + i + "_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_RUNE" + i + "_SOLD", dayData.IntForKey("RUNE" + i + "_SOLD_KEY"));
		}
		for(int i = 1; i < 3; i++) {
			PlayerData.Instance.IncrementStat("STATS_BOOSTER" + i + "_SOLD", dayData.IntForKey("BOOSTER" + i + "_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_BOOSTER" + i + "_SOLD", dayData.IntForKey("BOOSTER" + i + "_SOLD_KEY"));
		}
		for(int i = 1; i < 6; i++) {
			PlayerData.Instance.IncrementStat("STATS_COLOR" + i + "_COMPONENT_SOLD", dayData.IntForKey("COLOR" + i + "_COMPONENT_SOLD_KEY"));
			PlayerData.Instance.IncrementStat(venuePrefix + "STATS_COLOR" + i + "_COMPONENT_SOLD", dayData.IntForKey("COLOR" + i + "_COMPONENT_SOLD_KEY"));
		}
		PlayerData.Instance.IncrementStat("STATS_DRINKS_SOLD", dayData.IntForKey("DRINKS_SERVED_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_DRINKS_SOLD", dayData.IntForKey("DRINKS_SERVED_KEY"));
		// Tips arrive as a float and are truncated toward zero before being added, e.g. 12.9 adds
		// 12.
		PlayerData.Instance.IncrementStat("STATS_TIPS_EARNED", (int)dayData.FloatForKey("TIPS_KEY"));
		PlayerData.Instance.IncrementStat(venuePrefix + "STATS_TIPS_EARNED", (int)dayData.FloatForKey("TIPS_KEY"));

		// Counts consecutive days on which all three daily tasks equal 1; any day with a task not
		// at 1 resets the streak to 0.
		if(dayData.IntForKey("DAILY_TASK_1") == 1 && dayData.IntForKey("DAILY_TASK_2") == 1 && dayData.IntForKey("DAILY_TASK_3") == 1) {
			PlayerData.Instance.IncrementStat("STATS_ALL_EMBLEMS_STRAIGHT", 1);
		} else {
			PlayerData.Instance.SetStatValue("STATS_ALL_EMBLEMS_STRAIGHT", 0);
		}
		// Compares calendar days with the stored last session. The next day extends the streak,
		// and day 1 after day 365 or 366 is treated as the next day. The same day leaves the
		// streak alone, and any other gap resets it to 0.
		if(DateTime.Now.DayOfYear == SessionData.Instance.lastSession.DayOfYear + 1) {
			PlayerData.Instance.IncrementStat("STATS_CONSECUTIVE_DAYS", 1);
		} else if(DateTime.Now.DayOfYear == 1 && SessionData.Instance.lastSession.DayOfYear >= 365) {
			// New year
			PlayerData.Instance.IncrementStat("STATS_CONSECUTIVE_DAYS", 1);
		} else if(DateTime.Now.DayOfYear == SessionData.Instance.lastSession.DayOfYear) {
			// Do nothing
		} else {
			PlayerData.Instance.SetStatValue("STATS_CONSECUTIVE_DAYS", 0);
		}
		// Called after the day comparison above, so that comparison reads lastSession as it stood
		// before this save.
		SessionData.Instance.SaveNewSession();
		if(PlayerData.Instance.GetStatInt("STATS_HIGHEST_EARNINGS") < dayData.IntForKey("TOTAL_EARNINGS")) {
			PlayerData.Instance.SetStatValue("STATS_HIGHEST_EARNINGS", dayData.IntForKey("TOTAL_EARNINGS"));
		}
		if(PlayerData.Instance.GetStatInt(venuePrefix + "STATS_HIGHEST_EARNINGS") < dayData.IntForKey("TOTAL_EARNINGS")) {
			PlayerData.Instance.SetStatValue(venuePrefix + "STATS_HIGHEST_EARNINGS", dayData.IntForKey("TOTAL_EARNINGS"));
		}
	}

	/// <summary>
	/// An empty prefix makes the lookup use the player-wide STATS_COLORn_SOLD keys instead of a
	/// venue's.
	/// </summary>
	public static string GetMostSoldColor() {
		return GetMostSoldColor(string.Empty);
	}

	/// <summary>
	/// Scans colors 1 to 24 and keeps the first one with the strictly highest count. If nothing was
	/// sold, color 1 is returned.
	/// </summary>
	public static string GetMostSoldColor(string venuePrefix) {
		int selectedIndex = 1;
		int mostSold = 0;
		for(int i = 1; i < 25; i++) {
			int colorSold = PlayerData.Instance.GetStatInt(venuePrefix + "STATS_COLOR" + i + "_SOLD");
			if(colorSold > mostSold) {
				mostSold = colorSold;
				selectedIndex = i;
			}
		}
		// The number is cast to FillColorNames and its member name returned. A number with no
		// matching member comes back as its digits.
		return ((FillColorNames)selectedIndex).ToString();
	}




	/// <summary>
	/// Zeroes the session's running time, globally and for venues 0 up to VENUES_UNLOCKED minus 1.
	/// The longest-session stats then start a fresh comparison.
	/// </summary>
	public static void ResetCurrentTime() {
		SessionData.Instance.SetFloatValue("STATS_CURRENT_TIME", 0);
		for(int i = 0; i < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"); i++) {
			SessionData.Instance.SetFloatValue("VENUE" + i + "_STATS_CURRENT_TIME", 0);
		}
	}

	public static void CheckMinutesPlayed() {
		float longestTime = PlayerData.Instance.GetStatFloat("STATS_LONGEST_TIME");
		// The float is cast to int before dividing, so whole minutes are rounded down: 150.7
		// seconds becomes 150, then 2 minutes.
		int minutes = (int)longestTime / 60;
		PlayerData.Instance.SetStatValue("STATS_LONGEST_MINUTES", minutes);
	}




	/// <summary>
	/// Adds the day's value under the task's dayDataTracked key to DAILY_GOAL_PROGRESS, but only
	/// while DAILY_GOAL_DONE is still 0.
	/// </summary>
	public static void TrackDailyGoals(DataTable dayData, DailyTaskData dailyTask) {
		if(PlayerData.Instance.LevelForKey("DAILY_GOAL_DONE") == 0) {
			int amountTracked = dayData.IntForKey(dailyTask.dayDataTracked);
			PlayerData.Instance.IncrementKey("DAILY_GOAL_PROGRESS", amountTracked);
		}
	}

	/// <summary>
	/// First updates venue-specific records for venues 0, 1 and 2 only, then marks each listed goal
	/// done once its condition stat reaches the required amount. Each goal is marked at most once,
	/// so VENUEn_STATS_GOALS_DONE rises by one per goal.
	/// </summary>
	public static void TrackVenueGoals(DataTable dayData, VenueGoal[] venueGoals) {
		int venue = PlayerData.Instance.GetCurrentVenue();
		if(venue == 0) {
			if(PlayerData.Instance.GetStatInt("VENUE0_STATS_MOST_CUSTOMERS_IN_A_DAY") < dayData.IntForKey("CUSTOMERS_HAPPY_KEY")) {
				PlayerData.Instance.SetStatValue("VENUE0_STATS_MOST_CUSTOMERS_IN_A_DAY", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
			}
			if(PlayerData.Instance.GetStatInt("VENUE0_STATS_MOST_EARNINGS_IN_A_DAY") < dayData.IntForKey("TOTAL_EARNINGS")) {
				PlayerData.Instance.SetStatValue("VENUE0_STATS_MOST_EARNINGS_IN_A_DAY", dayData.IntForKey("TOTAL_EARNINGS"));
			}
			// Applies only after more than 40 days at venue 0. Satisfaction is scaled by 20 and
			// truncated, e.g. 0.85 stores 17, and only a higher value replaces the record.
			if(PlayerData.Instance.LevelForKey("VENUE0_DAYS") > 40 && PlayerData.Instance.GetStatInt("VENUE0_STATS_SATISFACTION_BEYOND_FORTY") < (int)(dayData.FloatForKey("SATISFACTION_ON_DAY") * 20)) {
				PlayerData.Instance.SetStatValue("VENUE0_STATS_SATISFACTION_BEYOND_FORTY", (int)(dayData.FloatForKey("SATISFACTION_ON_DAY") * 20));
			}
			// Each daily task value is added as stored, so three tasks at 1 add 3 emblems.
			PlayerData.Instance.IncrementStat("VENUE0_STATS_EMBLEMS_EARNED", dayData.IntForKey("DAILY_TASK_1") + dayData.IntForKey("DAILY_TASK_2") + dayData.IntForKey("DAILY_TASK_3"));
		}
		if(venue == 1) {
			// The streak counts days with no angry customers at venue 1, and its maximum is kept
			// separately.
			if(dayData.IntForKey("CUSTOMERS_ANGRY_KEY") == 0) {
				PlayerData.Instance.IncrementStat("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK", 1);
			} else {
				PlayerData.Instance.SetStatValue("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK", 0);
			}
			if(PlayerData.Instance.GetStatInt("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK_MAX") < PlayerData.Instance.GetStatInt("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK")) {
				PlayerData.Instance.SetStatValue("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK_MAX", PlayerData.Instance.GetStatInt("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK"));
			}
			if(PlayerData.Instance.GetStatFloat("VENUE1_STATS_MOST_TIPS_IN_A_DAY") < dayData.FloatForKey("TIPS_KEY")) {
				PlayerData.Instance.SetStatValueFloat("VENUE1_STATS_MOST_TIPS_IN_A_DAY", dayData.FloatForKey("TIPS_KEY"));
			}
			// This is set, not incremented, so it holds only the latest day's condiment total.
			PlayerData.Instance.SetStatValue("VENUE1_STATS_ALL_CONDIMENTS_SOLD", dayData.IntForKey("CONDIMENT1_SOLD_KEY") + dayData.IntForKey("CONDIMENT2_SOLD_KEY") + dayData.IntForKey("CONDIMENT3_SOLD_KEY"));
			PlayerData.Instance.IncrementStat("VENUE1_STATS_BOOSTER_TO_DWARF", dayData.IntForKey("BOOSTER1_TO_DWARF_SOLD_KEY") + dayData.IntForKey("BOOSTER2_TO_DWARF_SOLD_KEY"));
		}
		if(venue == 2) {
			if(PlayerData.Instance.GetStatInt("VENUE2_STATS_MOST_EARNINGS_IN_A_DAY") < dayData.IntForKey("TOTAL_EARNINGS")) {
				PlayerData.Instance.SetStatValue("VENUE2_STATS_MOST_EARNINGS_IN_A_DAY", dayData.IntForKey("TOTAL_EARNINGS"));
			}
		}
		// Goal keys hold 0 or 1. A goal already at 1 is skipped, even if its condition later
		// drops.
		foreach(VenueGoal venueGoal in venueGoals) {
			if(PlayerData.Instance.GetStatInt(venueGoal.key) == 0) {
				if(PlayerData.Instance.GetStatInt(venueGoal.conditionKey) >= venueGoal.amountRequired) {
					PlayerData.Instance.SetStatValue(venueGoal.key, 1);
					PlayerData.Instance.IncrementStat("VENUE" + venue + "_STATS_GOALS_DONE", 1);
				}
			}
		}
	}
	/// <summary>
	/// Recomputes the venue's upgrade count from four upgrade levels and then checks the goals the
	/// same way TrackVenueGoals does.
	/// </summary>
	public static void TrackUpgradeVenueGoals(VenueGoal[] venueGoals, int venue) {
		int upgradesBought = PlayerData.Instance.GetStatInt("VENUE" + venue + "_STATS_UPGRADES_BOUGHT");
		// Once the stored count reaches 16 it is no longer recomputed, so STATS_FULLY_UPGRADED is
		// incremented at most once per venue through this path.
		if(upgradesBought < 16) {
			// The four levels are summed minus 4, so levels of 1 each give 0 upgrades and levels
			// of 5 each give 16.
			PlayerData.Instance.SetStatValue("VENUE" + venue + "_STATS_UPGRADES_BOUGHT", PlayerData.Instance.LevelForKey("DURATION_VENUE" + venue) + PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + venue) + PlayerData.Instance.LevelForKey("TIP_VENUE" + venue) + PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + venue) - 4);
			if(PlayerData.Instance.GetStatInt("VENUE" + venue + "_STATS_UPGRADES_BOUGHT") == 16) {
				PlayerData.Instance.IncrementStat("STATS_FULLY_UPGRADED", 1);
			}
		}
		foreach(VenueGoal venueGoal in venueGoals) {
			if(PlayerData.Instance.GetStatInt(venueGoal.key) == 0) {
				if(PlayerData.Instance.GetStatInt(venueGoal.conditionKey) >= venueGoal.amountRequired) {
					PlayerData.Instance.SetStatValue(venueGoal.key, 1);
					PlayerData.Instance.IncrementStat("VENUE" + venue + "_STATS_GOALS_DONE", 1);
				}
			}
		}
	}

	/// <summary>
	/// Returns overall venue goal progress between 0 and 1.
	/// </summary>
	public static float GetVenueGoalsProgress(VenueGoal[] venueGoals) {
		float totalCompletion = 0;
		for(int i = 0; i < venueGoals.Length; i++) {
			VenueGoal venueGoal = venueGoals[i];
			// Each goal contributes 1/Length of the total, and the result is clamped to the range 0 to 1.
			float goalCompletion = (float)PlayerData.Instance.GetStatInt(venueGoal.conditionKey) / venueGoal.amountRequired;
			goalCompletion = Mathf.Min(goalCompletion, 1);
			// E.g. two goals at 5 of 10 and 30 of 20: 0.5/2 plus 1/2 (capped) gives 0.75.
			totalCompletion += goalCompletion / venueGoals.Length;
		}
		return Mathf.Clamp(totalCompletion, 0, 1);
	}

	/// <summary>
	/// Sends each achievement's progress as a percentage through Unity's Social API, capped at 100.
	/// Entries with an empty storeId are skipped on both platforms. Android reports under
	/// googlePlayId instead. Other platforms report nothing.
	/// </summary>
	public static void ReportAchievements(AchievementsData[] achievementsList) {
		foreach(AchievementsData achievement in achievementsList) {
			if(achievement.storeId != string.Empty) {
				float percentage = (PlayerData.Instance.GetStatInt(achievement.conditionKey) / achievement.amountRequired) * 100;
				percentage = Mathf.Min(percentage, 100);
				if(Application.platform == RuntimePlatform.IPhonePlayer) {
					Social.ReportProgress(achievement.storeId, percentage, AchievementReported);
				} else if(Application.platform == RuntimePlatform.Android) {
					Social.ReportProgress(achievement.googlePlayId, percentage, AchievementReported);
				}
			}
		}
	}

	/// <summary>
	/// Callback for Social.ReportProgress; it only logs the outcome.
	/// </summary>
	public static void AchievementReported(bool success) {
		if(success) {
			Debug.Log("Successfully reported achievement progress");
		} else {
			Debug.Log("Failed to report achievement");
		}
	}

	/// <summary>
	/// Posts a score to the leaderboard ID for the running platform: leaderboardId on iPhone,
	/// googlePlayId on Android, nothing elsewhere.
	/// </summary>
	public static void ReportLeaderboards(LeaderboardData data, int score) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Social.ReportScore(score, data.leaderboardId, LeaderboardReported);
		} else if(Application.platform == RuntimePlatform.Android) {
			Social.ReportScore(score, data.googlePlayId, LeaderboardReported);
		}
	}

	/// <summary>
	/// Callback for Social.ReportScore; it only logs the outcome.
	/// </summary>
	public static void LeaderboardReported(bool success) {
		if(success) {
			Debug.Log("Successfully reported leaderboard");
		} else {
			Debug.Log("Failed to report leaderboard");
		}
	}


	/// <summary>
	/// On Android only, increments each Google Play Games event by the day-table value named in
	/// statKeyUsed. Events with a null or empty key are skipped.
	/// </summary>
	public static void ReportEvents(GoogleEventData[] googleEventsList, DataTable dayData) {
		if(Application.platform == RuntimePlatform.Android) {
			foreach(GoogleEventData googleEvent in googleEventsList) {
				if(googleEvent.statKeyUsed != null && googleEvent.statKeyUsed != string.Empty) {
                    // The day value is cast to uint, as IncrementEvent takes an unsigned amount.
                    GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent(googleEvent.googlePlayId, (uint)dayData.IntForKey(googleEvent.statKeyUsed));
				}
			}
		}
	}




	/// <summary>
	/// Shortens long stat key names in a serialized stat string.
	/// </summary>
	public static string CompressStatKeys(string statValues) {
		return ProcessStatKeys(statValues, true);
	}

	/// <summary>
	/// Null or empty input returns an empty string before any replacement is tried.
	/// </summary>
	public static string DecompressStatKeys(string statValues) {
		if(statValues == null || statValues == string.Empty) {
			return string.Empty;
		}
		return ProcessStatKeys(statValues, false);
	}

	/// <summary>
	/// Walks one fixed list of long/short key pairs in the same order for both directions:
	/// compression replaces long with short, decompression short with long. Each step works on the
	/// output of the step before, so the order of pairs decides which text gets matched.
	/// </summary>
	private static string ProcessStatKeys(string statValues, bool compress) {
		// Add duplicated parts so they don't get re-replaced
		if(!compress) {
			// Decompress runs each pair in reverse, short to long, so "CtS" inside "NLCtS" would
			// also expand to the customers-served key. This step first turns "NLCtS=" into
			// "NLCtSk=" and "NLCtSM=" into "NLCtSkM=", so that both streak keys expand to their
			// long forms later, as the two streak pairs below do.
			statValues = statValues.Replace("NLCtS=", "NLCtSk=");
			statValues = statValues.Replace("NLCtSM=", "NLCtSkM=");
		}

		// Venue prefixes come first and cover venues 0 to 6: "VENUE3_" becomes "3_" and back.
		for(int i = 0; i < 7; i++) {
			statValues = StatReplace(statValues, "VENUE" + i + "_", "" + i + "_", compress);
		}

		// These pairs include the trailing "=", so a short form is only expanded where it sits
		// directly before "=".
		statValues = StatReplace(statValues, "STATS_TOTAL_TIME=", "TTm=", compress);
		statValues = StatReplace(statValues, "STATS_LONGEST_TIME=", "LTm=", compress);
		statValues = StatReplace(statValues, "STATS_CUSTOMERS_SERVED=", "CtS=", compress);
		statValues = StatReplace(statValues, "STATS_CUSTOMERS_LOST=", "CtL=", compress);
		statValues = StatReplace(statValues, "STATS_CUSTOMERS_MISSED=", "CtM=", compress);
		statValues = StatReplace(statValues, "STATS_GOODS_SOLD=", "GdS=", compress);
		statValues = StatReplace(statValues, "STATS_GOODS_WASTED=", "GdW=", compress);
		statValues = StatReplace(statValues, "STATS_COINS_EARNED=", "CnE=", compress);
		statValues = StatReplace(statValues, "STATS_DAYS_COMPLETED=", "DC=", compress);
		statValues = StatReplace(statValues, "STATS_TOTAL_SATISFACTION=", "TSf=", compress);
		statValues = StatReplace(statValues, "STATS_AVERAGE_SATISFACTION=", "ASf=", compress);

		// Uppercase names match the keys AddToStats builds with ToUpper, e.g. STATS_ORC_ANGRY
		// becomes "OrA".
		string[] racialTypes = new string[] {"HUMAN", "ORC", "DWARF", "ELF", "GOBLIN"};
		string[] racialShortNames = new string[] {"Hu", "Or", "Dw", "El", "Go"};
		for(int i = 0; i < racialTypes.Length; i++) {
			statValues = StatReplace(statValues, "STATS_" + racialTypes[i] + "_SERVED", racialShortNames[i] + "S", compress);
			statValues = StatReplace(statValues, "STATS_" + racialTypes[i] + "_ANGRY", racialShortNames[i] + "A", compress);
			statValues = StatReplace(statValues, "STATS_" + racialTypes[i] + "_TOTAL_SATISFACTION", racialShortNames[i] + "TS", compress);
		}

		
		statValues = StatReplace(statValues, "STATS_FASTEST_SERVE_TIME", "FST", compress);
		for(int i = 1; i < 25; i++) {
			statValues = StatReplace(statValues, "STATS_COLOR" + i + "_SOLD", "C" + i + "S", compress);
		}
		for(int i = 1; i < 6; i++) {
			statValues = StatReplace(statValues, "STATS_DISPENSER" + i + "_USED", "D" + i + "U", compress);
		}
		for(int i = 1; i < 4; i++) {
			statValues = StatReplace(statValues, "STATS_MIX" + i + "_SOLD", "M" + i + "S", compress);
		}
		for(int i = 1; i < 8; i++) {
			statValues = StatReplace(statValues, "STATS_LAYER" + i + "_POTIONS_SOLD", "L" + i + "PS", compress);
		}
		statValues = StatReplace(statValues, "STATS_GECKO_SOLD", "GeS", compress);
		statValues = StatReplace(statValues, "STATS_ROOT_SOLD", "RoS", compress);
		statValues = StatReplace(statValues, "STATS_MEAT_SOLD", "MeS", compress);
		for(int i = 1; i < 4; i++) {
			statValues = StatReplace(statValues, "STATS_CONDIMENT" + i + "_SOLD", "Co" + i + "S", compress);
		}
		for(int i = 1; i < 4; i++) {
			statValues = StatReplace(statValues, "STATS_GARNISH" + i + "_SOLD", "Ga" + i + "S", compress);
		}
		for(int i = 1; i < 3; i++) {
			statValues = StatReplace(statValues, "STATS_RUNE" + i + "_SOLD", "Ru" + i + "S", compress);
		}
		for(int i = 1; i < 3; i++) {
			statValues = StatReplace(statValues, "STATS_BOOSTER" + i + "_SOLD", "Bo" + i + "S", compress);
		}
		for(int i = 1; i < 6; i++) {
			statValues = StatReplace(statValues, "STATS_COLOR" + i + "_COMPONENT_SOLD", "Cp" + i + "CS", compress);
		}
		statValues = StatReplace(statValues, "STATS_DRINKS_SOLD", "DrS", compress);
		statValues = StatReplace(statValues, "STATS_TIPS_EARNED", "TpE", compress);
		statValues = StatReplace(statValues, "STATS_ALL_EMBLEMS_STRAIGHT", "AES", compress);
		statValues = StatReplace(statValues, "STATS_CONSECUTIVE_DAYS", "CD", compress);
		statValues = StatReplace(statValues, "STATS_LONGEST_MINUTES", "LMn", compress);
		statValues = StatReplace(statValues, "STATS_COINS_SPENT_UPGRADES", "CnSU", compress);
		statValues = StatReplace(statValues, "STATS_HIGHEST_EARNINGS", "HgE", compress);
		statValues = StatReplace(statValues, "STATS_MOST_CUSTOMERS_IN_A_DAY", "MCtD", compress);
		statValues = StatReplace(statValues, "STATS_MOST_EARNINGS_IN_A_DAY", "MEnD", compress);
		statValues = StatReplace(statValues, "STATS_SATISFACTION_BEYOND_FORTY", "SBF", compress);
		statValues = StatReplace(statValues, "STATS_EMBLEMS_EARNED", "EE", compress);
		// The MAX key is compressed before the plain streak key; in the other order,
		// "STATS_NO_LOST_CUSTOMERS_STREAK" would match inside the MAX key and leave "NLCtSk_MAX".
		// Decompression likewise expands "NLCtSkM" before "NLCtSk".
		statValues = StatReplace(statValues, "STATS_NO_LOST_CUSTOMERS_STREAK_MAX", "NLCtSkM", compress);
		statValues = StatReplace(statValues, "STATS_NO_LOST_CUSTOMERS_STREAK", "NLCtSk", compress);
		statValues = StatReplace(statValues, "STATS_MOST_TIPS_IN_A_DAY", "MTpD", compress);
		statValues = StatReplace(statValues, "STATS_ALL_CONDIMENTS_SOLD", "ACoS", compress);
		statValues = StatReplace(statValues, "STATS_BOOSTER_TO_DWARF", "BoTDw", compress);
		statValues = StatReplace(statValues, "STATS_UPGRADES_BOUGHT", "UpB", compress);
		statValues = StatReplace(statValues, "STATS_FULLY_UPGRADED", "FUp", compress);
		for(int i = 1; i < 6; i++) {
			statValues = StatReplace(statValues, "STATS_GOAL" + i, "Gl" + i, compress);
		}
		statValues = StatReplace(statValues, "STATS_GOALS_DONE", "GlD", compress);

		return statValues;
	}

	/// <summary>
	/// The compress flag only chooses the direction of one string Replace, which swaps every
	/// occurrence.
	/// </summary>
	private static string StatReplace(string statValues, string longKey, string shortKey, bool compress) {
		if(compress) {
			return statValues.Replace(longKey, shortKey);
		}
		return statValues.Replace(shortKey, longKey);
	}

}
