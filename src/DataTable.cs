/*
 * A loosely typed key-value store backed by a Hashtable, holding boxed floats, ints and strings.
 * Getters return a default for a missing key without adding it. The caller must read a key with
 * the same type it was written with, since unboxing a different type throws InvalidCastException.
 */
using System.Collections;

public class DataTable {
    Hashtable table;

    public DataTable() {
        table = new Hashtable();
    }

    /// <summary>
    /// A key stored through SetIntForKey fails here, because a boxed int can't be unboxed as float.
    /// </summary>
    public float FloatForKey(string key) {
        if (table.ContainsKey(key)) {
            return (float)table[key];
        }
        return 0.0f;
    }

    public void SetFloatForKey(string key, float value) {
        table[key] = value;
    }

    /// <summary>
    /// A missing key counts as zero. Example: with 2.5 stored, adding 1 stores 3.5.
    /// </summary>
    public void AddFloatForKey(string key, float value) {
        if (table.ContainsKey(key)) {
            value = value + FloatForKey(key);
        }
        SetFloatForKey(key, value);
    }

    /// <summary>
    /// Adds the negated amount, so a missing key ends up holding -value.
    /// </summary>
    public void SubtractFloatForKey(string key, float value) {
        AddFloatForKey(key, value * -1);
    }

    public int IntForKey(string key) {
        if (table.ContainsKey(key)) {
            return (int)table[key];
        }
        return 0;
    }

    public void SetIntForKey(string key, int value) {
        table[key] = value;
    }

    public void AddIntForKey(string key, int value) {
        if (table.ContainsKey(key)) {
            value = value + IntForKey(key);
        }
        SetIntForKey(key, value);
    }

    public void SubtractIntForKey(string key, int value) {
        AddIntForKey(key, value * -1);
    }

    /// <summary>
    /// Missing keys give null rather than an empty string.
    /// </summary>
    public string StringForKey(string key) {
        if (table.ContainsKey(key)) {
            return (string)table[key];
        }
        return null;
    }

    public void SetStringForKey(string key, string value) {
        table[key] = value;
    }

    // CLEAR
    public void Clean() {
        // Removes every key of every type.
        table.Clear();
    }
}
