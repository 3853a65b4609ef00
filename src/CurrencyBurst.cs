/*
 * Sprays currency particles around its own position; each flies outward, then toward a target, and
 * the burst destroys itself once all particles are gone. LoadWithData starts a coroutine that
 * creates burstData.count particles under this transform. It spawns one every spacing × spawnScale
 * seconds and copies the curves and speeds onto each CurrencyItem. Update watches the child count.
 * When it reaches zero, Update tells the callback the earn is finished, runs completeAction and
 * destroys the burst.
 */
using System;
using System.Collections;
using UnityEngine;

public class CurrencyBurst : MonoBehaviour
{
	public GameObject particlePrefab;
	public AnimationCurve awayMoveCurve;
	public AnimationCurve awayAnimCurve;
	public AnimationCurve awayEaseCurve;
	public AnimationCurve towardMoveCurve;
	public AnimationCurve towardAnimCurve;
	public AnimationCurve towardEaseCurve;
	public float waitTime;

	public Vector2 distanceRange = new Vector2(0.3f, 0.5f);
	public float spacing = 0.1f;
	public float awaySpeed = 1.5f;
	public float towardSpeed = 1.0f;

	public Action<CurrencyBurst> completeAction;
	protected CurrencyBurstData burstData;

	public virtual void LoadWithData(Sprite sprite, Vector3 target, CurrencyBurstData burstData)
	{
		this.burstData = burstData;
		StartCoroutine(StartAnimation(sprite, target, burstData));
	}
	
	protected virtual IEnumerator StartAnimation(Sprite sprite, Vector3 target, CurrencyBurstData burstData)
	{
		var currentAngle = 0f;
		
		for (int i = 0; i < burstData.count; i ++)
		{
			var item = NewParticle(sprite, Vector3.one);
			
			// Each particle turns the angle 45° to 90° further than the last, so successive
			// particles fan around the circle.
			currentAngle += UnityEngine.Random.Range(Mathf.PI * 0.25f, Mathf.PI * 0.5f);
			var distance = UnityEngine.Random.Range(distanceRange.x, distanceRange.y);
			var angleVector = new Vector3(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle), 0f) * distance;
			
			item.angleVector = angleVector;
			item.awayMoveCurve = awayMoveCurve;
			item.awaySpeed = awaySpeed;
			item.awayAnimCurve = awayAnimCurve;
			item.awayEaseCurve = awayEaseCurve;
			// The away easing pushes toward the target from the particle's outward point, while
			// the toward easing reuses the outward offset.
			item.awayEaseVector = (target - (transform.position + angleVector)).normalized;
			item.waitTime = waitTime;
			item.towardMoveCurve = towardMoveCurve;
			item.towardSpeed = towardSpeed;
			item.towardAnimCurve = towardAnimCurve;
			item.towardEaseCurve = towardEaseCurve;
			item.towardEaseVector = angleVector;
			
			// Each particle carries a running total. With startAmount 100 and amount 5, the
			// particles report 105, 110 and 115 in order.
			item.StartAnimation(target, burstData.key, burstData.startAmount + (burstData.amount * (i+1)), burstData.callback);
			
			yield return new WaitForSeconds(spacing*burstData.spawnScale);
		}
	}
	
	protected virtual CurrencyItem NewParticle(Sprite sprite, Vector3 targetPosition)
	{
		var particle = Instantiate(particlePrefab);
		particle.transform.SetParent(transform);
		particle.transform.localPosition = Vector3.zero;
		particle.transform.localScale = Vector3.one;
		
		var image = particle.GetComponent<UnityEngine.UI.Image>();
		image.sprite = sprite;
		image.SetNativeSize();
		
		return particle.GetComponent<CurrencyItem>();
	}
	
	protected virtual void Update()
	{
		// The first particle is created synchronously in LoadWithData, before the coroutine's
		// first yield, so a burst that has just started still has a child. A count of zero ends
		// the burst on its next Update.
		if (transform.childCount == 0)
		{
			if (burstData != null && burstData.callback != null)
			{
				burstData.callback.DidFinishEarn(burstData.key);
			}
			if (completeAction != null)
			{
				completeAction(this);
			}
			Destroy(gameObject);
		}
	}
}
