/*
 * Stores per-level upgrade values as one slash-separated string and parses it lazily on first use.
 * Setting UpgradeSequence marks it dirty, so the next read splits it again. For "10/20/35", Count
 * is 3 and GetIntForLevel(1) returns 20.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UpgradeString
{
    /// <summary>
    /// Unity fills this field during deserialization without going through the setter. _isDirty
    /// starting true still forces a parse on the first read.
    /// </summary>
    [SerializeField]
    protected string upgradeSequence;

    protected string[] upgradeList;

    protected bool _isDirty = true;

    public UpgradeString()
    {
        _isDirty = true;
    }

    public UpgradeString(string sequence)
    {
        _isDirty = true;
        this.upgradeSequence = sequence;
        Parse();
        _isDirty = false;
    }

    public string UpgradeSequence 
    {

        get 
        { 	
            return upgradeSequence; 
        }

        set
        {
            upgradeSequence = value;
            _isDirty = true;
        }
    }

    /// <summary>
    /// The getters split the sequence, which needs a non-null string; this reports whether one is
    /// present.
    /// </summary>
    public bool HasValue()
    {
        return (upgradeSequence != null && upgradeSequence.Length > 0);
    }

    private void Parse()
    {
        upgradeList = upgradeSequence.Split(new char[]{'/'});
    }

    private void ParseIfDirty()
    {
        if (_isDirty)
        {
            Parse();
            _isDirty = false;
        } 
    }

    public int GetIntForLevel(int level)
    {
        ParseIfDirty();
        return int.Parse(upgradeList[level]);
    }

    public float GetFloatForLevel(int level)
    {
        ParseIfDirty();
        // float.Parse uses the current culture's decimal separator. Both getters throw for a level
        // outside the list or for text that is not a number.
        return float.Parse(upgradeList[level]);
    }

    public int Count {
        get 
        {
            ParseIfDirty();
            return upgradeList.Length;
        }

    }

    public UpgradeString Copy()
    {
        // The copy parses its own list from the same string.
        UpgradeString copy = new UpgradeString(this.upgradeSequence);
        return copy;
    }
}
