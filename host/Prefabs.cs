// The game's non-UI prefabs, registered by the Resources paths the scripts load them from, with the
// components the scripts read from them. Art-only paths are left to the Resources stand-in's blanks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Prefabs
{
    // Materials the environment view swaps on the districts; the environment prefabs start unlocked.
    public static readonly Material GroundOpen = new() { name = "Ground" }, GroundLocked = new() { name = "GroundLocked" },
        AssetsOpen = new() { name = "Assets" }, AssetsLocked = new() { name = "AssetsLocked" },
        DecalsOpen = new() { name = "Decals" }, DecalsLocked = new() { name = "DecalsLocked" };

    class CountryFile { public string Name; public List<City> Cities; }

    public static void Register()
    {
        const string ui = "Prefabs/Objects/UiObjects/";
        foreach (var country in Scenes.Countries.Select(n => JsonUtility.FromJson<CountryFile>(Scenes.Text("PermanentData/World/" + n))))
        {
            foreach (var tag in new[] { "Hovel", "Wooden", "Stone", "Castle", "Bakery", "Bark", "Smithy" })
                BlockTile($"Prefabs/Objects/{country.Name}/HouseBlock/{tag}_Material/Wall_Singleton");
            BlockTile($"Prefabs/Objects/{country.Name}/MarketBlock/Def_Material/Wall_Singleton");
            // The townspeople TrafficController spawns (Citizen1 to Citizen4), blank art that walks.
            for (int n = 1; n < 5; n++) Prefab($"Prefabs/Objects/{country.Name}/Characters/Citizen{n}", typeof(ManAI));
            foreach (var city in country.Cities) CityPrefabs(city);
        }
        BlockTile(ui + "HelperObjects/EmptyTiles/Empty");
        Prefab(ui + "HelperObjects/EmptyTiles/EmptyDecore");
        // A batched building's blocks are hidden; this cell stands in for one, taking the pointer as a block.
        Prefab(ui + "HelperObjects/EmptyBlock", typeof(BoxCollider)).tag = Settings.T_Block;
        Prefab(ui + "Access_Cube", typeof(MeshRenderer));

        var block = Prefab(ui + "Dashboards/Block_DashBoard");
        var bd = block.AddComponent<Block_DashBoard>();
        bd.PriceToBuildGO = SceneBuilder.Go("PriceToBuild", block, typeof(TextMesh));
        bd.tapeGO = SceneBuilder.Go("Tape", block, typeof(Image));

        Dashboard<HouseBuilding_Dashboard_script>(ui + "Dashboards/Building_Dashboard");
        var market = Dashboard<MarketBuilding_Dashboard_Script>(ui + "Dashboards/Hard_Dashboard");
        // The market button: a press on it opens the market (the inspector's call with its static argument).
        market.MarketPlaceBtnGO = SceneBuilder.Go("MarketPlaceButton", market.gameObject, typeof(Image), typeof(UnityEngine.EventSystems.EventTrigger));
        var open = new UnityEngine.EventSystems.EventTrigger.Entry();
        open.callback.AddBoolPersistentListener(market.OpenMarketScreen, true);
        market.MarketPlaceBtnGO.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(open);

        // An area entrance: the controller and its countdown sit on a child, which keeps counting while
        // the view under it (buy button or countdown display) is hidden.
        var entrance = SceneBuilder.Go("Entrance", Prefab(ui + "Dashboards/Area"), typeof(AreaController), typeof(AreaTimerController), typeof(TimerView), typeof(ProgressBarView));
        var view = SceneBuilder.Go("View", entrance, typeof(AreaView));
        view.SetActive(false);
        var button = SceneBuilder.Go("BuyButton", view, typeof(Image), typeof(Button));
        var timer = SceneBuilder.Go("Timer", view);
        SceneBuilder.Set(entrance.GetComponent<ProgressBarView>(), "Fill", SceneBuilder.Go("Fill", timer, typeof(Image)).GetComponent<Image>());
        SceneBuilder.Set(entrance.GetComponent<TimerView>(), "meshCounterField", SceneBuilder.Go("Counter", timer, typeof(TextMesh)).GetComponent<TextMesh>());
        var countdown = entrance.GetComponent<AreaTimerController>();
        countdown.enabled = false;
        SceneBuilder.Set(countdown, "progressBarView", entrance.GetComponent<ProgressBarView>());
        var areaView = view.GetComponent<AreaView>();
        SceneBuilder.Set(areaView, "buttonGO", button); SceneBuilder.Set(areaView, "timerGO", timer); SceneBuilder.Set(areaView, "button", button.GetComponent<Button>());
        SceneBuilder.Set(SceneBuilder.Set(entrance.GetComponent<AreaController>(), "view", areaView), "timerController", countdown);
    }

    public static GameObject Prefab(string path, params Type[] components)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, go);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    // A block's look: the collider the pointer picks, and a model child that holds the animation.
    static void BlockTile(string path)
    {
        var go = Prefab(path, typeof(BoxCollider), typeof(Block_Anim_Script));
        go.tag = Settings.T_Block;
        var model = SceneBuilder.Go("Model", go, typeof(Animation), typeof(MeshFilter), typeof(MeshRenderer));
        model.GetComponent<Animation>().AddClip(new AnimationClip { name = "Take 001", length = 0.3f }, "Take 001");
        model.GetComponent<MeshFilter>().sharedMesh = Box(0.5f, 0.5f);
        model.GetComponent<MeshRenderer>().sharedMaterial = AssetsOpen;
    }

    static T Dashboard<T>(string path) where T : BuildingDashboard
    {
        var go = Prefab(path);
        var d = go.AddComponent<T>();
        d.IdleFieldGO = SceneBuilder.Go("IdleField", go);
        d.ProgressBarImg = SceneBuilder.Go("ProgressBar", d.IdleFieldGO, typeof(Image));
        d.Revenue = SceneBuilder.Go("Revenue", d.IdleFieldGO, typeof(TextMesh));
        d.lvl = SceneBuilder.Go("Lvl", d.IdleFieldGO, typeof(TextMesh));
        var icon = SceneBuilder.Go("Currency", d.IdleFieldGO, typeof(Animation), typeof(Image));
        d.CurrencyAnim = icon.GetComponent<Animation>();
        d.CurrencyAnim.clip = new AnimationClip { name = "Pulse", length = 0.5f };
        d.CurrencyIcon = icon.GetComponent<Image>();
        d.CurrencyBacgIcon = SceneBuilder.Go("CurrencyBack", icon, typeof(Image)).GetComponent<Image>();
        SceneBuilder.Set(d, "collectParticles", SceneBuilder.Go("CollectParticles", go, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        return d;
    }

    // A city's ground (a district a child, its mesh child taking the pointer) and its scenery: a tree a
    // district, an entrance wall group and wall for each area.
    static void CityPrefabs(City city)
    {
        var ground = Prefab($"Prefabs/EnvironmentPrefabs/GroundAreas/{city.Name}Ground");
        var env = Prefab($"Prefabs/EnvironmentPrefabs/{city.Name}Environment");
        var dynamicAssets = SceneBuilder.Go("DynamicAssets", env);
        var staticAssets = SceneBuilder.Go("StaticAssets", env);
        var walls = SceneBuilder.Go("AreaEntranceColliders", env);
        SceneBuilder.Go("Common", staticAssets);
        city.InitialArea.City = city;
        District(ground, dynamicAssets, "InitialArea", city.InitialArea.Positions);
        foreach (var a in city.Areas)
        {
            a.Model.City = city;
            string name = "Area_" + a.Model.Id;
            var (lo, hi) = District(ground, dynamicAssets, name, a.Model.Positions);
            SceneBuilder.Go(name, staticAssets);
            var wall = SceneBuilder.Go(name, walls, typeof(BoxCollider));
            wall.tag = "LevelBound";
            var box = wall.GetComponent<BoxCollider>();
            box.center = new Vector3((lo.x + hi.x) / 2, 1, (lo.y + hi.y) / 2);
            box.size = new Vector3(hi.x - lo.x + 1, 1, hi.y - lo.y + 1);
        }
    }

    static (Vector2 lo, Vector2 hi) District(GameObject ground, GameObject assets, string name, List<IntVector2> cells)
    {
        Vector2 lo = new(cells.Min(c => c.x), cells.Min(c => c.y)), hi = new(cells.Max(c => c.x), cells.Max(c => c.y));
        var district = SceneBuilder.Go(name == "InitialArea" ? "Ground_InitialArea" : "Ground_" + name.Split('_')[1], ground, typeof(MeshRenderer));
        district.GetComponent<MeshRenderer>().sharedMaterial = GroundOpen;
        var box = SceneBuilder.Go("Mesh", district, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.center = new Vector3((lo.x + hi.x) / 2, 0, (lo.y + hi.y) / 2);
        box.size = new Vector3(hi.x - lo.x + 1, 0.2f, hi.y - lo.y + 1);
        var tree = SceneBuilder.Go("Tree", SceneBuilder.Go(name, assets), typeof(MeshFilter), typeof(MeshRenderer));
        tree.transform.position = new Vector3(lo.x + 1, 0.5f, lo.y + 1);
        tree.GetComponent<MeshFilter>().sharedMesh = Box(0.3f, 0.3f);
        tree.GetComponent<MeshRenderer>().sharedMaterial = AssetsOpen;
        return (lo, hi);
    }

    // The corners of a box around the local origin.
    static Mesh Box(float half, float height) => new()
    {
        vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) * 2 * half - half, (i & 2) / 2 * height - height / 2, (i & 4) / 4 * 2 * half - half)).ToArray()
    };
}
