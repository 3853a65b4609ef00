using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif


[ExecuteInEditMode]
public class FillFiller : MonoBehaviour
{
    
    public CupList list;
    public Transform fillPoint;
    public Transform fillLineStart;
    public Transform fillLineEnd;
    public FillFillerItem[] fillers;

    [Range(0, 1)]
    public float percent;

    //We're assuming there's only 1 type per cup filler for now
    public CupSize cupSize;

    public void SaveFill()
    {
        CupDetail detail = list.RandomCupDetail(cupSize);

        //all children
        var fillFillers = GetComponentsInChildren<FillFillerItem>();
        detail.progressFillTables.Clear();
        foreach (var filler in fillFillers)
        {
            detail.progressFillTables.Add(new FillFillerData(filler.scales, filler.minPercent, filler.maxPercent));
        }
    }

    void OnValidate()
    {
        for (int i = 0; i < fillers.Length; i++)
        {
            fillers[i].DrawPercent(percent);
        }
    }

    public void SaveFillPointPositions()
    {
        CupDetail detail = list.RandomCupDetail(cupSize);

        detail.dropPoint = fillPoint.localPosition;
        var start = fillLineStart.transform.localPosition;
        var end = fillLineEnd.transform.localPosition;
        detail.dropHeight = Vector3.Distance(start, end);

    }

    public void SaveFillPositions()
    {
        FillPositioner[] positioners = GetComponentsInChildren<FillPositioner>();
        CupDetail detail = list.RandomCupDetail(cupSize);

        foreach (FillPositioner positioner in positioners)
        {
            FillSpriteData fillData = detail.assetsLocation.FillSpriteDataForIndex(positioner.index);
            fillData.fillPosition = positioner.transform.localPosition;
        }
    }
}
