/*
 * Handles a visible stack of cup sprites that the player drags new cups from. A press spawns a
 * pooled "mixingcup", hands the press to its Draggable so the drag starts at once, and hides one
 * stacked sprite through GetCup. A failed drop plays a sound, calls ReturnCup to show a sprite
 * again, and despawns the cup. Load must run before presses, because it sets the cup data, maxCups
 * and startIndex. Counters and events are static so other code can call GetCup or ReturnCup.
 * Game-phase and tutorial events gate input through isActive and tutorialLock.
 */
using System.Collections.Generic;

using UnityEngine;

using Lanretor.Touch;
using Lanretor.AssetLoader;
using Lanretor.Recycler;

using Bribedex;

public class OldCupArea : MonoBehaviour, IDraggableDelegate, IFrameLoad
{  
  /// <summary>
  /// Set by Load from the GameManager cup count; presses stop once cupsReleased reaches it.
  /// </summary>
  static public int maxCups = 6;
  [SerializeField] private MixingCupList mixingCupList;
  static public int cupsReleased;
  /// <summary>
  /// Reset in Awake so the first Load always lays out the stack, because maxCups can never match a
  /// count of 0 unless it is 0 itself.
  /// </summary>
  static private int currentAllowed;
  
  public List<GameObject> cups;
  
  private int startIndex;

  public string category;
  public GameObject cupPrefab;
  
  [SerializeField] private AudioSource audioSource;
  [SerializeField] private AudioClip getCupAudio;

  private Vector3 screenPoint;
  private GameObject newCup;

  delegate void CupReturn();

  /// <summary>
  /// Subscribed only while an area is enabled; GetCup and ReturnCup need an enabled area, since
  /// invoking an event with no subscribers throws.
  /// </summary>
  static event CupReturn OnCupReturn;
  static event CupReturn OnCupAcquire;
  static Draggable cupDraggable = null;

  bool isActive = true;
  bool tutorialLock = false;

  MixingCupData data;
  

  void Awake()
  {
    currentAllowed = 0;

    int count = cups.Count;
    // Earlier list entries draw on top: with 6 cups the sorting orders run 346 down to 341.
    foreach(GameObject cup in cups)
    {
      SpriteRenderer sprite = cup.GetComponent<SpriteRenderer>();
      sprite.sortingOrder = 340+count;
      count--;
    }

    ObjectRecycler.AddPool(new RecyclablePool()
      {
        prefabName = "mixingcup",
        prefabObject = cupPrefab,
        preloadCount = 6
      });
  }
  
  void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
  {
    if(tutorialEvent.eventKey == "ActivateCupArea")
    {
      string isActiveValue = tutorialEvent.table.GetValueForKey("IsActive");
      bool active;
      // A value that fails to parse leaves active false, so the area stays locked.
      bool.TryParse(isActiveValue, out active);

      SetTutorialLock(!active);
    }
  }

  public List<string> AssetsToLoad()
  {
    List<string> assets = new List<string>();
    // Reads the same TABLE_LEVEL as Load, so the bundle holding the cup sprite is loaded before
    // Load needs it.
    int tableLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
    MixingCupData data = mixingCupList.DataForLevel(tableLevel);

    assets.Add(data.assetBundleName);

    return assets;
  }

  void OnEnable()
  {
    cupsReleased = 0;
    OnCupReturn += CupWasReturned;
    OnCupAcquire += CupWasAcquired;
    Bribedex.Singleton<EventManager>.Instance.AddListener<GamePhaseEvent> (GamePhaseDidChange);
    Bribedex.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
  }
  
  void OnDisable()
  {
    OnCupReturn -= CupWasReturned;
    OnCupAcquire -= CupWasAcquired;
    if (Bribedex.Singleton<EventManager>.Instance != null) 
    {
      Bribedex.Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent> (GamePhaseDidChange);
      Bribedex.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }
  }

