/*
 * Animates one currency particle in three phases: out along angleVector, a pause of waitTime, then
 * to the target. It then reports its value through the callback and destroys itself, which is how
 * CurrencyBurst sees it finish. Each phase drives the animator's Blend parameter from its curve.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

public class CurrencyItem : MonoBehaviour
{
	[HideInInspector]
	public AnimationCurve awayMoveCurve;
	[HideInInspector]
	public AnimationCurve awayAnimCurve;
	[HideInInspector]
	public AnimationCurve awayEaseCurve;
	[HideInInspector]
	public Vector3 awayEaseVector;
	[HideInInspector]
	public float awaySpeed = 2.0f;
	[HideInInspector]
	public AnimationCurve towardMoveCurve;
	[HideInInspector]
	public AnimationCurve towardAnimCurve;
	[HideInInspector]
	public AnimationCurve towardEaseCurve;
	[HideInInspector]
	public Vector3 towardEaseVector;
	[HideInInspector]
	public float towardSpeed = 1.0f;
	[HideInInspector]
	public Vector3 angleVector;
	[HideInInspector]
	public float waitTime;

	public Animator animator;

	/// <summary>
	/// StartAnimation sets these after it starts the coroutine; they are read only once the
	/// animation has finished.
	/// </summary>
	string typeKey;
	float value;
	
	public void StartAnimation(Vector3 targetPosition, string type, float value, ICurrencyCallback callback)
	{
		StartCoroutine(ParticleAnimation(targetPosition, callback));
		this.typeKey = type;
		this.value = value;
	}

	private IEnumerator ParticleAnimation(Vector3 targetPosition, ICurrencyCallback callback)
	{
		yield return StartCoroutine(MoveAway());
		yield return new WaitForSeconds(waitTime);
		yield return StartCoroutine(MoveToward(targetPosition));

		if (callback != null)
		{
			callback.DidEarnCurrency(typeKey, value);
		}
		Destroy(gameObject);
	}

	IEnumerator MoveAway()
	{
		var start = transform.position;
		var end = transform.position + angleVector;
		var progress = 0f;
		while (progress < 1f)
		{
			// Per-frame progress is speed times frame time, capped at 1. An awaySpeed of 1.5 makes
			// the phase last about 0.67 s. Progress can overshoot 1 on the last frame.
			progress += Mathf.Clamp(Time.deltaTime * awaySpeed, 0f, 1f);
			transform.position = Vector3.Lerp(start, end, awayMoveCurve.Evaluate(progress));
			// The ease curve adds an offset along awayEaseVector on top of the curved lerp, which
			// bends the path.
			transform.position += awayEaseCurve.Evaluate(progress) * awayEaseVector;

			var animCurveValue = awayAnimCurve.Evaluate(progress);
			animator.SetFloat("Blend", animCurveValue);

			yield return null;
		}
	}

	IEnumerator MoveToward(Vector3 targetPosition)
	{
		// The phase starts from wherever the away phase and the pause left the particle.
		var start = transform.position;
		var progress = 0f;
		while (progress < 1f)
		{
			progress += Mathf.Clamp(Time.deltaTime * towardSpeed, 0f, 1f);
			transform.position = Vector3.Lerp(start, targetPosition, towardMoveCurve.Evaluate(progress));
			transform.position += towardEaseCurve.Evaluate(progress) * towardEaseVector;

			var animCurveValue = towardAnimCurve.Evaluate(progress);
			animator.SetFloat("Blend", animCurveValue);

			yield return null;
		}
	}
}
