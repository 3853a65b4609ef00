using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// One venue's business day: GameManager with its lists and frames, the loader, UpgradeManager and the
    /// stations it loads, the customer area with its drop points and customers, the work area, the wash basin and
    /// the expense labels. Drag sources and targets have their own names and places on screen.
    /// </summary>
    static void Game()
    {
        // The screen is a portrait phone's: the camera shows x in -2.8..2.8 and y in -5..5.
        Add<GameManager>(Obj("GameManager"), ("gameFramePrefab", Prefabs.GameFrame()),
            ("pregameFramePrefab", Prefabs.PregameFrame()), ("evalFramePrefab", Prefabs.EvalFrame()));
        Set(Resources.Load<CupList>("CupList"), "cupTemplate", Prefabs.ServingCup());
        Add<ExpenseSpriter>(Obj("ExpenseSpriter", null, "ExpenseSpriter"), ("expensePrefab", Prefabs.ExpensePrefab()));

        GameObject work = At(Obj("WorkArea"), 1.4f, 0);
        work.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 0.8f);
        Add<WorkArea>(work, ("dropArea", Prefabs.DropArea(work, "Cup")), ("freePositions", Row(work.transform, "WorkSpot", 3, 0.6f, 0, 0.8f)));

        GameObject basin = At(Obj("WashBasin"), 2, -2.5f);
        WashBasin washBasin = Add<WashBasin>(basin, ("dropArea", Prefabs.DropArea(basin, "Cup", "ServingCup")), ("bubbles", Prefabs.Particles(basin, "Bubbles")));

        GameObject dispensers = Obj("Dispensers");
        DispenserManager dispenserManager = Add<DispenserManager>(dispensers, ("dispenserPrefab", Prefabs.Dispenser()),
            ("positions", Row(dispensers.transform, "Dispenser", 3, -2.2f, 0, 0.8f).ToArray()), ("targetArea", work.GetComponent<DropArea>()));

        GameObject cups = Obj("CupArea");
        GameObject cupDrop = At(Obj("CupReturn", cups.transform), 0, -20);
        CupArea cupArea = Add<CupArea>(cups, ("dropArea", Prefabs.DropArea(cupDrop)), ("cupPrefab", Prefabs.MixingCup()),
            ("cupPositions", Row(cups.transform, "MixingCup", 4, -2.1f, -2.5f, 0.7f)), ("symbolSprites", Sprites(cups.transform, "Symbol", 4)));

        GameObject customers = Obj("CustomerArea");
        GameObject generator = Obj("CustomerGenerator");
        CustomerGenerator customerGenerator = Add<CustomerGenerator>(generator);
        CustomerSpineRecycler recycler = Add<CustomerSpineRecycler>(Obj("CustomerSpineRecycler"), ("generator", customerGenerator));
        foreach (CustomerPreset preset in Resources.Load<CustomerPresetList>("CustomerPresetList").customerPresetList) {
            Prefabs.CustomerSkeleton(preset.prefab.assetName);
        }
        Add<CustomerArea>(customers, ("customerPrefab", Prefabs.Customer(false)), ("specialCustomerPrefab", Prefabs.Customer(true)),
            ("dropPoints", Row(customers.transform, "DropPoint", 3, -1.8f, 2.5f, 1.8f)), ("customerGenerator", customerGenerator), ("spineRecycler", recycler),
            ("leftStart", At(Obj("LeftStart", customers.transform), -5, 2.5f).transform), ("rightStart", At(Obj("RightStart", customers.transform), 5, 2.5f).transform));

        Add<UpgradeManager>(Obj("UpgradeManager"), ("dispenserManager", dispenserManager), ("cupArea", cupArea),
            ("grillManager", Add<Grill>(Obj("Grill"))), ("tableManager", Add<TableManager>(Obj("Tables"), ("washBasin", washBasin))),
            ("addOnManager", Add<AddOnManager>(Obj("AddOns"))), ("venueManager", Add<VenueManager>(Obj("Venue"))),
            ("runeManager", Add<RuneManager>(Obj("Runes"))), ("boosterManager", Add<BoosterManager>(Obj("Boosters"))),
            ("counter", Add<Counter>(Obj("Counter"))), ("spineRecycler", recycler));
        Add<GameFrameLoader>(Obj("GameFrameLoader"));
    }

    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Named places in a row: NAME0, NAME1, … from (x, y), step apart.</summary>
    static List<Transform> Row(Transform parent, string name, int count, float x, float y, float step = 1.5f)
    {
        List<Transform> row = new List<Transform>();
        for (int i = 0; i < count; i++) row.Add(At(Obj(name + i, parent), x + i * step, y).transform);
        return row;
    }

    static SpriteRenderer[] Sprites(Transform parent, string name, int count)
    {
        SpriteRenderer[] sprites = new SpriteRenderer[count];
        for (int i = 0; i < count; i++) sprites[i] = Obj(name + i, parent).AddComponent<SpriteRenderer>();
        return sprites;
    }
}
