/*
 * Wraps the venue data array. Most getters read the current venue index and its day count from
 * PlayerData and hand the day count to that venue's VenueData.
 */
using UnityEngine;
using Lanretor.AssetLoader;

[CreateAssetMenu (fileName = "VenueList", menuName = "ScriptableObjects/VenueList")]
public class VenueList : JSONScriptableObject {

    [SerializeField]
    private VenueData[] venueList;

    public VenueData GetVenueForIndex(int index) {
        return venueList[index];
    }

    public VenueData[] GetVenueList() {
        return venueList;
    }

    public VenueData GetCurrentVenue() {
        // The current venue index from PlayerData must fall inside the array, or this throws.
        return venueList[PlayerData.Instance.GetCurrentVenue()];
    }

    public string GetRandomCustomerForVenue(int index, bool special) {
        // special chooses the venue's special customer pool instead of the regular one.
        if(special) {
            return venueList[index].GetRandomSpecialCustomer();
        }
        return venueList[index].GetRandomCustomer();
    }

    public int GetOrdersPerCustomer() {
        // The per-day getters read the venue and day from PlayerData on every call, so their
        // results change as soon as either value changes.
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetOrderCount(dayIndex);
    }

    public int GetComponentsPerOrder() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetComponentCount(dayIndex);
    }

    public int GetMinComponents() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetMinComponentsForDay(dayIndex);
    }

    public int GetMaxComponents() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetMaxComponentsForDay(dayIndex);
    }

    public float GetArrivalRate() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue(); 
        return venueList[venueIndex].GetArrivalRateForDay(dayIndex);
    } 

    public float GetAverageArrivalRate() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue(); 
        return venueList[venueIndex].GetAverageArrivalRate(dayIndex);
    }

    public int GetMaxCupLayers() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue(); 
        return venueList[venueIndex].GetMaxCupLayers(dayIndex);
    }

    public int GetCustomersPerArrival() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetCustomersPerArrival(dayIndex);
    }
      
    public BossOrder GetBossOrder() {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        int dayIndex = PlayerData.Instance.GetDaysForCurrentVenue();
        return venueList[venueIndex].GetBossOrderForDay(dayIndex);
    }
}
