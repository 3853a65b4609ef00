using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bribedex;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using Lanretor.UI;

/// <summary>
/// One venue on the map. It builds itself from its MapAssetList entry (sprite, position, collider,
/// label position, decoration sprites) and drives its MapVenueLabel: the venue name, the progress
/// of the venue goals, the boosts left and the lock. Tapping it (or its label) opens the venue
/// frame. It follows the map's venue events: a boost (VenueBoostedEvent), the coins earned since
/// the last visit (EarnCoinsFromVenueEvent) and a venue purchase (VenuePurchaseEvent).
/// </summary>
public class MapVenue : MonoBehaviour {

    /// <summary>
    /// A venue was boosted (raised when the boost frame closes after a successful boost).
    /// </summary>
    public class VenueBoostedEvent : GameEvent {}

    /// <summary>
    /// The map is shown after a day was played: the coins earned since the previous day fly in.
    /// </summary>
    public class EarnCoinsFromVenueEvent : GameEvent {}

    /// <summary>
    /// A venue was bought.
    /// </summary>
    public class VenuePurchaseEvent : GameEvent {}

    public int venueIndex;

    [SerializeField]
    private MapAssetList mapAssets;
    [SerializeField]
    private VenueList venueList;

    [SerializeField]
    private SpriteRenderer venueSprite;
    [SerializeField]
    private BoxCollider2D venueCollider;
    [SerializeField]
    private MapVenueLabel label;

    [SerializeField]
    private ParticleSystem sparks;
    [SerializeField]
    private ParticleSystem boostParticles;

    /// <summary>
    /// Seconds between a purchase and the removal of the lock.
    /// </summary>
    [SerializeField]
    private float lockRemoveDelay = 0.5f;

    /// <summary>
    /// Goal progress last shown for each venue in this session, so the label animates only what
    /// changed since.
    /// </summary>
    private static Dictionary<int, float> shownProgress = new Dictionary<int, float>();

    private static readonly Color lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    private MapVenueData mapData;
    private int shownBoosts;
    private bool unlocked;
    private bool lockRemoved;

    void Awake() {
        if (label != null) {
            label.mapVenue = this;
        }
    }

    void OnEnable() {
        Singleton<EventManager>.Instance.AddListener<VenueBoostedEvent>(OnVenueBoosted);
        Singleton<EventManager>.Instance.AddListener<EarnCoinsFromVenueEvent>(OnEarnCoins);
        Singleton<EventManager>.Instance.AddListener<VenuePurchaseEvent>(OnVenuePurchase);
    }

    void OnDisable() {
        if (Singleton<EventManager>.Instance != null) {
            Singleton<EventManager>.Instance.RemoveListener<VenueBoostedEvent>(OnVenueBoosted);
            Singleton<EventManager>.Instance.RemoveListener<EarnCoinsFromVenueEvent>(OnEarnCoins);
            Singleton<EventManager>.Instance.RemoveListener<VenuePurchaseEvent>(OnVenuePurchase);
        }
    }

    void Start() {
        BuildFromMapData();
        RefreshLabel();

        unlocked = IsUnlocked();
        lockRemoved = false;
        if (unlocked) {
            // A venue bought elsewhere (e.g. in the shop) loses its lock on the next map visit.
            if (WasLockRemoved()) {
                LockRemoved();
            }
            else {
                StartCoroutine(RemoveLockLater());
            }
        }
        else {
            ShowLocked();
        }
    }

    #region Building

    private void BuildFromMapData() {
        if (mapAssets == null) {
            return;
        }
        mapData = mapAssets.DataForKey(venueIndex);

        transform.localPosition = mapData.position;

        if (venueCollider != null) {
            venueCollider.size = mapData.colliderSize;
            venueCollider.offset = mapData.colliderOffset;
        }

        if (label != null) {
            label.transform.position = transform.position + mapData.labelPos;
        }

        AssetLocation spriteDetail = mapData.spriteDetail;
        if (venueSprite != null && spriteDetail != null && spriteDetail.assetBundleName != null && spriteDetail.assetBundleName.Length > 0) {
            AssetLoader.Instance.LoadAssetBundle(spriteDetail.assetBundleName, DidLoadVenueBundle);
        }

        if (mapData.instances != null) {
            foreach (MapSpriteInstance instance in mapData.instances) {
                PlaceInstance(instance);
            }
        }
    }

