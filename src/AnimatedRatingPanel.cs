/*
 * Eases each rating image's fill to a new value, one coroutine per rating level. Setting a level
 * again stops that level's running coroutine before starting another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Animated rating panel.
/// </summary>
public class AnimatedRatingPanel : RatingPanel {

    /// <summary>
    /// The routines.
    /// </summary>
    private Coroutine[] routines;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        routines = new Coroutine[ratings.Length];
    }

    /// <summary>
    /// Sets the rating.
    /// </summary>
    /// <param name="progress">Progress.</param>
    public override void SetRating(float progress, int ratingLevel) {
        // Levels outside the ratings array are ignored.
        if(ratingLevel >= 0 && ratingLevel < ratings.Length) {
            // The animation starts from the last stored target, not the fill on screen, so an
            // interrupted animation first jumps to that target.
            float startAmount = currentValues[ratingLevel];
            currentValues[ratingLevel] = progress;
            if(routines[ratingLevel] != null) {
                StopCoroutine(routines[ratingLevel]);
                routines[ratingLevel] = null;
            }
            routines[ratingLevel] = StartCoroutine(AnimateRoutine(ratingLevel, startAmount, progress));
        }
    }

    /// <summary>
    /// Animates the fill amount.
    /// </summary>
    /// <returns>The routine.</returns>
    /// <param name="ratingLevel">Rating level.</param>
    private IEnumerator AnimateRoutine(int ratingLevel, float startAmount, float endAmount) {
        Image image = ratings[ratingLevel];
        image.fillAmount = startAmount;
        float distance = Mathf.Abs(image.fillAmount - endAmount);
        while(distance > 0.005f) {
            // Each frame closes a share of the remaining gap: at 60 fps that is 5 × 1/60 ≈ 0.083,
            // about 8%. The loop ends once within 0.005 and then snaps to the end value.
            image.fillAmount = Mathf.Lerp(image.fillAmount, endAmount, 5f * Time.deltaTime);
            distance = Mathf.Abs(image.fillAmount - endAmount);
            yield return null;
        }
        image.fillAmount = endAmount;
        // Clearing the slot keeps SetRating from stopping a routine that has already finished.
        routines[ratingLevel] = null;
        yield break;
    }
}
