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
        var settings = B.Root("Settings", typeof(Settings)).GetComponent<Settings>();
        JsonUtility.FromJsonOverwrite(Text("PermanentData/Settings/Settigns_v_" + SettingsVersion), settings);
        // The ad SDK's starter, kept across scenes (its app keys are the vendor's, unknown here).
        B.Root("AppodealSDK", typeof(AppodealSDK));

        var canvas = B.Root("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        var screen = B.Go("PreloaderScreen", canvas, typeof(RectTransform), typeof(Image));
        var preloader = B.Root("Preloader", typeof(Preloader)).GetComponent<Preloader>();
        B.Set(preloader, "HintText", B.Go("Hint", screen, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        B.Set(preloader, "PreloaderScreenRoot", screen);
        B.Set(preloader, "localizationObjects", Localization.Entries.Where(e => e.Key.StartsWith("Preloader.Hint.")).ToList());
        B.Wake();
    }

    static void Ingame()
    {
        var world = B.Root("World", typeof(World)).GetComponent<World>();
        world.Countries = Countries.Select(n =>
        {
            var country = B.Go(n, world.gameObject, typeof(Country)).GetComponent<Country>();
            JsonUtility.FromJsonOverwrite(Text("PermanentData/World/" + n), country);
            return country;
        }).ToArray();
        JsonUtility.FromJsonOverwrite(Text("PermanentData/World/Specializations"), B.Root("Specializations", typeof(Specializations)).GetComponent<Specializations>());
        B.Root("Coroutiner", typeof(Coroutiner));
        B.Root("TrafficController", typeof(TrafficController)).GetComponent<TrafficController>().GlobalSpeed = 1;

        // The camera rig: the pivot on the ground, the camera above and behind it looking down at it.
        var rig = B.Root("CameraRig", typeof(CameraController));
        var camera = B.Go("Main Camera", rig, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 12, -12);
        camera.transform.localRotation = Quaternion.Euler(45, 0, 0);

        // The city's ground and scenery are shown under these roots; the input plane takes the drags.
        var environment = B.Root("Environment", typeof(EnvironmentController), typeof(EnvironmentView));
        var view = environment.GetComponent<EnvironmentView>();
        B.Set(environment.GetComponent<EnvironmentController>(), "view", view);
        B.Set(view, "groundRoot", B.Go("GroundRoot", environment));
        B.Set(view, "AssetsRoot", B.Go("AssetsRoot", environment));
        var input = B.Go("InputAggregator", environment, typeof(BoxCollider));
        input.layer = LayerMask.NameToLayer("InputAggregator");
        input.GetComponent<BoxCollider>().size = new Vector3(1000, 0, 1000);
        input.SetActive(false);
        B.Set(view, "inputAggregatorGO", input);
        B.Set(view, "unlockedGroundMaterial", Prefabs.GroundOpen); B.Set(view, "lockedGroundMaterial", Prefabs.GroundLocked);
        B.Set(view, "unlockedAssetsMaterial", Prefabs.AssetsOpen); B.Set(view, "lockedAssetsMaterial", Prefabs.AssetsLocked);
        B.Set(view, "unlockedDecalsMaterial", Prefabs.DecalsOpen); B.Set(view, "lockedDecalsMaterial", Prefabs.DecalsLocked);

        var clouds = B.Root("CloudController", typeof(CloudController)).GetComponent<CloudController>();
        clouds.CloudsGO = B.Go("Clouds", clouds.gameObject, typeof(MeshRenderer));
        clouds.CloudsGO.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "Clouds" };
        // Hidden until the player's preference shows them (a phone's first start has them off).
        clouds.CloudsGO.SetActive(false);
        clouds.scrollSpeed = 0.02f;

        // MoveSoundModifier wakes first: SoundController's Awake takes it.
        B.Root("MoveSoundModifier", typeof(MoveSoundModifier));
        var sound = B.Root("SoundController", typeof(SoundController)).GetComponent<SoundController>();
        AudioSource Source(string name) => B.Go(name, sound.gameObject, typeof(AudioSource)).GetComponent<AudioSource>();
        (sound.BlockMovedSource, sound.BlockBuildedSource, sound.TutorialGoalSource) = (Source("BlockMoved"), Source("BlockBuilded"), Source("TutorialGoal"));
        (sound.PopupOpeningSource, sound.MusicSource, sound.EnvironmentSource) = (Source("PopupOpening"), Source("Music"), Source("Environment"));
        sound.SoundFXClipArr = new[] { "Build", "Move", "Forbidden", "BuildingScreen", "MarketScreen", "TutorialStep", "Pop", "Button", "ItemBuy", "Collect", "Dialogue" }
            .Select(n => new AudioClip { name = n, length = 1 }).ToArray();
        sound.TracksArr = new[] { new AudioClip { name = "Ingame", length = 120 }, new AudioClip { name = "Environment", length = 60 } };
        (sound.MinQuietPercent, sound.MaxQuietPercent) = (20, 50);
        B.Set(sound, "moveSoundSpeedTsheshold", 1.5f); B.Set(sound, "popSoundVolumeTsreshold", 0.3f); B.Set(sound, "popSoundVolumeDelta", 0.1f);

        // EconomyController's Awake finds the automation timers' object, so that one is made first.
        var automation = B.Root("AutomationTimerControllers", typeof(AutomationController)).GetComponent<AutomationController>();
        B.Root("EconomyController", typeof(EconomyController));
        B.Root("BuildController", typeof(BuildController));
        B.Root("CleanupController", typeof(CleanupController));
        B.Root("EnvironmentRegister", typeof(EnvironmentRegister));
        B.Root("HintController", typeof(HintController));
        B.Root("Entrances");
        B.Root("Buildings");
        var jump = new AnimationClip { name = "Builded", length = 0.5f };
        B.Root("BuildingRoot", typeof(Animation)).GetComponent<Animation>().clip = jump;
        B.Root("BuildingMaterial", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "MainAtlas" };

        IngameUi.Build(camera.GetComponent<Camera>(), world);
        B.Set(automation, "view", IngameUi.AutomationTimer);
        Tools.Build();
        // Last: its Start runs the launch, after every other behaviour's Start.
        B.Root("ProgressController", typeof(ProgressController));
        B.Wake();
    }
}