    private void DidLoadVenueBundle(string bundleName) {
        if (venueSprite != null) {
            venueSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(mapData.spriteDetail.assetName, typeof(Sprite));
        }
    }

    /// <summary>
    /// A decoration sprite of the venue; its art is the MapAssetList sprite for its key, and a
    /// landscape screen uses its offPosition.
    /// </summary>
    private void PlaceInstance(MapSpriteInstance instance) {
        AssetLocation location = mapAssets.AssetLocationForKey(instance.key);
        if (location == null) {
            return;
        }

        GameObject go = new GameObject(instance.key, typeof(SpriteRenderer));
        go.transform.SetParent(transform);
        go.transform.localPosition = Screen.width > Screen.height ? instance.offPosition : instance.position;

        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (venueSprite != null) {
            sr.sortingOrder = venueSprite.sortingOrder + 1;
        }
        AssetLoader.Instance.LoadAssetBundle(location.assetBundleName, delegate(string bundleName) {
            if (sr != null) {
                sr.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(location.assetName, typeof(Sprite));
            }
        });
    }

    #endregion

    #region Label

    private void RefreshLabel() {
        if (label == null || venueList == null) {
            return;
        }
        VenueData venue = venueList.GetVenueForIndex(venueIndex);
        label.SetText(venue.name);

        float progress = 0f;
        if (venue.venueGoals != null && venue.venueGoals.Length > 0) {
            progress = StatsTracker.GetVenueGoalsProgress(venue.venueGoals);
        }
        float previous = shownProgress.ContainsKey(venueIndex) ? shownProgress[venueIndex] : progress;
        shownProgress[venueIndex] = progress;
        label.SetProgressValues(previous, progress);
        if (label.gameObject.activeInHierarchy) {
            label.OnLabelShow();
        }
        else {
            label.SetProgress(progress);
        }

        shownBoosts = BoostsLeft();
        label.SetBoostQuantity(shownBoosts);
        ShowBoostedLabel(shownBoosts > 0);
    }

    private void ShowBoostedLabel(bool boosted) {
        if (label.mapLabel != null) {
            label.mapLabel.gameObject.SetActive(!boosted);
        }
        if (label.mapLabelBoosted != null) {
            label.mapLabelBoosted.gameObject.SetActive(boosted);
        }
    }

    private int BoostsLeft() {
        return Mathf.Max(0, PlayerData.Instance.LevelForKey("VENUE" + venueIndex + "_BOOSTS_LEFT"));
    }

    #endregion

    #region Lock

    /// <summary>
    /// Venues unlock in order: venue i is open once VENUES_UNLOCKED is above i (as in VenuePanel),
    /// or when its map unlock key is set.
    /// </summary>
    private bool IsUnlocked() {
        if (venueIndex < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED")) {
            return true;
        }
        return mapData != null && mapData.unlockKey != null && mapData.unlockKey.Length > 0
            && PlayerData.Instance.LevelForKey(mapData.unlockKey) > 0;
    }

    /// <summary>
    /// The venueLockKey records that the lock has been taken off; without one the lock counts as
    /// removed once the venue is open.
    /// </summary>
    private bool WasLockRemoved() {
        if (mapData == null || mapData.venueLockKey == null || mapData.venueLockKey.Length == 0) {
            return true;
        }
        return PlayerData.Instance.LevelForKey(mapData.venueLockKey) > 0;
    }

    /// <summary>
    /// A locked venue is greyed; its lock is the active one when it can be bought (30 days played
    /// in the previous venue) and the inactive one otherwise.
    /// </summary>
    private void ShowLocked() {
        if (venueSprite != null) {
            venueSprite.color = lockedColor;
        }
        if (label != null) {
            bool canBuy = PlayerData.Instance.LevelForKey("VENUE" + (venueIndex - 1) + "_DAYS") >= Balance.daysToUnlockNextVenue;
            label.SetLockImage(canBuy);
        }
    }

    private IEnumerator RemoveLockLater() {
        yield return new WaitForSeconds(lockRemoveDelay);
        LockRemoved();
    }

