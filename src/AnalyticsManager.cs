/*
 * Sends Unity Analytics events: the user's gender, purchase events that carry a snapshot of venue
 * progress, and save-file overflow reports. The singleton Awake keeps only one instance alive.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager : Bribedex.Singleton<AnalyticsManager>
{
  void Awake()
  {
    if(Instance != null)
    {
      if(Instance == this)
      {
        Initialize();
      }
      else
      {
        Destroy(gameObject);
      }
    }
  }

  void Initialize()
  {
  }

  public static void SetGender(System.Object obj)
  {
    string stringGender = obj.ToString();
    // The comparison is exact and case-sensitive, so "Male" maps to Unknown; a null obj throws on
    // ToString.
    if(stringGender == "male")
    {
      Analytics.SetUserGender(UnityEngine.Analytics.Gender.Male);
    }
    else if(stringGender == "female")
    {
      Analytics.SetUserGender(UnityEngine.Analytics.Gender.Female);
    }
    else
    {
      Analytics.SetUserGender(UnityEngine.Analytics.Gender.Unknown);
    }
  }

  public static void SetAge(string age)
  {
  }

  public static void DidPurchase(string productID)
  {
    // A FIRST_PURCHASE value of zero or less in PlayerData marks the first purchase. That purchase
    // sets the value to 1 and sends three extra events once, while every purchase sends
    // InappPurchase and InappPurchaseProgress.
    if(PlayerData.Instance.LevelForKey("FIRST_PURCHASE") <= 0)
    {
      PlayerData.Instance.SetKeyValue("FIRST_PURCHASE", 1);

      Analytics.CustomEvent("FirstInappPurchase", new Dictionary<string,object>()
        {
          {"productID",productID}//The id of the product
        });
      
      Dictionary<string,object> analyticsDict = CurrentProgress(productID);
      Analytics.CustomEvent("FirstInappPurchaseProgress", analyticsDict);
      
      Analytics.CustomEvent("PayingUser", new Dictionary<string,object>()
        {
        });
    }
    
    Analytics.CustomEvent("InappPurchase", new Dictionary<string,object>()
    {
      {"key",productID}//The id of the product
    });
  
    Dictionary<string,object> analyticsDict2 = CurrentProgress(productID);
    Analytics.CustomEvent("InappPurchaseProgress", analyticsDict2);
  }

  public static Dictionary<string, object> CurrentProgress(string productID)
  {
    Dictionary<string,object> analyticsDict = new Dictionary<string, object>();
    analyticsDict.Add("productID",productID);

    int venueLevel = PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
    int totalDays = 0;
    // Adds one entry per unlocked venue. For example, VENUES_UNLOCKED 2 with VENUE0_DAYS 3 and
    // VENUE1_DAYS 5 gives those two keys plus TOTAL_DAYS 8; a venue level of 0 gives only
    // productID and TOTAL_DAYS 0.
    for(int i=0; i<venueLevel; i++)
    {
      int venueDays = PlayerData.Instance.LevelForKey("VENUE"+i+"_DAYS");
      totalDays += venueDays;
      analyticsDict.Add("VENUE"+i+"_DAYS",venueDays);
    }
    analyticsDict.Add("TOTAL_DAYS", totalDays);

    return analyticsDict;
  }

  public static void ReportSavefileOverflow(string tableName, int value)
  {
    // The table name is used as the event parameter key, with the overflowing value as its value.
    Analytics.CustomEvent("SavefileOverflow",new Dictionary<string,object>()
    {
      {tableName, value}
    });
  }
}
