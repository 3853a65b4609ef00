/*
 * Dispenses boosters from a bag. A press spawns a Booster at the pointer and drag input is
 * forwarded to its Draggable, with DidDrop or DidFailDrop coming back through IDraggableDelegate.
 * Stock is set with SetQuantity or SetMinimumFill and drops by one per successful drop, which
 * drives the gem sprite, the sparkle and an empty sound. SetBoosterDetail must run first, because
 * the graphics come from the detail.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using Lanretor.Touch;

public class BoosterMaker : MonoBehaviour, IDraggableDelegate
{
    public GameObject boosterPrefab;

    private string boosterKey;
    private BoosterDetail detail;

    [SerializeField] private SpriteRenderer boosterImage;
    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private SpriteRenderer gemRenderer;
    [SerializeField] private ParticleSystem sparkleParticle;

    private Vector3 screenPoint;

    /// <summary>
    /// Static, so the held booster is shared by every BoosterMaker, and while one is out no bag can
    /// spawn another.
    /// </summary>
    private static GameObject booster;
    public int posIndex;

    [SerializeField] private int currentQuantity;

    private FillLevel currentLevel;
   
    public BoosterBag bag;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip emptyAudio;

    public string category;

    private Draggable boosterDraggable;

    public bool canMake = true;

    public void SetBoosterDetail(BoosterDetail detail)
    {
        this.detail = detail;
        boosterKey = detail.key;

        Sprite bagSprite = AssetLoader.Instance.ObjectForKey<Sprite>(bag.bagSprite, typeof(Sprite));
        // Each bag gets a band of 20 orders: 180 + 20 × posIndex for the bag, +1 for the gem and
        // +2 for the sparkle, e.g. posIndex 1 gives 200, 201 and 202.
        containerImage.sortingOrder = 180 + 20 * posIndex;
        containerImage.sprite = bagSprite;
        gemRenderer.sortingOrder = 180 + 20 * posIndex + 1;

        ParticleSystemRenderer sparkleRenderer = sparkleParticle.GetComponent<ParticleSystemRenderer>();
        sparkleRenderer.sortingOrder = 180 + 20 * posIndex + 2;
    }

    private void OnMouseDown()
    {
        // Spawning needs no booster held by any maker, stock left, canMake and touch permission
        // for this category.
        if (booster == null && currentQuantity > 0 && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            booster = Instantiate(boosterPrefab, pos, Quaternion.identity);
            Booster script = booster.GetComponent<Booster>();
            script.SetBoosterData(detail.BoosterData());
            script.SetSprite(AssetLoader.Instance.ObjectForKey<Sprite>(detail.thumbnail.assetName, typeof(Sprite)));
            boosterDraggable = booster.GetComponent<Draggable>();
            boosterDraggable.isDraggable = true;
            boosterDraggable.draggableDelegate = this;
            boosterDraggable.OnMouseDown();
        }
        else
            booster = null;
    }

    private void OnMouseDrag()
    {
        if (booster != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint);
            // Moves the booster to the pointer at the bag's camera depth on every drag frame
            // before forwarding the drag.
            booster.transform.position = curPosition;
            boosterDraggable.OnMouseDrag();
        }
    }

    private void OnMouseUp()
    {
        if (booster != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            boosterDraggable.OnMouseUp();
        }
    }

    public void SetMinimumFill(int minimumFill)
    {
        // Only raises stock, e.g. 3 with a minimum of 5 becomes 5, while 8 stays 8.
        if (minimumFill > currentQuantity)
        {
            currentQuantity = minimumFill;
            SetQuantity(minimumFill);
        }
    }

    public int GetQuantity()
    {
        return currentQuantity;
    }

    public void SetQuantity(int quantity)
    {
        currentQuantity = quantity;
        UpdateFillGraphic();
        // Passing false means setting stock to zero plays no empty sound.
        CheckIfEmpty(false);
    }

    private void UpdateFillGraphic()
    {
        FillLevel level;
        // Uses the Balance thresholds: above 100 is Full, above 10 Half, above 0 NearEmpty, so
        // exactly 100 shows Half.
        if (currentQuantity > Balance.boosterAmountHalf)
            level = FillLevel.Full;
        else if (currentQuantity > Balance.boosterAmountNearEmpty)
            level = FillLevel.Half;
        else if (currentQuantity > 0)
            level = FillLevel.NearEmpty;
        else
            level = FillLevel.Empty;

        if (level != currentLevel || gemRenderer.sprite == null)
        {
            currentLevel = level;
            string asset = detail.AssetForLevel(level);
            Sprite graphicSprite = AssetLoader.Instance.ObjectForKey<Sprite>(asset, typeof(Sprite));
            gemRenderer.sprite = graphicSprite;
        }

        // The sparkle is off at zero and back on once the bag is refilled.
        sparkleParticle.gameObject.SetActive(currentQuantity > 0);
    }

    private void CheckIfEmpty(bool justEmptied)
    {
        // The sound plays only on the drop that reaches zero.
        if (currentQuantity == 0 && justEmptied)
        {
            audioSource.clip = emptyAudio;
            AudioManager.PlaySFX(audioSource);
        }
    }

    public void DidDrop(Draggable draggable)
    {
        currentQuantity--;
        UpdateFillGraphic();
        CheckIfEmpty(true);
    }

    public void DidFailDrop(Draggable draggable)
    {
        boosterDraggable = null;
        // Detaches this maker from the failed draggable before destroying it, after which Unity
        // treats booster as null for the next press.
        draggable.draggableDelegate = null;
        Destroy(booster);
    }
}
