using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// A frame that fades in and out through its CanvasGroup's alpha, on unscaled time.
	/// </summary>
	public class FadeInFrame : Frame
	{
		[SerializeField]
		protected float fadeDuration = 0.5f;

		protected override IEnumerator ShowRoutine()
		{
			yield return Fade(0f, 1f);
		}

		protected override IEnumerator HideRoutine()
		{
			yield return Fade(1f, 0f);
		}

		private IEnumerator Fade(float from, float to)
		{
			CanvasGroup group = Group();
			float elapsed = 0f;
			while (elapsed < fadeDuration)
			{
				group.alpha = Mathf.Lerp(from, to, elapsed / fadeDuration);
				yield return null;
				elapsed += Time.unscaledDeltaTime;
			}
			group.alpha = to;
		}
	}
}
