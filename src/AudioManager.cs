/*
 * Plays interface sound effects and holds music and effect volumes in static fields that every
 * caller shares. The static helpers apply sfxVolume to any AudioSource. The instance methods push
 * music volume and mute state to the BGMPlayer's source when one exists.
 */
using UnityEngine;
using Bribedex;

public class AudioManager : Singleton<AudioManager> 
{
    public const string buttonPressKey = "button_press";

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip buttonPress;

    private float lastBGMVolume;

    public static float musicVolume = 1f;
    public static float sfxVolume = 1f;

	private void Awake()
    {
        // A second copy destroys its own GameObject; only the registered instance runs Initialize.
        if (Instance != null)
        {
            if (Instance == this)
            {
                Initialize();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
	}

    private void Initialize()
    {
    }

    public static void PlaySFX(AudioSource source)
    {
        source.volume = sfxVolume;
        // PlayOneShot lets repeated presses overlap instead of cutting off a clip that is still
        // playing.
        source.PlayOneShot(source.clip, sfxVolume);
    }

    public static void PlayAudioSource(AudioSource source)
    {
        source.volume = sfxVolume;
        source.Play();
    }

    public static void StopAudioSource(AudioSource source)
    {
        source.Stop();
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        // The value is kept in musicVolume even when no BGMPlayer exists yet.
        if (Singleton<BGMPlayer>.Instance != null)
        {
            Singleton<BGMPlayer>.Instance.bgmSource.volume = volume;
        }
    }

    public void SetSFXVolume(float volume)
    {
        sfxVolume = volume;
    }

    public void Mute()
    {
        if (Singleton<BGMPlayer>.Instance != null)
        {
            Singleton<BGMPlayer>.Instance.bgmSource.mute = true;
        }
    }

    public void UnMute()
    {
        if (Singleton<BGMPlayer>.Instance != null)
        {
            Singleton<BGMPlayer>.Instance.bgmSource.mute = false;
        }
    }

    public void PlaySound(string key)
    {
        // Any key other than buttonPressKey plays nothing.
        if (key == buttonPressKey)
        {
            audioSource.clip = buttonPress;
            PlaySFX(audioSource);
        }
    }

    public void PlayButtonPress()
    {
        PlaySound(buttonPressKey);
    }
}
