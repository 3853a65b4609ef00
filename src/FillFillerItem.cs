/*
 * Previews a cup fill level. DrawPercent maps a 0–1 slider into [minPercent, maxPercent], passes
 * the result to the fill material's _Progress and places the top sprite from the keyframes in
 * scales, which Lerped interpolates. AddScaleKey records the top sprite's current transform as a
 * keyframe at the last drawn percent, and it keeps scales sorted by ratio so that Lerped's forward
 * scan holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FillFillerItem : MonoBehaviour
{
    [Range(0, 1)]
    public float drawValue;
    public float lastPercent;
    public SpriteRenderer fillRenderer;
    public SpriteRenderer topRenderer;
    public float minPercent;
    public int fillIndex;
    public FillFiller parentFiller;
    public List<ScaleFillerData> scales = new List<ScaleFillerData>();
    public float maxPercent = 1;

    public void DrawPercent(float percent)
    {
        // For example, min 0.2, max 0.8 and percent 0.25 give 0.35. lastPercent keeps this mapped
        // value so AddScaleKey keys at it.
        percent = Mathf.Lerp(minPercent, maxPercent, percent);
        lastPercent = percent;
        ScaleFillerData lerped = Lerped(percent);
        if (lerped != null)
        {
            topRenderer.transform.localPosition = lerped.position;
            topRenderer.transform.localScale = lerped.scale;
        }
        fillRenderer.sharedMaterial.SetFloat("_Progress", percent);
    }

    public ScaleFillerData Lerped(float percent)
    {
        ScaleFillerData lower = null;
        ScaleFillerData upper = null;
        for (int i = 0; i < scales.Count; i++)
        {
            ScaleFillerData current = scales[i];
            ScaleFillerData next = null;
            if (i + 1 < scales.Count)
            {
                next = scales[i + 1];
            }

            // The scan relies on ascending ratios: lower ends as the last key at or below percent,
            // and upper as the key after it. Below the first key, lower is the first key and upper
            // is null, so that key is returned unchanged.
            if (current.ratio > percent)
            {
                if (i == 0)
                {
                    lower = scales[i];
                    upper = null;
                }
                else
                {
                    break;
                }
            }
            else
            {
                lower = current;
                upper = next;
            }
        }

        // With no keys, both are null and null is returned, which DrawPercent skips.
        if (upper == null)
        {
            return lower;
        }
        if (lower == null)
        {
            return upper;
        }

        // For example, keys at 0.2 and 0.6 with percent 0.3 give t = 0.25.
        float t = (percent - lower.ratio) / (upper.ratio - lower.ratio);
        Vector3 scale = Vector3.Lerp(lower.scale, upper.scale, t);
        Vector3 position = Vector3.Lerp(lower.position, upper.position, t);
        return new ScaleFillerData(percent, position, scale);
    }

    public void AddScaleKey()
    {
        int insertAfter = -1;
        ScaleFillerData existing = null;
        foreach (ScaleFillerData data in scales)
        {
            if (lastPercent == data.ratio)
            {
                existing = data;
                break;
            }
            if (lastPercent > data.ratio)
            {
                insertAfter = scales.IndexOf(data);
            }
            else
            {
                break;
            }
        }

        if (existing != null)
        {
            existing.ratio = lastPercent;
            existing.scale = topRenderer.transform.localScale;
            existing.position = topRenderer.transform.localPosition;
        }
        else
        {
            scales.Insert(insertAfter + 1, new ScaleFillerData(lastPercent, topRenderer.transform.localPosition, topRenderer.transform.localScale));
        }
    }

    void OnValidate()
    {
        DrawPercent(drawValue);
    }
}
