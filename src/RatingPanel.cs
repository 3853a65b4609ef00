/*
 * Shows a row of rating images as fill amounts, either set at once or filled in turn over time.
 * SetRating writes one image directly. AnimateRating starts a coroutine that fills each lower
 * image fully, then fills the target image to the given fraction, and finally notifies
 * ratingDelegate. currentValues keeps each image's settled fill and is sized in Awake, so Awake
 * must run before the other methods touch it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public interface IRateable
{
    void DidFinishAnimatedRating(RatingPanel panel, int ratingLevel, float currentLevel);
}

public class RatingPanel : MonoBehaviour
{
	public IRateable ratingDelegate;

	[SerializeField]
	private Image background;

	[SerializeField]
	protected Image[] ratings;

	/// <summary>
	/// Holds one value per entry in ratings: the fill each image settled at after a set, a finished
	/// animation or a reset, not the value mid-animation.
	/// </summary>
	protected float[] currentValues;

	protected virtual void Awake()
	{
		currentValues = new float[ratings.Length];
	}

	public virtual void SetRating(float progress, int ratingLevel)
	{
		if (ratingLevel >= 0 && ratingLevel < ratings.Length){
			currentValues[ratingLevel] = progress;
			var ratingImage = ratings[ratingLevel];
			ratingImage.fillAmount = currentValues[ratingLevel];
		}
	}

	public virtual void AnimateRating(float progress, int ratingLevel, float durationPerStar)
	{
		StartCoroutine(RatingAnimations(progress, ratingLevel, durationPerStar));
	}

	public IEnumerator RatingAnimations(float progress, int ratingLevel, float durationPerStar)
	{
		// Images below ratingLevel fill completely one after another, each taking durationPerStar,
		// and yield return on the nested coroutine waits for each to finish. With ratingLevel 2
		// and progress 0.5, images 0 and 1 fill, then image 2 fills to half.
		for (int i = 0; i < ratingLevel; i++){
			yield return StartCoroutine(AnimateItem(i, 0, 1, durationPerStar));
		}

		// A zero progress skips the partial image, and a level at or past the end of the array has
		// no partial image to animate.
		if (progress > 0 && ratingLevel >= 0 && ratingLevel < ratings.Length){
			yield return StartCoroutine(AnimateItem(ratingLevel, 0, progress, durationPerStar));
		}

		if (ratingDelegate != null)
		{
			ratingDelegate.DidFinishAnimatedRating(this, ratingLevel, progress);
		}
	}

	public IEnumerator AnimateItem(int index, float startProgress, float endProgress, float duration)
	{
		float timeLapsed = 0;
		float progress = 0;
		// The reciprocal turns elapsed time into a 0..1 fraction. With a zero duration it is
		// infinite, but the loop never runs and the image jumps straight to endProgress.
		float durationMult = 1 / duration;

		while (timeLapsed < duration)
		{
			progress = Mathf.Clamp(timeLapsed * durationMult, 0, 1);

			float currentRating = Mathf.Lerp(startProgress, endProgress, progress);
			ratings[index].fillAmount = currentRating;

			// Waits one frame before adding Time.deltaTime, so the first frame shows
			// startProgress.
			yield return null;

			timeLapsed += Time.deltaTime;
		}

		// The last frame drawn inside the loop can stop short of the end, so the exact end value
		// is written here.
		currentValues[index] = endProgress;
		ratings[index].fillAmount = endProgress;
	}

	public virtual void Reset(){
		for (int i = 0; i < ratings.Length; i++)
        {
            currentValues[i] = ratings[i].fillAmount = 0;
		}
	}

	public virtual void SetSprite(Sprite sprite, int ratingLevel)
	{
		if (ratingLevel >= 0 && ratingLevel < ratings.Length){
			var ratingImage = ratings[ratingLevel];
			ratingImage.sprite = sprite;
		}
	}
}
