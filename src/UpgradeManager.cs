/*
 * Scene-wide singleton that gathers the game's upgradeable subsystems. AssetsToLoad concatenates
 * the asset lists each subsystem reports, and Load tells every subsystem to load. All ten
 * serialized references must be assigned. The first instance to wake becomes Instance, and later
 * ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour, IFrameLoad
{
    public static UpgradeManager Instance { get; private set; }

    [SerializeField]
    private DispenserManager dispenserManager;

    [SerializeField]
    private CupArea cupArea;

    [SerializeField]
    private Grill grillManager;

    [SerializeField]
    private TableManager tableManager;

    [SerializeField]
    private AddOnManager addOnManager;
    
    [SerializeField]
    private VenueManager venueManager;
    
    [SerializeField]
    private RuneManager runeManager;

    [SerializeField]
    private BoosterManager boosterManager;

    [SerializeField]
    private Counter counter;

    [SerializeField]
    private CustomerSpineRecycler spineRecycler;

    void Awake()
    {
        // A second manager destroys its whole GameObject, including any other components on it.
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Initialize();

            // Instance is set only after Initialize, so code run from Initialize cannot reach the
            // manager through Instance.
            Instance = this;
        }
    }

    void Initialize()
    {

    }

    public List<string> AssetsToLoad()
    {
        // Lists are appended in a fixed order: cup area, dispensers, tables, runes, venue,
        // add-ons, grill, boosters, counter, then the spine recycler. A name reported by several
        // subsystems appears several times.
        List<string> assets = new List<string>();

        Merge(assets, cupArea.AssetsToLoad());
        Merge(assets, dispenserManager.AssetsToLoad());
        Merge(assets, tableManager.AssetsToLoad());
        Merge(assets, runeManager.AssetsToLoad());
        Merge(assets, venueManager.AssetsToLoad());
        Merge(assets, addOnManager.AssetsToLoad());
        Merge(assets, grillManager.AssetsToLoad());

        Merge(assets, boosterManager.AssetsToLoad());

        Merge(assets, counter.AssetsToLoad());

        Merge(assets, spineRecycler.AssetsToLoad());

        return assets;
    }

    private void Merge(List<string> origin, List<string> toMerge)
    {
        // A null or empty list adds nothing.
        if (toMerge != null && toMerge.Count > 0)
        {
            foreach (string asset in toMerge)
            {
                origin.Add(asset);
            }

        }
    }

    public void Load()
    {
        // Loading runs in a different order from AssetsToLoad, beginning with the dispensers, cup
        // area and grill.
        dispenserManager.Load();
        cupArea.Load();
        grillManager.Load();
        addOnManager.Load();
        venueManager.Load();
        tableManager.Load();
        runeManager.Load();
        boosterManager.Load();
        counter.Load();
        spineRecycler.Load();
    }
}
