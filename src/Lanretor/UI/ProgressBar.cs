using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// A script to fill the image of a progress bar.
	/// </summary>
	public class ProgressBar : MonoBehaviour 
	{
		//
		// Attributes

		// Exposed
		[SerializeField]
		private UnityEngine.UI.Image fillImage;

		public float minimumSize;
		private float maximumSize;

		//
		// Methods

		public virtual void SetProgress(float progress)
		{
			if (fillImage != null)
			{
				// Out-of-range values are clamped, e.g. 1.3 fills fully. With no fill image the
				// call does nothing.
				progress = Mathf.Clamp(progress, 0f, 1f);

				fillImage.fillAmount = progress;
			}
		}
	}
}
