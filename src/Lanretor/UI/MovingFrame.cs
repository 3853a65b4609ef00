using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// A HUD frame (top bar, map controls) that slides in from an offset and back out. It stays
	/// visible under frames pushed over it unless it hides itself, so shouldHide starts off. The
	/// slide runs on unscaled time.
	/// </summary>
	public class MovingFrame : Frame
	{
		[SerializeField]
		protected Vector3 hiddenOffset = new Vector3(0f, 200f, 0f);

		[SerializeField]
		protected float animationDuration = 0.3f;

		private bool hasShownPosition;
		private Vector3 shownPosition;

		public MovingFrame()
		{
			shouldHide = false;
		}

		protected override void ApplyShownState()
		{
			base.ApplyShownState();
			transform.localPosition = ShownPosition();
		}

		protected override void ApplyHiddenState()
		{
			base.ApplyHiddenState();
			transform.localPosition = ShownPosition();
		}

		protected override IEnumerator ShowRoutine()
		{
			yield return Slide(ShownPosition() + hiddenOffset, ShownPosition());
		}

		protected override IEnumerator HideRoutine()
		{
			yield return Slide(ShownPosition(), ShownPosition() + hiddenOffset);
		}

		private IEnumerator Slide(Vector3 from, Vector3 to)
		{
			float elapsed = 0f;
			while (elapsed < animationDuration)
			{
				transform.localPosition = Vector3.Lerp(from, to, elapsed / animationDuration);
				yield return null;
				elapsed += Time.unscaledDeltaTime;
			}
			transform.localPosition = to;
		}

		/// <summary>
		/// Where the frame rests when shown: its position when first shown.
		/// </summary>
		private Vector3 ShownPosition()
		{
			if (!hasShownPosition)
			{
				shownPosition = transform.localPosition;
				hasShownPosition = true;
			}
			return shownPosition;
		}
	}
}
