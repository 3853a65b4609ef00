/*
 * Spawner that creates a rune under the pointer and then restocks. SetRuneDetail must come first;
 * SetPriceLevel reads the price and loads the sprite bundle, and DidLoadBundle sets the sprites,
 * starts the spawner effect and builds the RuneData. A press makes a rune only if no rune is held
 * on any spawner, the spawner is enabled and ready, and its touch category is allowed; mouse
 * events are then forwarded to the rune's Draggable. A successful drop frees the slot and starts a
 * cooldown equal to the level's restock time, while a failed drop destroys the rune with no
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLoader;
using Lanretor.Touch;
using UnityEngine;

public class RuneSpawner : MonoBehaviour, IDraggableDelegate {

    public GameObject runePrefab;

    [SerializeField]
    SpriteRenderer runeImage;

    Vector3 screenPoint;
    /// <summary>
    /// Static, so at most one rune is held across all spawners at a time.
    /// </summary>
    static GameObject currentRune;
    static Draggable runeDraggable;

    public string category;

    [SerializeField]
    AudioSource audioSource;

    [SerializeField]
    AudioClip pickAudio;

    [SerializeField]
    AudioClip refreshAudio;

    /// <summary>
    /// -1 marks that no level has been set, so the first call with any real level loads.
    /// </summary>
    private int _priceLevel = -1;
    private float _price;
    private int _cooldownLevel = -1;
    private float _cooldown;
    /// <summary>
    /// Non-null while a cooldown is running.
    /// </summary>
    public Coroutine cooldownRoutine;

    private RuneDetail runeDetail;
    private RuneData runeData;

    private Sprite runeActiveSprite;
    private Sprite runeInactiveSprite;
    private Sprite draggableSprite;

    private ParticleSystem spawnerParticleSystem;

    /// <summary>
    /// False from a successful drop until Cooldown finishes; canMake is checked on every mouse
    /// event as well.
    /// </summary>
    private bool _isReady = true;
    public bool canMake = true;

    /// <summary>
    /// Reloads the bundle only when the level changes (the first call always loads it).
    /// </summary>
    public void SetPriceLevel(int level)
    {
        if (_priceLevel != level) {
            _priceLevel = level;
            _price = runeDetail.price.GetFloatForLevel(level);
            // runeData and the sprites stay unset until DidLoadBundle is called back.
            AssetLoader.Instance.LoadAssetBundle(runeDetail.runeSprites.assetBundleName, DidLoadBundle);
        }
    }

    /// <summary>
    /// The level's restock time in seconds, which Cooldown waits for.
    /// </summary>
    public void SetCooldownLevel(int level)
    {
        if (_cooldownLevel != level) {
            _cooldownLevel = level;
            // Unlike the price level, changing the cooldown level reloads no assets.
            _cooldown = runeDetail.restockTime.GetFloatForLevel(level);
        }
    }

    public void SetRuneDetail(RuneDetail detail){
        runeDetail = detail;
    }

    public void DidLoadBundle(string bundlename)
    {        
        string runeActiveSpriteString = runeDetail.runeSprites.AssetNameForKey("rune_icon_active");
        string runeInactiveSpriteString = runeDetail.runeSprites.AssetNameForKey("rune_icon_inactive");
        string draggableSpriteString = runeDetail.runeSprites.AssetNameForKey("rune_draggable");

        runeActiveSprite = AssetLoader.Instance.ObjectForKey<Sprite>(runeActiveSpriteString, typeof(Sprite));
        runeInactiveSprite = AssetLoader.Instance.ObjectForKey<Sprite>(runeInactiveSpriteString, typeof(Sprite));
        draggableSprite = AssetLoader.Instance.ObjectForKey<Sprite>(draggableSpriteString, typeof(Sprite));

        runeImage.sprite = runeActiveSprite;
        GameObject spawnerEffect = Instantiate(runeDetail.spawnerEffect);
        spawnerEffect.transform.SetParent(transform);
        spawnerEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        spawnerParticleSystem = spawnerEffect.GetComponent<ParticleSystem>();
        spawnerParticleSystem.Play();

        // The RuneData is built with the price level current at load time.
        runeData = runeDetail.RuneDataIngame(draggableSprite, _priceLevel);
    }

    void OnMouseDown(){
        if(currentRune == null && canMake && _isReady && TouchManager.AllowCategoryTouch(category)){

            // The spawner's depth from the camera is reused, so the rune appears under the pointer
            // at the spawner's depth.
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            currentRune = Instantiate(runePrefab, mousePosition, Quaternion.identity);
            Rune rune = currentRune.GetComponent<Rune>();
            rune.SetRuneData(runeData);

            runeDraggable = currentRune.GetComponent<Draggable>();
            runeDraggable.isDraggable = true;
            runeDraggable.draggableDelegate = this;

            // Unity keeps sending OnMouseDrag and OnMouseUp to the collider that was pressed,
            // which is the spawner, so the press and each later event are forwarded to the new
            // rune's Draggable.
            runeDraggable.OnMouseDown();

            audioSource.clip = pickAudio;
            AudioManager.PlaySFX(audioSource);
        }else{
            // Any refused press, for example during cooldown, resets the shared currentRune to
            // null.
            currentRune = null;
        }
    }

    void OnMouseDrag(){
        // After DidDrop or DidFailDrop, runeDraggable is null, so the rest of that press is
        // ignored.
        if(currentRune != null && canMake && TouchManager.AllowCategoryTouch(category) && runeDraggable != null){
            runeDraggable.OnMouseDrag();
        }
    }

    void OnMouseUp(){
        if(currentRune != null && canMake && TouchManager.AllowCategoryTouch(category) && runeDraggable != null){
            runeDraggable.OnMouseUp();
        }
    }

    IEnumerator Cooldown(){
        runeImage.sprite = runeInactiveSprite;
        spawnerParticleSystem.Stop();
        // Stop only halts emission; children tagged ClearParticles also lose their live particles
        // at once, while the others fade out.
        foreach (Transform child in spawnerParticleSystem.transform)
        {
            if(child.CompareTag("ClearParticles")){
                child.GetComponent<ParticleSystem>().Clear();
            }
        }
        // With a restock time of 4 for the current level, the spawner stays inactive for 4
        // seconds.
        yield return new WaitForSeconds(_cooldown);
        // Cleared when the wait ends, so a null cooldownRoutine means no cooldown is pending.
        cooldownRoutine = null;
        runeImage.sprite = runeActiveSprite;
        spawnerParticleSystem.Play();

        audioSource.clip = refreshAudio;
        AudioManager.PlaySFX(audioSource);
        
        _isReady = true;
    }

    #region IDraggableDelegate implementation

    public void DidDrop(Draggable draggable)
    {
        currentRune = null;
        runeDraggable = null;
        // Detaching the delegate keeps later callbacks from this rune away from the spawner.
        draggable.draggableDelegate = null;
        // The guard keeps at most one Cooldown running.
        if(_isReady){
            _isReady = false;
            cooldownRoutine = StartCoroutine(Cooldown());
        }
    }

    public void DidFailDrop(Draggable draggable)
    {
        currentRune = null;
        runeDraggable = null;
        draggable.draggableDelegate = null;
        // _isReady is untouched, so the spawner can make a new rune immediately.
        Destroy(draggable.gameObject);
    }

    #endregion
}
