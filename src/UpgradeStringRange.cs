/*
 * An upgrade string whose entries are ranges: each slash-separated part is either "min-max" or one
 * number used as both bounds, so "1-3/5" gives 1 to 3 for level 0 and 5 to 5 for level 1.
 * GetRangeForLevel re-parses the whole string on every call. Count and the int and float getters
 * still use UpgradeString's own parsing, which leaves rangeList untouched.
 */
using UnityEngine;


[System.Serializable]
public class UpgradeStringRange : UpgradeString {

    private Range[] rangeList;

    private void ParseIfDirty()
    {
        if (_isDirty)
        {
            Parse();
            _isDirty = false;
        } 
    }

    private new void Parse()
    {
        upgradeList = upgradeSequence.Split(new char[]{'/'});

        rangeList = new Range[upgradeList.Length];

        for (int i = 0; i < upgradeList.Length; i++)
        {
            rangeList[i] = ParseRange(upgradeList[i]);
        }
    }

    private Range ParseRange(string rangeString)
    {
        string[] splitString = rangeString.Split(new char[]{'-'});
        
        // Two parts give min and max. Any other count uses the first part for both.
        if (splitString.Length == 2)
        {
            return new Range(int.Parse(splitString[0]), int.Parse(splitString[1]));
        }
        else
        {
            return new Range(int.Parse(splitString[0]), int.Parse(splitString[0]));
        }
    }

    public Range GetRangeForLevel(int level)
    {
        Parse();
        return rangeList[level];
    }
}

/// <summary>
/// A pair of integer bounds filled in by UpgradeStringRange.
/// </summary>
[System.Serializable]
public class Range
{
    public int min;
    public int max;
    
    public Range(int minValue, int maxValue)
    {
        min = minValue;
        max = maxValue;
    }

}
