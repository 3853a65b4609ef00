using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;
using Spine.Unity;
using static Build;

/// <summary>
/// The day's prefabs: its frames (pause, pregame, HUD, evaluation), the stations' items (dispenser, mixing and
/// serving cups), the customers with their bubbles and tips, and the customer skeletons that the bundles hold.
/// </summary>
public static partial class Prefabs
{
    public static GameObject PauseFrame()
    {
        PauseFrame frame = Frame<PauseFrame>("PauseFrame", null);
        Scenes.Label(frame.transform, "Title", "Pause.Title");
        Scenes.Label(frame.transform, "ExitButton", "Pause.Exit");
        return frame.gameObject;
    }

    public static PregameFrame PregameFrame()
    {
        return Frame<PregameFrame>("PregameFrame", "PREGAMEFRAME");
    }

    /// <summary>The day's HUD: time, coins and served customers, each panel following its own event.</summary>
    public static GameFrame GameFrame()
    {
        GameFrame frame = Frame<GameFrame>("GameFrame", null);
        Add<TimePanel>(Obj("TimePanel", frame.transform));
        Add<CoinPanel>(Obj("CoinPanel", frame.transform));
        Add<CustomerPanel>(Obj("CustomerPanel", frame.transform));
        Scenes.Label(frame.transform, "PauseButton", "Game.Pause");
        return frame;
    }

    /// <summary>The end of the day: each of the day's numbers in the Text named after its field.</summary>
    public static EvalFrame EvalFrame()
    {
        EvalFrame frame = Frame<EvalFrame>("EvalFrame", null);
        Scenes.Label(frame.transform, "Title", "Eval.Title");
        Scenes.Label(frame.transform, "NextDayButton", "Eval.NextDay");
        Scenes.Label(frame.transform, "MapButton", "Eval.Map");
        return frame;
    }

