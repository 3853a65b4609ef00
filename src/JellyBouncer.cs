/*
 * Plays a squash-and-stretch wobble on the object's local scale using coroutines. BounceFrom
 * chains AnimateTo segments that swing x and y scale in opposite directions with shrinking size
 * and speed, then settles to a uniform scale. MiniBounce plays one short stretch and return. The
 * outer routine and the current segment are tracked separately so StopBounce can halt both, and
 * remainder carries leftover frame time from one segment into the next.
 */
using UnityEngine;
using System.Collections;

public class JellyBouncer : MonoBehaviour 
{
    private Coroutine bounceRoutine;
    private Coroutine innerBounce;

    [SerializeField]
    private float maxScaleOffset = 0.2f;
    [SerializeField]
    private float startBounceScale = 50.0f;
    [SerializeField]
    private float scaleGrowth = 0.7f;
    [SerializeField]
    private float bounceGrowth = 0.7f;
    
    private float scaleOffset;
    private float bounceScale;

    /// <summary>
    /// Seconds of overshoot left when a segment finished, turned into starting progress for the
    /// next segment.
    /// </summary>
    private float remainder;

    public void StopBounce()
    {
        if (bounceRoutine != null)
        {
            // Both are stopped because the inner segment runs as its own coroutine and would keep
            // going after the outer one stops.
            StopCoroutine(bounceRoutine);
            bounceRoutine = null;
        }
        if (innerBounce != null)
        {
            StopCoroutine(innerBounce);
            innerBounce = null;
        }
    }

    public void Bounce()
    {
        StopBounce();
        bounceRoutine = StartCoroutine(BounceFrom());
    }

    IEnumerator BounceFrom()
    {
        scaleOffset = maxScaleOffset;
        bounceScale = startBounceScale;
        remainder = 0.0f;

        innerBounce = StartCoroutine(AnimateTo(1.0f - scaleOffset, 1.0f + scaleOffset, bounceScale));
        yield return innerBounce;
        innerBounce = null;
        

        bool up = true;
        // With default values the offset goes 0.2, 0.14, 0.098 and 0.0686, so four swings run
        // before it drops to about 0.048; their rates are 25, 17.5, 12.25 and 8.575 progress per
        // second.
        while (scaleOffset > 0.05f)
        {   
            if (up)
            {
                innerBounce = StartCoroutine(AnimateTo(1.0f + scaleOffset, 1.0f - scaleOffset,
                                                                bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            }
            else
            {
                innerBounce = StartCoroutine(AnimateTo(1.0f - scaleOffset, 1.0f + scaleOffset,
                                                                bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            }

            up = !up;
            scaleOffset *= scaleGrowth;
            bounceScale *= bounceGrowth;

            //wait a frame
		    yield return null;
        }

        // Wrap up to square
        innerBounce = StartCoroutine(AnimateTo(1.0f, 1.0f, bounceScale));
        yield return innerBounce;
        innerBounce = null;

        transform.localScale = Vector3.one; //ensure square

        yield return null;

        bounceRoutine = null;
    }

    IEnumerator AnimateTo(float xScale, float yScale, float progressScale)
    {
        float startX = transform.localScale.x;
        float startY = transform.localScale.y;

        // Progress advances by progressScale per second, so rate 25 takes 0.04 s. An overshoot to
        // 1.3 at rate 25 stores 0.012 s, and a next segment at rate 17.5 then starts at 0.21.
        float progress = remainder * progressScale;
        while (progress < 1.0f)
        {
            progress += progressScale * Time.deltaTime;
            if (progress > 1.0f)
            {
                remainder = (progress - 1.0f) / progressScale;
                progress = 1.0f;
            }

            transform.localScale = new Vector3(Mathf.Lerp(startX, xScale, progress),
                                   Mathf.Lerp(startY, yScale, progress),
                                   1.0f);

            yield return null;
        }

        transform.localScale = new Vector3(xScale, yScale, 1.0f);
    }

    /// <summary>
    /// Stops any bounce in progress first and returns the routine so a caller can yield on it.
    /// </summary>
    public Coroutine MiniBounce(float offset, float bounceRate)
    {
        StopBounce();
        bounceRoutine = StartCoroutine(MiniBounceRoutine(offset, bounceRate));
        return bounceRoutine;
    }

    IEnumerator MiniBounceRoutine(float offset, float bounceRate)
    {
        remainder = 0.0f;

        innerBounce = StartCoroutine(AnimateTo(1 + offset, 1 - offset, bounceRate));
        yield return innerBounce;
        innerBounce = null;

        innerBounce = StartCoroutine(AnimateTo(1, 1, bounceRate));
        yield return innerBounce;
        innerBounce = null;

        transform.localScale = Vector3.one; //ensure square

        bounceRoutine = null;
    }
}
