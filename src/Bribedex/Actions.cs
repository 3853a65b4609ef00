using System;
using System.Collections;
using UnityEngine;

namespace Bribedex
{
	/// <summary>
	/// Small reusable coroutines; the caller runs them with StartCoroutine.
	/// </summary>
	public static class Actions
	{
		/// <summary>
		/// Turns the target around the axis at speed degrees per second (frame time) until
		/// duration seconds have passed, then calls onComplete. Stopping the coroutine stops the
		/// turn where it is.
		/// </summary>
		public static IEnumerator RotateAroundAxis<T>(T target, Vector3 axis, float speed, float duration = float.MaxValue, Action onComplete = null) where T : Transform
		{
			float elapsed = 0f;
			while (elapsed < duration)
			{
				if (target == null)
				{
					yield break;
				}
				float step = Time.deltaTime;
				elapsed += step;
				target.localRotation = Quaternion.AngleAxis(speed * step, axis) * target.localRotation;
				yield return null;
			}

			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
}
