using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif



[ExecuteInEditMode]
public class CondimentFiller : MonoBehaviour
{
    public CupList list;
    public string key;

    public void SaveCondimentFill()
    {
        if(key!=null && key != string.Empty)
        {
            List<Vector3> condiPositions = new List<Vector3>();
            for (int i = 0; i < transform.childCount; ++i)
            {
                var child = transform.GetChild(i);
                condiPositions.Add(child.localPosition);
            }
            list.UpdateCondimentFill(new CondimentFillData(key, condiPositions));
        }
    }
}
