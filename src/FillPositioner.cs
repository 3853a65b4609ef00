/*
 * Marker whose local position FillFiller saves as the fill position for index.
 */
using UnityEngine;

public class FillPositioner : MonoBehaviour
{
    public int index;
    public string key;
}
