using System.Collections;
using UnityEngine;
using Lanretor.UI;

namespace TalnoRa.UI
{
	/// <summary>
	/// A popup frame: its panel scales up and fades in to show, and scales down and fades out to
	/// hide. The animation runs on unscaled time, so it also plays while the game is paused.
	/// </summary>
	public class ScalingFrame : Frame
	{
		/// <summary>
		/// The panel that scales; the frame itself when not set.
		/// </summary>
		[SerializeField]
		protected Transform scalingPanel;

		[SerializeField]
		protected float animationDuration = 0.25f;

		[SerializeField]
		protected float hiddenScale = 0.5f;

		protected override void ApplyShownState()
		{
			base.ApplyShownState();
			Panel().localScale = Vector3.one;
		}

		protected override void ApplyHiddenState()
		{
			base.ApplyHiddenState();
			Panel().localScale = Vector3.one;
		}

		protected override IEnumerator ShowRoutine()
		{
			yield return Animate(hiddenScale, 1f, 0f, 1f);
		}

		protected override IEnumerator HideRoutine()
		{
			yield return Animate(1f, hiddenScale, 1f, 0f);
		}

		private IEnumerator Animate(float fromScale, float toScale, float fromAlpha, float toAlpha)
		{
			Transform panel = Panel();
			CanvasGroup group = Group();
			float elapsed = 0f;
			while (elapsed < animationDuration)
			{
				float progress = elapsed / animationDuration;
				float scale = Mathf.Lerp(fromScale, toScale, progress);
				panel.localScale = new Vector3(scale, scale, 1f);
				group.alpha = Mathf.Lerp(fromAlpha, toAlpha, progress);
				yield return null;
				elapsed += Time.unscaledDeltaTime;
			}
			panel.localScale = new Vector3(toScale, toScale, 1f);
			group.alpha = toAlpha;
		}

		private Transform Panel()
		{
			return scalingPanel != null ? scalingPanel : transform;
		}
	}
}