    /// <summary>
    /// Takes the lock off: the lock images hide, the venue shows in full colour, and the lock key
    /// records it. Called once the lock animation is over (also from MapVenueLabel.OnLockRemove).
    /// </summary>
    public void LockRemoved() {
        if (lockRemoved) {
            return;
        }
        lockRemoved = true;

        if (label != null) {
            if (label.lockImageActive != null) {
                label.lockImageActive.gameObject.SetActive(false);
            }
            if (label.lockImageInactive != null) {
                label.lockImageInactive.gameObject.SetActive(false);
            }
        }
        if (venueSprite != null) {
            venueSprite.color = Color.white;
        }
        if (mapData != null && mapData.venueLockKey != null && mapData.venueLockKey.Length > 0) {
            PlayerData.Instance.SetKeyValue(mapData.venueLockKey, 1);
        }
    }

    #endregion

    #region Effects

    /// <summary>
    /// The goals of the venue are all met.
    /// </summary>
    public void AnimateSparks() {
        if (sparks != null) {
            sparks.Play();
        }
    }

    /// <summary>
    /// The venue has just been boosted.
    /// </summary>
    public void VenueBoosted() {
        if (boostParticles != null) {
            boostParticles.Play();
        }
        if (label != null) {
            ShowBoostedLabel(BoostsLeft() > 0);
        }
    }

    #endregion

    #region Input

    void OnMouseUpAsButton() {
        DidPressVenue();
    }

    /// <summary>
    /// Opens this venue's frame over the map, as the boost button does: the top bar hides, the
    /// venue frame shows and the background blurs. Only while the map frame is on top.
    /// </summary>
    public void DidPressVenue() {
        PPFrameManager manager = PPFrameManager.Instance;
        if (manager == null || manager.IsLoading) {
            return;
        }
        Frame current = manager.CurrentFrame;
        if (current == null || current.Identifier != "MAPFRAME") {
            return;
        }

        Frame topBar = manager.FrameFromTop(1);
        if (topBar != null) {
            topBar.Hide(true);
        }
        manager.ShowVenue(venueIndex);

        GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
        if (blur != null && blur.GetComponent<BlurShaderPanel>() != null) {
            blur.GetComponent<BlurShaderPanel>().ShowBlur(true);
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// The event does not say which venue: the one whose boost count went up plays the boost.
    /// </summary>
    private void OnVenueBoosted(VenueBoostedEvent boostedEvent) {
        int boosts = BoostsLeft();
        if (label != null) {
            label.SetBoostQuantity(boosts);
            if (boosts > shownBoosts) {
                shownBoosts = boosts;
                label.ShowBoostedAnimation();
            }
        }
        shownBoosts = boosts;
    }

    /// <summary>
    /// The venue played last sends the coins earned since the previous day to the coin bar, from
    /// the previous balance up. The flag that asked for it is cleared.
    /// </summary>
    private void OnEarnCoins(EarnCoinsFromVenueEvent earnEvent) {
        if (venueIndex != PlayerData.Instance.LevelForKey("VENUE_ACTIVE")) {
            return;
        }
        PlayerData.Instance.SetKeyValue("ANIMATE_PREVIOUS_DAY_COINS", 0);

        float previousCoins = PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS");
        float earned = PlayerData.Instance.CurrentCoins - previousCoins;

        GameObject coinLayer = GameObject.FindWithTag("CoinLayer");
        PPCurrencySpawner spawner = coinLayer != null ? coinLayer.GetComponent<PPCurrencySpawner>() : null;
        if (earned > 0f && spawner != null) {
            CurrencyValueCount coinCount = PPCurrencySpawner.CoinCountForValue((int)earned);
            spawner.SpawnItem(transform.position, previousCoins, coinCount, CurrencyType.Coin);
        }
        else {
            Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());
        }
    }

    /// <summary>
    /// The venue that has just been bought loses its lock, and its label is brought up to date.
    /// </summary>
    private void OnVenuePurchase(VenuePurchaseEvent purchaseEvent) {
        bool nowUnlocked = IsUnlocked();
        if (nowUnlocked && !unlocked) {
            unlocked = true;
            RefreshLabel();
            if (gameObject.activeInHierarchy) {
                StartCoroutine(RemoveLockLater());
            }
            else {
                LockRemoved();
            }
        }
    }

    #endregion
}
