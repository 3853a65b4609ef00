/*
 * Flies a coin effect along a randomized cubic Bézier curve, then credits its earnings and tip to
 * the GameManager, notifies its delegate and destroys itself two seconds later. SetValues must run
 * before AnimateTo so that Earn receives the stored values. The controller must be assigned before
 * the flight ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface ICoinParticleDelegate
{
    void ParticleGone();
}

public class CoinParticle : MonoBehaviour {

    public ICoinParticleDelegate controller;

    [SerializeField]
    private ParticleSystem[] clickParticles;
    [SerializeField]
    private ParticleSystem[] moveParticles;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip collectTipClip;
    [SerializeField]
    private AudioClip coinIncreaseClip;

    private float earnings;
    private float tip;

    public void SetValues(float earnings, float tip) {

        var particleAssetModifier = GetComponent<Lanretor.AssetLoader.ParticleAssetPlacer>();

        if (particleAssetModifier) {
            particleAssetModifier.ReplaceAssets(null);
        }

        this.earnings = earnings;
        this.tip = tip;
    }

    public void AnimateTo (Vector3 startPosition, Vector3 endPosition, float time) {
        StartCoroutine(Animate(startPosition, endPosition, time));
    }

    IEnumerator Animate(Vector3 startPosition, Vector3 endPosition, float time) {

        foreach (var particle in clickParticles) {
            particle.Play();
        }

        yield return new WaitForSeconds(0.01f);

        foreach (var particle in moveParticles) {
            particle.Play();
        }

        float currentTime = 0;
        float progress = 0;

        var direction = startPosition - endPosition;
        direction.Normalize();
        // Perpendicular to the travel direction in the XY plane; the z component is dropped.
        var normal = new Vector3(-direction.y, direction.x);

        // Integer Random.Range excludes its maximum, so this picks -1 or 1 and mirrors the curve.
        float randomSign = Random.Range(0, 2) == 0 ? -1 : 1;

        float distance = Vector3.Distance(startPosition, endPosition);
        // The control points sit at about one third and two thirds of the way along the line and
        // are pushed to opposite sides of it by 0.267 and 0.133 of the distance, which gives an
        // S-shaped path. At distance 10 the offsets are 2.67 and 1.33.
        var controlPoint1 = Vector3.Lerp(startPosition, endPosition, 0.3333f) + normal * randomSign * distance * 0.4f * 0.6666666f;
        var controlPoint2 = Vector3.Lerp(startPosition, endPosition, 0.6666f) + normal * -randomSign * distance * 0.4f * 0.3333333f;

        audioSource.clip = collectTipClip;
        AudioManager.PlaySFX(audioSource);
        
        while (currentTime < time) {
            transform.position = Bribedex.Math.Bezier.CubicBezier(startPosition, controlPoint1, controlPoint2, endPosition, progress);
            yield return null;
            currentTime += Time.deltaTime;
            progress = currentTime / time;
        }

        yield return null;

        Bribedex.Singleton<GameManager>.Instance.Earn(earnings, tip);

        foreach (var particle in moveParticles) {
            particle.Stop();
        }


        audioSource.clip = coinIncreaseClip;
        AudioManager.PlaySFX(audioSource);

        controller.ParticleGone();

        // The delegate is told before this wait, and the object is destroyed only after it.
        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }
}
