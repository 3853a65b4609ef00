/*
 * Shows a coin total in a Text and animates it toward new values. DidChangeCoins either sets the
 * text at once or restarts PriceRoutineAnimation, which eases lerpedValue toward targetValue over
 * half a second and then pins it there. Every displayed value goes through AbbreviateCoins.
 * Animated increases also play the AudioSource effect, at most once per playInterval.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ShopMoneyBar : MonoBehaviour, ICurrencyCallback
{
    //text that will display current money
    [SerializeField]
    private Text priceText;

    private Coroutine priceRoutine;

    public ParticleSystem particles;
    private AudioSource source;

    /// <summary>
    /// 0 turns abbreviation off; otherwise values from 10^maxDigits - 1 upward are shortened.
    /// </summary>
    public int maxDigits = 0;

    private float lastPlayed = 0;

    /// <summary>
    /// The value being animated toward; lerpedValue is what the text currently shows.
    /// </summary>
    public float targetValue;
    private float lerpedValue;

    float playInterval = 0.1f;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void DidChangeCoins(float coins, bool animated)
    {
        // Unity's overloaded == reports a destroyed component as null, so a callback arriving
        // after destruction returns here before touching the Text.
        if (this == null)	{ return; }

        if (animated)
        {
            targetValue = coins;
            if (lerpedValue != targetValue)
            {
                // Stops a running animation so two coroutines never write the text at once. The
                // new one starts from the value currently shown.
                if (priceRoutine != null)
                {
                    StopCoroutine(priceRoutine);
                }
                priceRoutine = null;
                priceRoutine = StartCoroutine(PriceRoutineAnimation(0.5f));
                if (targetValue > lerpedValue)
                {
                    // Limits the sound to one play per 0.1 seconds of game time, and only for
                    // increases.
                    if (Time.time > lastPlayed + playInterval)
                    {
                        lastPlayed = Time.time;
                        AudioManager.PlaySFX(source);
                    }
                }
            }
        }
        else
        {
            targetValue = coins;
            lerpedValue = targetValue;
            priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);
        }
    }

    private string AbbreviateCoins(int coins, int maxDigits)
    {
        // With maxDigits 4 the threshold is 9999: 12345 shows as 12k and 2500000 as 2m, both
        // truncated by integer division, while 5000 goes to Constants.FormattedCoins. With
        // maxDigits 2, 500 passes the threshold but is under 1000, so it shows as 500.
        if (coins >= Mathf.Pow(10, maxDigits) - 1 && maxDigits > 0)
        {
            if (coins >= 1000000)
            {
                return (coins / 1000000) + "m";
            }
            else if (coins >= 1000)
            {
                return (coins / 1000) + "k";
            }
            else
            {
                return coins + (string.Empty);
            }
        }
        else
        {
            // Formats lerpedValue rather than coins; the callers here always pass lerpedValue cast
            // to int.
            return TalnoRa.Constants.Constants.FormattedCoins(lerpedValue);
        }
    }

    /// <summary>
    /// Maps a coin difference to a particle count in steps: 999 gives 100, 50000 gives 500, and
    /// anything from 1000000 up gives 2000.
    /// </summary>
    private static float ParticlesCountForDifference(float difference)
    {
        if (difference < 1000)
        {
            return 100;
        }
        else if (difference < 50000)
        {
            return 200;
        }
        else if (difference < 100000)
        {
            return 500;
        }
        else if (difference < 1000000)
        {
            return 1000;
        }
        else
        {
            return 2000;
        }
    }

    IEnumerator PriceRoutineAnimation(float duration)
    {
        if (duration > 0)
        {
            float durationMult = 1f / duration;
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                // Lerping from the already-moved lerpedValue makes each frame close a growing
                // share of the remaining gap. The number jumps quickly at first and has nearly
                // arrived well before the end; halfway through a 0.5-second run, each frame closes
                // half the gap.
                float progress = Mathf.Clamp(elapsed * durationMult, 0, 1);

                lerpedValue = Mathf.Lerp(lerpedValue, targetValue, progress);
                priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);

                yield return null;
            }
        }

        // Pins the exact target, since the loop can stop short of it. Clearing the handle tells
        // DidChangeCoins that no animation is running.
        lerpedValue = targetValue;
        priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);

        priceRoutine = null;
    }




    public void DidEarnCurrency(string type, float amount)
    {
        // The amount is shown as the new total, animated; type is not used.
        DidChangeCoins(amount, true);
    }

    public void DidFinishEarn(string type)
    {
    }

}
