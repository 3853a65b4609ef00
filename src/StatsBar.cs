/*
 * Holds the texts, height, value and running coroutine for one stats bar; it has no behavior of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using SmartLocalization.Editor;

public class StatsBar : MonoBehaviour
{

    public Text amount;
    public Text label;
    public float height;
    public int value;
    public Coroutine animationRoutine;
}
