/*
 * Keeps a single background music player and starts the default track on the map or main menu once
 * loading finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMPlayer : Bribedex.Singleton<BGMPlayer>
{
    public AudioClip defaultBGM;
    public AudioSource bgmSource;

    private void Awake()
    {
        if (Bribedex.Singleton<BGMPlayer>.Instance != null)
        {
            // Any second instance destroys itself, so only the registered singleton survives.
            if (Bribedex.Singleton<BGMPlayer>.Instance == this)
                Initialize();
            else
                Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        bgmSource.volume = AudioManager.musicVolume;
    }

    private void Initialize()
    {

    }

    private void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<LoadingFinishStart>(DidLoadFinish);
    }

    private void OnDisable()
    {
        if (Bribedex.Singleton<EventManager>.Instance != null)
        {
            // The null check covers the EventManager instance being gone when this component is
            // disabled.
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<LoadingFinishStart>(DidLoadFinish);
        }
    }

    private void DidLoadFinish(LoadingFinishStart finishStart)
    {
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == "MapScene" || sceneName == "MainMenu")
        {
            // Skipping when music is already playing keeps the track running across the map and
            // the menu instead of restarting it.
            if(!bgmSource.isPlaying)
            {
                bgmSource.clip = defaultBGM;
                bgmSource.Play();
            }
        }
    }
}