    /// <summary>A colour dispenser: a drop area for mixing cups, with its tap, fill art and refill button.</summary>
    public static GameObject Dispenser()
    {
        GameObject prefab = Prefab("Dispenser");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 1.2f);
        DropArea area = DropArea(prefab, "mixingcups");
        GameObject fill = Obj("FillPosition", prefab.transform);
        fill.AddComponent<MeshRenderer>();
        Dispenser dispenser = Add<Dispenser>(prefab, ("dropArea", area), ("dragParent", Obj("CupSlot", prefab.transform).transform),
            ("fillPosition", fill), ("bubblesParticle", Particles(prefab, "Bubbles")), ("refiller", Refiller(prefab)));
        dispenser.MaxCount = 1;
        return prefab;
    }

    /// <summary>The refill badge above a container: shown when it is empty, tapped to refill it.</summary>
    static Refiller Refiller(GameObject container)
    {
        GameObject badge = Obj("Refiller", container.transform);
        badge.transform.localPosition = new Vector3(0, 0.9f, 0);
        badge.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.4f);
        return Add<Refiller>(badge);
    }

    /// <summary>A mixing cup: dragged to dispensers, the work area, customers and the basin.</summary>
    public static GameObject MixingCup()
    {
        GameObject prefab = Prefab("MixingCup");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
        Draggable draggable = Add<Draggable>(prefab, ("category", "mixingcups"));
        GameObject line = Obj("Line", prefab.transform);
        line.AddComponent<MeshFilter>();
        line.AddComponent<MeshRenderer>();
        line.AddComponent<LineFillRenderer>();
        Cup cup = Add<Cup>(prefab, ("draggable", draggable), ("lineRenderer", line.GetComponent<MeshRenderer>()));
        Unwire(cup, "targetCup");
        return prefab;
    }

    /// <summary>The cup on a customer's table (CupList's template): it takes pours, add-ons and runes.</summary>
    public static GameObject ServingCup()
    {
        GameObject prefab = Prefab("ServingCup");
        prefab.AddComponent<BoxCollider2D>();
        Add<Draggable>(prefab, ("category", "servingcup"));
        Add<ServingCup>(prefab, ("dropArea", DropArea(prefab, "mixingcups", "AddOn", "Rune")), ("spriteFillPrefab", SpritePrefab("SpriteFill")),
            ("selectAudio", new List<AudioClip> { new AudioClip() }));
        return prefab;
    }

    /// <summary>A customer: walks in to a drop point, shows its order bubble and cups, pays with a tip.</summary>
    public static GameObject Customer(bool special)
    {
        GameObject prefab = Prefab(special ? "SpecialCustomer" : "Customer");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2.5f);
        DropArea area = DropArea(prefab, "mixingcups", "AddOn", "Rune", "Snack", "Booster");
        CustomerWalker walker = Add<CustomerWalker>(prefab, ("bounceWidth", 1f));
        GameObject cups = Obj("Cups", prefab.transform);
        Transform[] cupPositions = new Transform[3];
        for (int i = 0; i < 3; i++) {
            cupPositions[i] = Obj("CupPosition" + i, cups.transform).transform;
            cupPositions[i].localPosition = new Vector3((i - 1) * 0.6f, -1.2f, 0);
        }
        CustomerSprite sprite = prefab.AddComponent<CustomerSprite>();
        Customer customer = special ? prefab.AddComponent<SpecialCustomer>() : prefab.AddComponent<Customer>();
        sprite.customer = customer;
        foreach (var (field, value) in new (string, object)[] { ("walker", walker), ("dropArea", area), ("customerSprite", sprite),
                ("cupPositions", cupPositions), ("orderPositions", new Transform[0]), ("tipPrefab", Tip()),
                ("cupThumbPrefab", PrefabWith<DisplayCup>("CupThumb")), ("snackThumbPrefab", PrefabWith<SnackDisplay>("SnackThumb")),
                ("orderBubblePrefab", PrefabWith<OrderBubble>("OrderBubble")), ("boosterBubblePrefab", PrefabWith<BoosterBubble>("BoosterBubble")) }) {
            Set(customer, field, value);
        }
        if (special) Set(customer, "orderBubbleExtraPrefab", PrefabWith<OrderBubble>("OrderBubbleExtra"));
        Wire(customer, 2);
        Unwire(customer, "customerSpineRecycler");
        return prefab;
    }

    /// <summary>The coins a paying customer leaves; a tap sends the coin that credits them.</summary>
    static GameObject Tip()
    {
        GameObject prefab = Prefab("Tip");
        prefab.AddComponent<BoxCollider2D>();
        Add<Tip>(prefab, ("coinParticlePrefab", Add<CoinParticle>(Prefab("CoinParticle"))));
        return prefab;
    }

    /// <summary>A prefab with one component (a thumbnail, a bubble).</summary>
    static GameObject PrefabWith<T>(string name) where T : Component
    {
        GameObject prefab = Prefab(name);
        Add<T>(prefab);
        return prefab;
    }

    public static GameObject ExpensePrefab()
    {
        GameObject prefab = Prefab("Expense");
        Add<ExpenseSprite>(prefab, ("text", Scenes.Label(prefab.transform, "Text", null)), ("animator", prefab.AddComponent<Animator>()));
        return prefab;
    }

    /// <summary>The customer skeleton that a preset's bundle holds; the spine recycler pools it by preset key.</summary>
    public static void CustomerSkeleton(string presetKey)
    {
        GameObject prefab = Prefab(presetKey);
        prefab.AddComponent<MeshRenderer>();
        prefab.AddComponent<SkeletonAnimation>();
        prefab.AddComponent<CustomerSpineItem>().key = presetKey;
        provided["bundle:" + presetKey] = prefab;
    }

    /// <summary>A condiment jar or garnish sack: a press spawns the add-on that is dragged onto a cup.</summary>
    public static GameObject AddOnMaker()
    {
        GameObject prefab = Prefab("AddOnMaker");
        prefab.AddComponent<BoxCollider2D>();
        Add<AddOnMaker>(prefab, ("addOnPrefab", Dragged<AddOn>("AddOn")));
        return prefab;
    }

    /// <summary>A rune spawner: a press spawns the rune that is dragged onto a cup; then it cools down.</summary>
    public static GameObject RuneSpawner()
    {
        GameObject prefab = Prefab("RuneSpawner");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
        GameObject rune = Dragged<Rune>("Rune");
        Unwire(rune.GetComponent<Rune>(), "cupTarget");
        Add<RuneSpawner>(prefab, ("runePrefab", rune));
        return prefab;
    }

    /// <summary>A gem bag: a press spawns the booster that is dragged onto a customer's booster bubble.</summary>
    public static GameObject BoosterMaker()
    {
        GameObject prefab = Prefab("BoosterMaker");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
        Add<BoosterMaker>(prefab, ("boosterPrefab", Dragged<Booster>("Booster")), ("sparkleParticle", Particles(prefab, "Sparkle")));
        return prefab;
    }

    /// <summary>A snack that cooks on the grill, then is dragged to a customer.</summary>
    public static GameObject Snack()
    {
        GameObject prefab = Prefab("Snack");
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Add<Draggable>(prefab, ("category", "Snack"));
        Add<Snack>(prefab, ("smokeParticle", Particles(prefab, "Smoke")), ("sparkParticle", Particles(prefab, "Sparks")));
        return prefab;
    }

    /// <summary>What a maker spawns under the finger: a draggable of the item's own category (its type name).</summary>
    static GameObject Dragged<T>(string name) where T : Component
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Add<Draggable>(prefab, ("category", name));
        Add<T>(prefab);
        return prefab;
    }

    /// <summary>The particle effect that the rune data names (spawner, dragged rune and cup): particles with a RuneEffect.</summary>
    static GameObject RuneEffect(string name)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<ParticleSystemRenderer>();
        prefab.AddComponent<RuneEffect>().particleSystems = new List<ParticleSystem> { prefab.AddComponent<ParticleSystem>() };
        return prefab;
    }

    public static DropArea DropArea(GameObject go, params string[] categories)
    {
        if (go.GetComponent<BoxCollider2D>() == null) go.AddComponent<BoxCollider2D>();
        DropArea area = go.AddComponent<DropArea>();
        area.categories = new List<string>(categories);
        return area;
    }

    public static ParticleSystem Particles(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent.transform);
        go.AddComponent<ParticleSystemRenderer>();
        return go.AddComponent<ParticleSystem>();
    }

    static GameObject SpritePrefab(string name)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        return prefab;
    }

    /// <summary>Takes back a placeholder for a reference that the game sets itself at run time.</summary>
    static void Unwire(Component component, string field)
    {
        Component placeholder = Get(component, field) as Component;
        if (placeholder != null) Object.DestroyImmediate(placeholder.gameObject);
        Set(component, field, null);
    }
}
