/*
 * Plays its audio source whenever the base burst creates a currency particle.
 */
using UnityEngine;
public class PPCurrencyBurst : CurrencyBurst
{
    public AudioSource audioSource;

    protected override CurrencyItem NewParticle(Sprite sprite, Vector3 targetPosition)
    {
        AudioManager.PlayAudioSource(audioSource);
        return base.NewParticle(sprite, targetPosition);
    }
}
