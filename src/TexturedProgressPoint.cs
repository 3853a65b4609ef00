/*
 * A progress point that also slides a background RectTransform from texStart to textEnd as
 * progress goes from 0 to 1, shifted by offset.
 */
using UnityEngine;
using Lanretor.UI;

public class TexturedProgressPoint : ProgressPoint
{
    [SerializeField]
    private RectTransform background; 

    [SerializeField]
    protected Vector2 texStart;

    [SerializeField]
    protected Vector2 textEnd;

    [SerializeField]
    protected Vector2 offset;

    public override void SetProgress(float progress)
    {
        base.SetProgress(progress);

        // Vector2.Lerp clamps progress to 0–1. texStart (0,0), textEnd (100,0), progress 0.5 and
        // offset (10,0) give (60,0).
        Vector2 pos = Vector2.Lerp(texStart, textEnd, progress);
        pos += offset;

        background.anchoredPosition = pos;
    }
}
