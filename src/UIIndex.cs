/*
 * Holds a float index on a GameObject for other components to read.
 */
using UnityEngine;

public class UIIndex : MonoBehaviour
{
    public float index;

}
