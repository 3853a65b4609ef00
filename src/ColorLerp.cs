using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ColorParticle))]
public class ColorLerp : MonoBehaviour
{
    public Color targetColor;
    public Color startColor;
    ColorParticle particle;

    void Start()
    {
        particle = GetComponent<ColorParticle>();
    }

    public void LerpColor(Color startColor, Color endColor, float duration)
    {
        StartCoroutine(LerpRoutine(startColor, endColor, duration));
    }

    /// <summary>
    /// The particle is read in Start, so calling this before Start has run throws.
    /// </summary>
    IEnumerator LerpRoutine(Color startColor, Color endColor, float duration)
    {
        // startTime counts elapsed time. The final SetColor guarantees the exact target after the
        // loop overshoots.
        float startTime = 0;
        particle.SetColor(startColor);
        while (startTime < duration) {
            startTime += Time.deltaTime;
            particle.SetColor(Color.Lerp(startColor, endColor, startTime / duration));
            yield return null;
        }
        particle.SetColor(endColor);
    }
}
