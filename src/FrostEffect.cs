/*
 * Plays a frost rune effect: it starts two particle systems, fades the rune sprite in, then
 * destroys its own game object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FrostEffect : RuneEffect
{
    [SerializeField]
    ParticleSystem startEffect;
    [SerializeField]
    ParticleSystem burst;

    Coroutine routine;
    public FrostEffect() {

    }

    public override void PlayEffect()
    {
        base.PlayEffect();

        routine = StartCoroutine(ShowSprite());
        startEffect.Play();
        burst.Play();
    }

    /// <summary>
    /// Raises the sprite's alpha from 0 to 1 over one second, sets it to exactly 1, waits a frame
    /// plus two seconds, then destroys the object.
    /// </summary>
    IEnumerator ShowSprite()
    {
        float progress = 0;
        float targetTime = 1.0f;
        while (progress < targetTime) {
            progress += Time.deltaTime;
            float currentProgress = Mathf.Clamp(progress / targetTime, 0.0f, 1.0f);
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, currentProgress);
            yield return null;   
        }

        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);

        yield return null;
        yield return new WaitForSeconds(2.0f);

        Destroy(gameObject);
    }
}
