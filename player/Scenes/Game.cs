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
        Add<WorkArea>(work, ("dropArea", Prefabs.DropArea(work, "mixingcups")), ("freePositions", Row(work.transform, "WorkSpot", 3, 0.6f, 0, 0.8f)));

        GameObject basin = At(Obj("WashBasin"), 2, -2.5f);
        WashBasin washBasin = Add<WashBasin>(basin, ("dropArea", Prefabs.DropArea(basin, "mixingcups", "servingcup")), ("bubbles", Prefabs.Particles(basin, "Bubbles")));

        GameObject dispensers = Obj("Dispensers");
        List<Transform> dispenserPositions = Row(dispensers.transform, "Dispenser", 3, -2.2f, 0, 0.8f);
        // Where each dispenser's refill badge sits, to tap it by name.
        foreach (Transform position in dispenserPositions) At(Obj(position.name.Replace("Dispenser", "Refill"), position), position.position.x, 0.9f);
        DispenserManager dispenserManager = Add<DispenserManager>(dispensers, ("dispenserPrefab", Prefabs.Dispenser()),
            ("positions", dispenserPositions.ToArray()), ("targetArea", work.GetComponent<DropArea>()));

        GameObject cups = Obj("CupArea");
        GameObject cupDrop = At(Obj("CupReturn", cups.transform), 0, -20);
        CupArea cupArea = Add<CupArea>(cups, ("dropArea", Prefabs.DropArea(cupDrop)), ("cupPrefab", Prefabs.MixingCup()),
            ("cupPositions", Row(cups.transform, "MixingCup", 4, -2.1f, -2.5f, 0.7f)), ("symbolSprites", Sprites(cups.transform, "Symbol", 4)));

        GameObject customers = Obj("CustomerArea");
        CustomerGenerator customerGenerator = Add<CustomerGenerator>(Obj("CustomerGenerator"));
        CustomerSpineRecycler recycler = Add<CustomerSpineRecycler>(Obj("CustomerSpineRecycler"), ("generator", customerGenerator));
        foreach (CustomerPreset preset in Resources.Load<CustomerPresetList>("CustomerPresetList").customerPresetList) {
            Prefabs.CustomerSkeleton(preset.prefab.assetName);
        }
        Add<CustomerArea>(customers, ("customerPrefab", Prefabs.Customer(false)), ("specialCustomerPrefab", Prefabs.Customer(true)),
            ("dropPoints", Row(customers.transform, "DropPoint", 3, -1.8f, 2.5f, 1.8f)), ("customerGenerator", customerGenerator), ("spineRecycler", recycler),
            ("leftStart", At(Obj("LeftStart", customers.transform), -5, 2.5f).transform), ("rightStart", At(Obj("RightStart", customers.transform), 5, 2.5f).transform));

        // The add-on makers, rune spawner and gem bag stand in a row at the bottom; each is made where its item is unlocked.
        GameObject addOns = Obj("AddOns"), runes = Obj("Runes"), boosters = Obj("Boosters");
        Add<UpgradeManager>(Obj("UpgradeManager"), ("dispenserManager", dispenserManager), ("cupArea", cupArea),
            ("grillManager", Grill()), ("tableManager", Add<TableManager>(Obj("Tables"), ("washBasin", washBasin))),
            ("addOnManager", Add<AddOnManager>(addOns, ("addOnPrefab", Prefabs.AddOnMaker()),
                ("condimentPositions", Row(addOns.transform, "Condiment", 1, -2.2f, -4).ToArray()), ("garnishPositions", Row(addOns.transform, "Garnish", 1, -1.3f, -4).ToArray()))),
            ("venueManager", Add<VenueManager>(Obj("Venue"))),
            ("runeManager", Add<RuneManager>(runes, ("runeSpawnerPrefab", Prefabs.RuneSpawner()), ("positions", Row(runes.transform, "Rune", 1, -0.4f, -4).ToArray()))),
            ("boosterManager", Add<BoosterManager>(boosters, ("boosterMakerPrefab", Prefabs.BoosterMaker()), ("positions", Row(boosters.transform, "Booster", 1, 0.5f, -4).ToArray()))),
            ("counter", Add<Counter>(Obj("Counter"))), ("spineRecycler", recycler));
        Add<GameFrameLoader>(Obj("GameFrameLoader"));
    }

    /// <summary>The grill with one snack maker: its button (SnackButton0) cooks a snack at SnackSpot0 on coal Coal0.</summary>
    static Grill Grill()
    {
        GameObject grill = Obj("Grill");
        GameObject maker = At(Obj("SnackMaker0", grill.transform), 0.6f, -1.3f);
        GameObject button = At(Obj("SnackButton0", grill.transform), 1.5f, -1.3f);
        button.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        DropArea area = Prefabs.DropArea(maker, "Snack");
        maker.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.6f);
        SnackMaker snackMaker = Add<SnackMaker>(maker, ("dropArea", area), ("button", Add<GenericButton>(button)), ("snackPrefab", Prefabs.Snack()),
            ("dropPoints", new List<Transform> { At(Obj("SnackSpot0", maker.transform), 0.6f, -1.3f).transform }),
            ("coals", new List<Coal> { Add<Coal>(At(Obj("Coal0", maker.transform), 0.6f, -1.5f)) }));
        return Add<Grill>(grill, ("makers", new[] { snackMaker }));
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
