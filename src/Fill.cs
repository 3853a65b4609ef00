/*
 * A drink fill whose identity is the bit pattern in fillValue, with two display colors. Complexity
 * counts the set bits, and equality compares only fillValue. Price, patience refill and discard
 * cost are runtime values that aren't saved.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class Fill {
    [SerializeField]
    Color primary;
    [SerializeField]
    Color secondary;
    [SerializeField]
    short fillValue;

    /// <summary>
    /// NonSerialized, so these three reset to zero on load and on Copy.
    /// </summary>
    [NonSerialized]
    public float fillPrice;
    [NonSerialized]
    public float patienceRefill;
    [NonSerialized]
    public float discardCost;

    public Fill(short fillValue, Color primary, Color secondary) {
        this.fillValue = fillValue;
        this.primary = primary;
        this.secondary = secondary;
    }

    public Color Primary {get { return primary; }}
    public Color Secondary {get { return secondary; }}

    public short FillValue { get { return fillValue; } }

    /// <summary>
    /// Keeps value and colors but not the price, refill or discard fields.
    /// </summary>
    public Fill Copy() {
        return new Fill(fillValue, primary, secondary);
    }

    /// <summary>
    /// Counts set bits. Example: fillValue 5 (binary 101) gives 2. A negative value skips the loop
    /// and gives 0.
    /// </summary>
    public int GetComplexity() {
        short count = fillValue;
        int complexity = 0;
        while (count > 0) {
            if ((count & 1) == 1) {
                complexity++;
            }
            count >>= 1;
        }
        return complexity;
    }

    /// <summary>
    /// Colors are ignored, so two fills with the same value and different colors are equal.
    /// </summary>
    public static bool operator ==(Fill a, Fill b) {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b)) {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null)) {
            return false;
        }

        return a.fillValue == b.fillValue;
    }
    
    //Define Not Equals() operator (!=).
    public static bool operator !=(Fill a, Fill b) {
        return !(a == b);
    }
}
