/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TimeRescaler : MonoBehaviour {
}
