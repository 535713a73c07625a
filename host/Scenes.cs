// The game's scenes, made in code: the loading screen (Preloader) and the game world of Ingame; the
// Ingame UI comes from IngameUi. Data comes from the game's own files under Assets/Resources.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    public static readonly string[] Countries = { "Russia" };
    const int SettingsVersion = 1;

    public static string Text(string path) => Resources.Load<TextAsset>(path).text;

    public static void Register()
    {
        SceneManager.Register("Preloader", Preloader);
        SceneManager.Register("Ingame", Ingame);
    }

    static void Preloader()
    {
        // The settings as Settings.Load reads them (its fields from the saved settings file).
        var settings = SceneBuilder.Root("Settings", typeof(Settings)).GetComponent<Settings>();
        JsonUtility.FromJsonOverwrite(Text("PermanentData/Settings/Settigns_v_" + SettingsVersion), settings);
        // The ad SDK's starter, kept across scenes (its app keys are the vendor's, unknown here).
        SceneBuilder.Root("AppodealSDK", typeof(AppodealSDK));

        var canvas = SceneBuilder.Root("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        var screen = SceneBuilder.Go("PreloaderScreen", canvas, typeof(RectTransform), typeof(Image));
        var preloader = SceneBuilder.Root("Preloader", typeof(Preloader)).GetComponent<Preloader>();
        SceneBuilder.Set(preloader, "HintText", SceneBuilder.Go("Hint", screen, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        SceneBuilder.Set(preloader, "PreloaderScreenRoot", screen);
        SceneBuilder.Set(preloader, "localizationObjects", Localization.Entries.Where(e => e.Key.StartsWith("Preloader.Hint.")).ToList());
        SceneBuilder.Wake();
    }

    static void Ingame()
    {
        var world = SceneBuilder.Root("World", typeof(World)).GetComponent<World>();
        world.Countries = Countries.Select(n =>
        {
            var country = SceneBuilder.Go(n, world.gameObject, typeof(Country)).GetComponent<Country>();
            JsonUtility.FromJsonOverwrite(Text("PermanentData/World/" + n), country);
            return country;
        }).ToArray();
        JsonUtility.FromJsonOverwrite(Text("PermanentData/World/Specializations"), SceneBuilder.Root("Specializations", typeof(Specializations)).GetComponent<Specializations>());
        SceneBuilder.Root("Coroutiner", typeof(Coroutiner));
        SceneBuilder.Root("TrafficController", typeof(TrafficController)).GetComponent<TrafficController>().GlobalSpeed = 1;

        // The camera rig: the pivot on the ground, the camera above and behind it looking down at it.
        var rig = SceneBuilder.Root("CameraRig", typeof(CameraController));
        var camera = SceneBuilder.Go("Main Camera", rig, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 12, -12);
        camera.transform.localRotation = Quaternion.Euler(45, 0, 0);

        // The city's ground and scenery are shown under these roots; the input plane takes the drags.
        var environment = SceneBuilder.Root("Environment", typeof(EnvironmentController), typeof(EnvironmentView));
        var view = environment.GetComponent<EnvironmentView>();
        SceneBuilder.Set(environment.GetComponent<EnvironmentController>(), "view", view);
        SceneBuilder.Set(view, "groundRoot", SceneBuilder.Go("GroundRoot", environment));
        SceneBuilder.Set(view, "AssetsRoot", SceneBuilder.Go("AssetsRoot", environment));
        var input = SceneBuilder.Go("InputAggregator", environment, typeof(BoxCollider));
        input.layer = LayerMask.NameToLayer("InputAggregator");
        input.GetComponent<BoxCollider>().size = new Vector3(1000, 0, 1000);
        input.SetActive(false);
        SceneBuilder.Set(view, "inputAggregatorGO", input);
        SceneBuilder.Set(view, "unlockedGroundMaterial", Prefabs.GroundOpen); SceneBuilder.Set(view, "lockedGroundMaterial", Prefabs.GroundLocked);
        SceneBuilder.Set(view, "unlockedAssetsMaterial", Prefabs.AssetsOpen); SceneBuilder.Set(view, "lockedAssetsMaterial", Prefabs.AssetsLocked);
        SceneBuilder.Set(view, "unlockedDecalsMaterial", Prefabs.DecalsOpen); SceneBuilder.Set(view, "lockedDecalsMaterial", Prefabs.DecalsLocked);

        var clouds = SceneBuilder.Root("CloudController", typeof(CloudController)).GetComponent<CloudController>();
        clouds.CloudsGO = SceneBuilder.Go("Clouds", clouds.gameObject, typeof(MeshRenderer));
        clouds.CloudsGO.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "Clouds" };
        // Hidden until the player's preference shows them (a phone's first start has them off).
        clouds.CloudsGO.SetActive(false);
        clouds.scrollSpeed = 0.02f;

        // MoveSoundModifier wakes first: SoundController's Awake takes it.
        SceneBuilder.Root("MoveSoundModifier", typeof(MoveSoundModifier));
        var sound = SceneBuilder.Root("SoundController", typeof(SoundController)).GetComponent<SoundController>();
        AudioSource Source(string name) => SceneBuilder.Go(name, sound.gameObject, typeof(AudioSource)).GetComponent<AudioSource>();
        (sound.BlockMovedSource, sound.BlockBuildedSource, sound.TutorialGoalSource) = (Source("BlockMoved"), Source("BlockBuilded"), Source("TutorialGoal"));
        (sound.PopupOpeningSource, sound.MusicSource, sound.EnvironmentSource) = (Source("PopupOpening"), Source("Music"), Source("Environment"));
        sound.SoundFXClipArr = new[] { "Build", "Move", "Forbidden", "BuildingScreen", "MarketScreen", "TutorialStep", "Pop", "Button", "ItemBuy", "Collect", "Dialogue" }
            .Select(n => new AudioClip { name = n, length = 1 }).ToArray();
        sound.TracksArr = new[] { new AudioClip { name = "Ingame", length = 120 }, new AudioClip { name = "Environment", length = 60 } };
        (sound.MinQuietPercent, sound.MaxQuietPercent) = (20, 50);
        SceneBuilder.Set(sound, "moveSoundSpeedTsheshold", 1.5f); SceneBuilder.Set(sound, "popSoundVolumeTsreshold", 0.3f); SceneBuilder.Set(sound, "popSoundVolumeDelta", 0.1f);

        // EconomyController's Awake finds the automation timers' object, so that one is made first.
        var automation = SceneBuilder.Root("AutomationTimerControllers", typeof(AutomationController)).GetComponent<AutomationController>();
        SceneBuilder.Root("EconomyController", typeof(EconomyController));
        SceneBuilder.Root("BuildController", typeof(BuildController));
        SceneBuilder.Root("CleanupController", typeof(CleanupController));
        SceneBuilder.Root("EnvironmentRegister", typeof(EnvironmentRegister));
        SceneBuilder.Root("HintController", typeof(HintController));
        SceneBuilder.Root("Entrances");
        SceneBuilder.Root("Buildings");
        var jump = new AnimationClip { name = "Builded", length = 0.5f };
        SceneBuilder.Root("BuildingRoot", typeof(Animation)).GetComponent<Animation>().clip = jump;
        SceneBuilder.Root("BuildingMaterial", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "MainAtlas" };

        IngameUi.Build(camera.GetComponent<Camera>(), world);
        SceneBuilder.Set(automation, "view", IngameUi.AutomationTimer);
        Tools.Build();
        // Last: its Start runs the launch, after every other behaviour's Start.
        SceneBuilder.Root("ProgressController", typeof(ProgressController));
        SceneBuilder.Wake();
    }
}
