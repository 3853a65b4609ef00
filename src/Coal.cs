/*
 * Fades a burning overlay sprite in, pulses it, then fades it out, with spark and smoke objects
 * switched on for the whole run. Start hides the overlay and both particle objects. StartCooking
 * launches CoalRoutine, which ramps alpha from 0 to 1 over coalOnTime and pulses it between
 * minAlpha and maxAlpha until duration is reached. It then fades the overlay to zero over
 * coalOffTime and disables both particle objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coal : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer normalSprite;
    [SerializeField]
    private SpriteRenderer burningSprite;
    [SerializeField]
    private ParticleSystem flyingSparks;
    [SerializeField]
    private ParticleSystem smoke;

    private float offAlpha = 0f;
    private float currentAlpha;

    private float minAlpha = 0.7f;
    private float maxAlpha = 1f;

    /// <summary>
    /// Alpha change per second while pulsing, so one swing from 1 down to 0.7 takes 0.75 s.
    /// </summary>
    private float speed = 0.4f;

    private float coalOnTime = 0.3f;
    private float coalOffTime = 0.3f;

    // Use this for initialization
    void Start()
    {
        Color c = burningSprite.color;
        c.a = offAlpha;
        burningSprite.color = c;
        flyingSparks.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
    }

    public void StartCooking(float duration)
    {
        StartCoroutine(CoalRoutine(duration));
    }

    public void EndCooking()
    {

    }

    public IEnumerator CoalRoutine(float duration)
    {
        // Amount of time taken to get coals firing
        float runningTime = 0;
        float postCookTime = 0;

        // Working copy of the colour; Color is a struct, so each change is written back to
        // burningSprite.color.
        Color c = burningSprite.color;

        flyingSparks.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);

        // At runningTime 0.15 the alpha is 1 × 0.15 / 0.3 = 0.5. This fade-in time also counts
        // toward duration.
        while (runningTime < coalOnTime)
        {
            c.a = maxAlpha * (runningTime / coalOnTime);
            burningSprite.color = c;
            runningTime += Time.deltaTime;
            yield return null;
        }

        c.a = maxAlpha;
        burningSprite.color = c;

        // Allows for consistency in relatively weird timing duration descrepency.
        while (runningTime < duration)
        {
            // Both half-swings also check duration, so the pulse stops wherever the time runs out.
            while (burningSprite.color.a > minAlpha && runningTime < duration)
            {
                c.a -= Time.deltaTime * speed;
                burningSprite.color = c;

                runningTime += Time.deltaTime;
                yield return null;
            }

            while (burningSprite.color.a < maxAlpha && runningTime < duration)
            {
                c.a += Time.deltaTime * speed;
                burningSprite.color = c;

                runningTime += Time.deltaTime;
                yield return null;
            }

        }

        while (postCookTime < coalOffTime)
        {
            // The fade-out always starts from minAlpha: at postCookTime 0.15 the alpha is 0.7 ×
            // 0.15 / 0.3 = 0.35.
            c.a = minAlpha * ((coalOffTime - postCookTime) / coalOffTime) ;
            burningSprite.color = c;
            postCookTime += Time.deltaTime;
            yield return null;
        }

        c.a = offAlpha;
        burningSprite.color = c;

        flyingSparks.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
    }
}
