/*
 * Fades the sibling ColorParticle from one colour to another over a set duration, one step per
 * frame in a coroutine. The particle is fetched in Start, so LerpColor must not run before Start.
 */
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

    IEnumerator LerpRoutine(Color startColor, Color endColor, float duration)
    {
        // elapsedTime counts up from 0. The final SetColor guarantees the exact target after the
        // loop overshoots.
        float elapsedTime = 0;
        particle.SetColor(startColor);
        while (elapsedTime < duration) {
            elapsedTime += Time.deltaTime;
            // Color.Lerp clamps t to 1, so the overshoot on the last frame does no harm. Example:
            // with duration 2 s and 0.5 s elapsed, t is 0.25.
            particle.SetColor(Color.Lerp(startColor, endColor, elapsedTime / duration));
            yield return null;
        }
        particle.SetColor(endColor);
    }
}