  void GamePhaseDidChange(GamePhaseEvent eventPhase)
  {
    GamePhase phase = eventPhase.phase;
    if(phase == GamePhase.Game)
    {
      isActive = true;
    }
    else
    {
      isActive = false;
    }
  }

  public void Load()
  {
    int tableLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
    data = mixingCupList.DataForLevel(tableLevel);
  
    Sprite cupSprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.cupName,typeof(Sprite));
   
    for(int i=0;i<cups.Count;i++)
    {
      GameObject cup = cups[i];
      SpriteRenderer renderer = cup.GetComponent<SpriteRenderer>();
      renderer.sprite = cupSprite;
    }

    maxCups = Singleton<GameManager>.Instance.GetMixingCupCountForLevel(PlayerData.Instance.LevelForKey("MIXINGCUP_COUNT"));
    // The stack is rebuilt only when the allowed count changes.
    if(maxCups != currentAllowed)
    {
      // Example with 6 cups and maxCups 4: startIndex is 1, and cups 2 to 5 stay active. GetCup
      // then hides cups[1+1], the frontmost active cup, and ReturnCup after a decrement to 0 shows
      // cups[1+1] again.
      startIndex = (cups.Count-1)-maxCups;
      for(int i=0;i<cups.Count;i++)
      {
        int realIndex = cups.Count-i-1;
        cups[i].SetActive(realIndex<maxCups);
      }
      currentAllowed = maxCups;
    }
  }

  void OnMouseDown()
  {
    if(isActive == true && tutorialLock == false && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
    {
      // Past the limit, newCup is cleared, so the drag and release handlers do nothing.
      if(cupsReleased < maxCups)
      {
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The mouse is projected at the cup area's own depth, so the spawned cup appears under the
        // finger in world space.
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        newCup = ObjectRecycler.Spawn("mixingcup");
        newCup.transform.position = mousePosition;
        newCup.transform.rotation = Quaternion.identity;
        Cup cup = newCup.GetComponent<Cup>();
        cup.SetMixingCupData(data);
        cup.SetZOrder(360);
        cupDraggable = newCup.GetComponent<Draggable>();
        cupDraggable.draggableDelegate = this;
        cupDraggable.OnMouseDown();

        // Must follow the spawn: it increments cupsReleased before CupWasAcquired indexes with it.
        GetCup();
      }
      else
      {
        newCup = null;
      }
    }
  }

  void OnMouseDrag()
  {
    if(isActive == true && tutorialLock == false && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category) && newCup != null)
    {
      cupDraggable.OnMouseDrag();
    }
  }

  void OnMouseUp()
  {
    if(isActive == true && tutorialLock == false && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category) && newCup != null)
    {
      cupDraggable.OnMouseUp();
    }
  }

  public void SetTutorialLock(bool tutorialLock)
  {
    this.tutorialLock = tutorialLock;
  }
  
  public void DidDrop(Draggable draggable)
  {
    // A successful drop keeps the cup out, so only the references and delegate are released.
    newCup = null;
    cupDraggable = null;
    draggable.draggableDelegate = null;
  }
  
  public void DidFailDrop(Draggable draggable)
  {
    audioSource.clip = getCupAudio;
    AudioManager.PlaySFX(audioSource);

    newCup = null;
    cupDraggable = null;
    draggable.draggableDelegate = null;

    // The stack sprite is restored before the cup object goes back to the pool.
    ReturnCup();

    ObjectRecycler.Despawn(draggable.gameObject);
  }

  private void CupWasAcquired()
  {
    cups[startIndex+cupsReleased].SetActive(false);
  }

  private void CupWasReturned()
  {
    cups[startIndex+cupsReleased+1].SetActive(true);
  }

  public static void GetCup()
  {
    cupsReleased++;
    OnCupAcquire();
  }

  public static void ReturnCup()
  {
    cupsReleased--;
    OnCupReturn();
  }
}
