/*
 * Maps bit-flag fill values to Fill recipes; the base fills are 1, 2, 4, 8 and 16, and
 * combinations OR them together. OnEnable builds the recipe table. SetAvailableFills must run
 * before RandomFill, GetAvailableDispensers or GetAvailableFills, because those read unlockedFills
 * and availableFillTable. RandomFill draws ingredients by weighted choice and narrows the
 * remaining candidates to unlocked combinations that contain every base fill picked so far. From
 * the second draw on, it may also flag condiment, garnish or rune add-ons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "PotionMasterList", menuName = "ScriptableObjects/PotionMasterList")]
public class PotionMasterList : ScriptableObject {

    [SerializeField]
    private Fill[] recipes;

    private Hashtable recipeTable;

    private List<Fill> availableFills;

    private Hashtable availableFillTable;

    private List<short> unlockedFills;

    [SerializeField]
    private Fill badFill;

    private void OnEnable() {
        recipeTable = new Hashtable(); 
        foreach(Fill recipe in recipes) {
            // A duplicate FillValue makes Add throw.
            recipeTable.Add(recipe.FillValue, recipe); 
        } 
    }

    public Fill FillForKey(short key) {
        // An unknown key reads as null, so the method falls back to badFill.
        Fill fill = (Fill)recipeTable[key];
        if(fill != null) {
            return fill;
        }
        return badFill;
    }

    public FillExtended RandomFill(int complexity, int[] preferenceList, bool[] addOnsTaken) {
        FillExtended fillExtended = new FillExtended();
        // Slots 0 to 4 weight the base fills 1, 2, 4, 8 and 16, and slots 5 to 7 weight condiment,
        // garnish and rune. preferenceList needs at least 5 entries and addOnsTaken at least 3.
        int[] prefFilterArray = new int[8];
        for(int i = 0; i < 5; i++) { //set all fills first
            prefFilterArray[i] = preferenceList[i];
        }
        for(int i = 0; i < 3; i++) { //set all addons to off 
            prefFilterArray[i + 5] = 0;
        }
        List<short> availFillsCopy = new List<short>();
        for(int i = 0; i < unlockedFills.Count; i++) { //create copy of unlocked fills
            availFillsCopy.Add(unlockedFills[i]);
        }
        // The weights for base fills 3 to 5 are kept only if the bare value 4, 8 or 16 is itself
        // unlocked; fills 1 and 2 are not checked.
        if(!availFillsCopy.Contains(4)) { //check if three is missing
            prefFilterArray[2] = 0;
        }
        if(!availFillsCopy.Contains(8)) { //check if four is missing
            prefFilterArray[3] = 0;
        }
        if(!availFillsCopy.Contains(16)) { //check if five is missing
            prefFilterArray[4] = 0;
        }
        short[] baseFills = { 1, 2, 4, 8, 16 };
        short combinedFill = 0;
        for(int i = 0; i < complexity; i++) { //add our ingredients one at a time
            // Add-ons keep weight 0 on the first draw. From the second draw on, only add-ons not
            // already taken get weight 20. An add-on draw still uses up one of the complexity
            // iterations.
            if(i == 1) { //open the addons on the second layer
                for(int k = 0; k < 3; k++) {
                    if(!addOnsTaken[k]) {
                        prefFilterArray[k + 5] = 20;
                    }
                }
            }
            int currentFill = Balance.WeightedRandomizer(prefFilterArray);
            if(currentFill < 5) { //select the base fills
                short pick = baseFills[currentFill];
                // Example: with unlocked {1, 3, 5} and pick 1, all three values stay.
                // AdjustPreferenceList then zeroes the weights for 8 and 16 because no remaining
                // value contains those bits; 2 survives through 3 and 4 through 5.
                availFillsCopy = RemoveIncompatibleFills(availFillsCopy, pick); //filter our available fills
                prefFilterArray = AdjustPreferenceList(prefFilterArray, availFillsCopy); //filter our preferences
                // The picked fill is zeroed after the adjustment, because its bit is still present
                // in every remaining value.
                prefFilterArray[currentFill] = 0; //take the taken fills
                combinedFill = (short)(combinedFill | pick);
                // Once a single candidate value remains, no other combination is left to extend
                // toward.
                if(availFillsCopy.Count == 1) { //check if we can't add more layers
                    break;
                }
                // The loop also ends when every weight, add-ons included, is zero.
                if(CheckPrefListIfEmpty(prefFilterArray)) {
                    break;
                }
            } else if(currentFill == 5) {
                fillExtended.condiment = true;
                prefFilterArray[currentFill] = 0;
            } else if(currentFill == 6) {
                fillExtended.garnish = true;
                prefFilterArray[currentFill] = 0;
            } else if(currentFill == 7) {
                fillExtended.rune = true;
                prefFilterArray[currentFill] = 0;
            }
        } 
        // The result is the OR of all picks, looked up among the available fills. A combination
        // not in that table gives a null fill. If no base fill was drawn, the lookup uses 0.
        fillExtended.fill = (Fill)availableFillTable[combinedFill];
        return fillExtended;
    }

    public List<short> RemoveIncompatibleFills(List<short> availableList, short preferred) {
        List<short> nextList = new List<short>();
        foreach(short fillValue in availableList) {
            // Keeps the values that contain every bit of preferred. Preferred 2 keeps 3 and 6 but
            // drops 5.
            if((fillValue & preferred) == preferred) {
                nextList.Add(fillValue);
            }
        }
        return nextList;
    }

    /// <summary>
    /// Changes the array passed in and returns that same array.
    /// </summary>
    public int[] AdjustPreferenceList(int[] preferenceList, List<short> availableList) {
        short[] baseFills = {1, 2, 4, 8, 16};
        for(int i = 0; i < baseFills.Length; i++) {
            bool shouldZero = true;
            for(int j = 0; j < availableList.Count; j++) {
                // A base fill keeps its weight if any remaining value contains its bit. Weights
                // are only ever zeroed here, never raised.
                if((baseFills[i] & availableList[j]) == baseFills[i]) {
                    shouldZero = false;
                    break;
                }
            }
            if(shouldZero) {
                preferenceList[i] = 0;
            }
        }
        return preferenceList;
    }
    
    public bool CheckPrefListIfEmpty(int[] prefList) {
        foreach(int item in prefList) {
            if(item > 0) {
                return false;
            }
        }
        return true;
    }

    public void SetAvailableFills(List<short> availableList) {
        // Stores the caller's list itself, so later changes to that list show up in the unlocked
        // fills.
        unlockedFills = availableList;
        availableFills = new List<Fill>();
        foreach(short key in availableList) {
            // Each key needs an entry in the recipe table, otherwise null is added. Duplicate keys
            // make the Add below throw.
            availableFills.Add((Fill)recipeTable[key]);
        }
        availableFillTable = new Hashtable(); 
        foreach(Fill fill in availableFills) {
            availableFillTable.Add(fill.FillValue, fill);
        } 
    }

    public int GetAvailableDispensers() {
        // Counts only the five single base-fill values among the unlocked fills, so a combination
        // does not count as a dispenser.
        int count = 0;
        if(unlockedFills.Contains(1)) {
            count += 1;
        }
        if(unlockedFills.Contains(2)) {
            count += 1;
        }
        if(unlockedFills.Contains(4)) {
            count += 1;
        }
        if(unlockedFills.Contains(8)) {
            count += 1;
        }
        if(unlockedFills.Contains(16)) {
            count += 1;
        }

        return count;
    }

    public List<short> GetAvailableFills() {
        return unlockedFills;
    }
}
