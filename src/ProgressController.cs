/*
 * Loads and saves player state and per-city state as encrypted JSON text files, and runs the
 * startup and city-switch sequences around them. Awake builds the file paths and Start calls
 * Launch, which loads every city and builds the current one. After that, Update, pause, quit and
 * city switches save through SaveProgress. Player data is read lazily through a static property
 * that caches the loaded or default object in playerData. Writes go JSON, then
 * CryptographyService.Encrypt, then file, and reads reverse that. TutorialData is part of the
 * saved player object and holds tutorial progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Singleton;
using UnityEngine;

public class ProgressController : Singleton<ProgressController>
{
    Settings settings;
    /// <summary>
    /// Cleared when the app pauses during State.externalActivity, so the following resume skips
    /// reloading; that resume sets it back to true.
    /// </summary>
    bool mayLoadAtAppFocus;


    /// <summary>
    /// Null outside the editor and mobile platforms. Because null concatenates as an empty string,
    /// file paths then become relative names such as PlayerData.txt.
    /// </summary>
    private static string rootPath;

    /// <summary>
    /// cityData only keeps the path of the city file written last.
    /// </summary>
    private string playerDataPath, cityData;
    private bool hasCountryChanged;
    /// <summary>
    /// Seconds since the last timed save; Update compares it with saveDeltaTime.
    /// </summary>
    private float currentTime;
    private float saveDeltaTime;

    private PlayerData playerData;

    /// <summary>
    /// With saving disabled, this builds fresh defaults on every read and caches nothing. Otherwise
    /// the first read loads the file, or defaults when there is no file, and later reads return
    /// that cached object until reloadPlayerData replaces it.
    /// </summary>
    public static PlayerData PlayerData
    {
        get
        {
            if (!Settings.Instance.CanSaveProgress)
                return GetInitialPlayerData();

            if (Instance.playerData != null)
                return Instance.playerData;

            if (File.Exists(Instance.playerDataPath))
            {
                Instance.playerData = Instance.loadPlayerData();
                return Instance.playerData;
            }
            else
            {
                Instance.playerData = GetInitialPlayerData();
                return Instance.playerData;
            }
        }
    }


    private void Awake()
    {
        rootPath = GetRootPath();
        playerDataPath = rootPath + "PlayerData.txt";
        hasCountryChanged = true;
        mayLoadAtAppFocus = true;
    }

    void Start()
    {
        settings = Settings.Instance;
        // Read once here, so changing Settings.SaveDataTime later does not alter the save
        // interval.
        saveDeltaTime = settings.SaveDataTime;

        Specialization.Initialize();

        Launch();
    }

    void Update()
    {
        currentTime += Time.deltaTime;

        // The counter is reset to zero rather than reduced, so overshoot is dropped. With a 30 s
        // interval and a frame landing at 30.02 s, the next save comes 30 s after that frame.
        if (currentTime >= saveDeltaTime)
        {
            currentTime = 0;
            SaveProgress();
        }
    }

    void Launch()
    {
        StateController.CurrentState = State.init;
        UiController.Instance.DisplayForInitialization(true);


        // QualityManager subscribes to PlayerDataLoaded here, ahead of the PlayerData read below,
        // so a load triggered there applies the saved quality prefs over its defaults.
        QualityManager.Initialize();

        City cityToLoad;
        // On a first run, or with saving disabled, the first city of the first country opens;
        // otherwise the city named in the saved data opens.
        if (IsFirstRun || !settings.CanSaveProgress)
            cityToLoad = World.Instance.Countries[0].Cities[0];
        else
            cityToLoad = City.GetByName(PlayerData.LastOpenedCityName);

        AnalyticsController.Initialize();

        // Current city and country are set before the pool, environment and city setup below,
        // which read World.CurrentCity.
        World.CurrentCity = cityToLoad;
        World.CurrentCountry = Country.GetCountryByCityName(cityToLoad.Name);

        // Each city's saved file is applied now, before the banks are initialized and away revenue
        // is added.
        loadCities();
        PoolController.Instance.Initialize();
        GlobalMapController.Instance.CitiesInitialize();

        CleanupController.Instance.Initialize();

        CreateEnvironment();
        EconomyController.Instance.InitializeAllBanks();
        EconomyController.Instance.AddUserAwayRevenueToAllCitiesBanks();

        AutomationController.Instance.CreateTimers();
        World.Instance.GlobalBank.Initialize();

        InitializeCurrentCity();
        TutorialController.Instance.Run();

        UiController.Instance.DisplayForInitialization(false);

        // The block count here sums the stored BuildingData of every city, not the live scene
        // blocks.
        EventAggregator.SessionStarted.Publish(getAllBlocksCount(), World.Instance.GlobalBank.Wallets, EconomyController.getUnitsRevenue());

        Debug.Log("cloudProjectId is " + Application.cloudProjectId);
    }

    /// <summary>
    /// Stays true until the player file first exists, that is, until the first savePlayerData call
    /// with saving enabled.
    /// </summary>
    public static bool IsFirstRun => !File.Exists(Instance.playerDataPath);

    /// <summary>
    /// Counts the positions in city.Buildings. For the current city, that list is rebuilt only when
    /// SaveCityProgress runs, so it can lag behind the scene.
    /// </summary>
    int getAllBlocksCount()
    {
        int blocksCount = 0;

        foreach (var city in World.Instance.AllCities)
        {
            foreach (var building in city.Buildings)
            {
                blocksCount += building.BlockPositions.Count;
            }
        }

        return blocksCount;
    }

    public void ChooseCityOnMap(City city)
    {
        // Choosing the city already shown only closes the windows.
        if (city.IsCurrent)
        {
            UiController.Instance.CloseWindows();
            return;
        }

        StartCoroutine(waitForFadeAndChangeCity(city));
    }

    IEnumerator waitForFadeAndChangeCity(City city)
    {
        OverlapLayerController.Instance.FadeIn();

        // Waits 0.7 s after the fade starts before the scene is torn down.
        yield return new WaitForSeconds(0.7f);

        // Saving comes before Clear so the current city's live buildings are written to its file
        // before their blocks are deleted.
        SaveProgress();

        Debug.Log("Save Progress");

        Clear();

        // The new city and country must be set before the pools, grid and buildings are rebuilt,
        // since those steps read World.CurrentCity.
        World.CurrentCity = city;
        World.CurrentCountry = Country.GetCountryByCityName(city.Name);

        PoolController.Instance.Initialize();

        CreateEnvironment();

        InitializeCurrentCity();

        UiController.Instance.CloseWindows();

        EventAggregator.CityChanged.Publish(city);
    }

    /// <summary>
    /// Tears down the current city's scene objects while the state is init, then publishes
    /// LevelCleared, which TrafficController uses to remove pedestrians, and sets the state back to
    /// idle.
    /// </summary>
    private void Clear()
    {
        StateController.CurrentState = State.init;

        ClearBuildings(BuildController.HouseBuildingList);
        ClearBuildings(BuildController.MarketBuildingList);
        EnvironmentController.Instance.Display(false);
        PoolController.Instance.DestroyPools();

        MarketScreenController.Instance.Clear();
        EventAggregator.LevelCleared.Publish();

        StateController.CurrentState = State.idle;
    }

    /// <summary>
    /// Editor saves go under the project's Assets/Data folder and mobile saves under the persistent
    /// data path; other platforms get null.
    /// </summary>
    private static string GetRootPath()
    {
        if (Application.isEditor)
            return "Assets/Data/";
        else if (Application.isMobilePlatform)
            return Application.persistentDataPath + "/";
        else
            return null;
    }

    private void CreateEnvironment()
    {
        // The grid size comes from the city, and the clouds are scaled to the resulting grid
        // dimensions.
        BuildController.Instance.Initialize(World.CurrentCity.GridSize);
        EnvironmentController.Instance.Display(true);
        CloudController.Instance.SetModelAndMaterialScale(BuildController.GridX, BuildController.GridZ);
    }

    private void SaveProgress()
    {
        savePlayerData();
        SaveAllCitiesProgress();
    }

    void savePlayerData()
    {
        if (!settings.CanSaveProgress)
            return;

        // Fields are refreshed from live game state before serializing, and the write replaces the
        // whole file.
        save(playerData);

        string value = JsonUtility.ToJson(playerData);
        string value_crypto = CryptographyService.Encrypt(value);
        File.WriteAllText(playerDataPath, value_crypto);
    }

    void save(PlayerData d)
    {
        // Evaluated before the file is written, so on the very first save the install date becomes
        // today; later saves keep the stored one.
        var installDate = IsFirstRun ? TimeService.Today.Ticks : PlayerData.InstallDate;

        // LastPlayDate is set only when saving, so GetOfflineTime measures from the last save.
        d.LastOpenedCityName = World.CurrentCity.Name;
        d.LastPlayDate = TimeService.Now.Ticks;

        d.AppVersion = Application.version;
        d.InstallDate = installDate;

        d.LearnedHints = HintModel.Instance.LearnedHints;

        savePrefs(d.Prefs);
        saveTutorial(d.Tutorial);
    }

    void savePrefs(PlayerPreferences p)
    {
        p.SelectedLanguage = LocalizationModel.CurrentLanguage;
        p.Sensitivity = Settings.Instance.ZoomAndRotateSensitivity;
        p.QualityLevel = QualityManager.GetQualityLevel();
        p.CloudsEnabled = QualityManager.AreCloudsEnabled;
        p.BlockAnimationEnabled = QualityManager.DoBlocksAnimates;
        p.RoadsUpdateEnabled = QualityManager.IsRoadUpdatable;
    }

    void saveTutorial(TutorialData t)
    {
        // The step is stored both by id and by the name of the step's GameObject.
        t.StepID = TutorialModel.Instance.CurrentStepModel.ID;
        t.StepName = TutorialModel.Instance.CurrentStepModel.gameObject.name;
    }

    static TutorialData GetInitialTutorial()
    {
        var data = new TutorialData();
        data.StepID = 0;
        // Starts empty so AddCachedGoal can grow it; until then HasGoal is false for every id.
        data.CachedGoals = new List<long>();
        return data;
    }

    static PlayerData GetInitialPlayerData()
    {
        var tutorial = GetInitialTutorial();
        var prefs = GetInitialPrefs();

        var data = new PlayerData();
        // The same first city that Launch opens on a first run.
        data.LastOpenedCityName = World.Instance.Countries[0].Cities[0].Name;
        data.LastPlayDate = TimeService.Now.Ticks;
        data.Tutorial = tutorial;
        data.AppVersion = Application.version;
        data.InstallDate = TimeService.Today.Ticks;
        data.LearnedHints = new List<HintType>();
        data.Prefs = prefs;

        return data;
    }

    static PlayerPreferences GetInitialPrefs()
    {
        var data = new PlayerPreferences();

        // The language starts as the device's system language; the other prefs copy current
        // QualityManager and Settings values.
        data.SelectedLanguage = Application.systemLanguage;
        data.Sensitivity = Settings.Instance.ZoomAndRotateSensitivity;
        data.QualityLevel = QualityManager.GetQualityLevel();
        data.CloudsEnabled = QualityManager.AreCloudsEnabled;
        data.BlockAnimationEnabled = QualityManager.DoBlocksAnimates;
        data.RoadsUpdateEnabled = QualityManager.IsRoadUpdatable;

        return data;
    }

    PlayerData loadPlayerData()
    {
        PlayerData data;

        // A missing, undecryptable or malformed file is logged and replaced by defaults instead of
        // throwing.
        try
        {
            var load = File.ReadAllText(playerDataPath);
            var decoded = CryptographyService.Decrypt(load);
            data = JsonUtility.FromJson<PlayerData>(decoded);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            data = GetInitialPlayerData();
        }

        // validate and the publish below both tolerate a null result from JsonUtility.
        validate(data);

        // Subscribers such as QualityManager apply the loaded prefs on this event.
        if (data != null)
            EventAggregator.PlayerDataLoaded.Publish(data);

        return data;
    }

    /// <summary>
    /// Fills a null Tutorial or Prefs with defaults, so later reads of those members need no null
    /// checks.
    /// </summary>
    void validate(PlayerData data)
    {
        if (data == null)
            return;

        if (data.Tutorial == null)
            data.Tutorial = GetInitialTutorial();

        if (data.Prefs == null)
            data.Prefs = GetInitialPrefs();
    }

    /// <summary>
    /// Replaces the cached object with the file contents, dropping any in-memory changes made since
    /// the last save.
    /// </summary>
    private void reloadPlayerData()
    {
        this.playerData = loadPlayerData();
    }

    /// <summary>
    /// The difference between now and the saved LastPlayDate: data saved at 10:00 and read at 10:45
    /// gives 45 minutes.
    /// </summary>
    public TimeSpan GetOfflineTime()
    {
        Debug.Log(PlayerData);
        return TimeService.Now - new DateTime(PlayerData.LastPlayDate);
    }

    /// <summary>
    /// Both sides are date-only values, so an install stamped yesterday gives 1 whatever the hour.
    /// </summary>
    public int DaysSinceInstall => (TimeService.Today - new DateTime(PlayerData.InstallDate)).Days;

    /// <summary>
    /// Only the current city has its building list rebuilt from the live BuildController lists;
    /// other cities write the Buildings they already hold.
    /// </summary>
    public void SaveCityProgress(City city)
    {
        if (!settings.CanSaveProgress)
            return;

        if (city == World.CurrentCity)
        {
            city.Buildings = new List<BuildingData>();
            FillPositions(BuildController.HouseBuildingList, ref city.Buildings);
            FillPositions(BuildController.MarketBuildingList, ref city.Buildings);
            EconomyController.Instance.UpdateRevenue();
        }

        //---State Saving---//
        saveTimers(city);

        // The file name is the city name plus Data.txt; for example, a city named Alpha in the
        // editor writes Assets/Data/AlphaData.txt.
        cityData = rootPath + city.Name + "Data.txt";
        string value = JsonUtility.ToJson(city);
        string value_crypto = CryptographyService.Encrypt(value);

        File.WriteAllText(cityData, value_crypto);
    }

    private void SaveAllCitiesProgress()
    {
        // Locked cities are skipped, so their files keep whatever was last written.
        for (int i = 0; i < World.Instance.AllCities.Count; i++)
        {
            if (World.Instance.AllCities[i].IsUnlocked)
                SaveCityProgress(World.Instance.AllCities[i]);
        }
    }

    /// <summary>
    /// Builds the current city's scene under State.init. LevelLoaded at the end is what
    /// TrafficController uses to spawn pedestrians.
    /// </summary>
    public void InitializeCurrentCity()
    {
        StateController.CurrentState = State.init;

        IngameController.Instance.Initialize();

        MarketScreenController.Instance.Initialize();
        PlaceBuildings();
        CameraController.Instance.PlaceCameraInInitialPos(World.CurrentCity.InitialCameraPosition);
        EconomyController.Instance.InvokeDailyDouble();
        EventAggregator.LevelLoaded.Publish();

        StateController.CurrentState = State.idle;
    }

    private void loadCityData(City city)
    {
        string path = rootPath + city.Name + "Data.txt";

        // A file is applied only when it exists and saving is enabled. Every other case, and any
        // read, decrypt or parse failure, falls back to initializeCity.
        if (File.Exists(path) && settings.CanSaveProgress)
        {
            try
            {
                var load = File.ReadAllText(path);
                var loadDecoded = CryptographyService.Decrypt(load);
                // Overwrites fields of the existing City object, so fields absent from the JSON
                // keep their current values.
                JsonUtility.FromJsonOverwrite(loadDecoded, city);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                initializeCity(city);
            }
        }
        else
        {
            initializeCity(city);
        }
    }

    /// <summary>
    /// Fresh city setup: the market is filled from the bank's wallets, and the daily-double date is
    /// stamped with the current time.
    /// </summary>
    private static void initializeCity(City city)
    {
        city.Market.FillSpecItems(city.Bank.Wallets);
        city.Bank.LastDailyDoubleDate = TimeService.Now.Ticks;
    }

    private void loadCities()
    {
        foreach (var city in World.Instance.AllCities)
        {
            loadCityData(city);
        }
    }

    private void PlaceBuildings()
    {
        PlaceBuildings(World.CurrentCity);
    }

    /// <summary>
    /// ref lets a null target list be replaced. Each building's type is taken from its first block,
    /// so every building needs at least one block.
    /// </summary>
    private void FillPositions<T>(List<T> buildingList, ref List<BuildingData> buildings) where T : Building
    {
        if (buildings == null)
            buildings = new List<BuildingData>();

        if (buildingList.Count == 0)
            return;

        Building building;

        foreach (T t in buildingList)
        {
            building = t;
            var data = new BuildingData(building.Currency, building.Blocks[0].Type);

            foreach (Block block in building.Blocks)
            {
                data.BlockPositions.Add(block.Pos);
            }
            buildings.Add(data);
        }
    }

    /// <summary>
    /// Walks buildings and blocks from the end, which keeps lower indices valid if Delete shrinks
    /// these lists. Any exception is logged with both indices, and the loop goes on.
    /// </summary>
    private void ClearBuildings<T>(List<T> buildingList) where T : Building
    {
        if (buildingList.Count != 0)
        {

            for (int i = buildingList.Count - 1; i >= 0; i--)
            {
                for (int j = buildingList[i].Blocks.Count - 1; j >= 0; j--)
                {
                    try
                    {
                        buildingList[i].Blocks[j].Delete();
                    }
                    catch
                    {
                        Debug.LogErrorFormat("OutOfRange with building {0} and block {1}, blocks count is {2}", i, j, buildingList[i].Blocks.Count);
                    }
                }
            }
        }
    }

    private void PlaceBuildings(City city)
    {
        // Positions outside the current grid are skipped.
        for (int i = city.Buildings.Count - 1; i >= 0; i--)
        {
            for (int j = city.Buildings[i].BlockPositions.Count - 1; j >= 0; j--)
            {
                if (BuildController.isInsideGrid(city.Buildings[i].BlockPositions[j]))
                {
                    // The grid object created for the stored type is expected to be a Block.
                    var gridObject = BuildController.Instance.GetObjectType(city.Buildings[i].Type, city.Buildings[i].BlockPositions[j]);

                    var block = gridObject as Block;

                    block.OnBuildSuccess();

                    block.Building.ApproveHighPointShady();
                    block.DashBoardGO.GetComponent<PoolObject>().Push();
                    gridObject.storeEnvironmentAssets();

                    // Because j counts down, j == 0 is the last block placed for this building.
                    // Its currency, a random dashboard start time bounded by
                    // MinResourceCollectTime and its specialization are therefore set once. If
                    // that first position lies outside the grid, none of these are set.
                    if (j == 0)
                    {
                        block.Building.Currency = city.Buildings[i].Currency;

                        block.Building.Dashboard.CurrentTime = Rand.NextFloat(0, settings.MinResourceCollectTime);

                        block.Building.OnSpecializationChanged();
                    }
                }
            }
        }

        // Once all blocks are in place, each house and market building batches its blocks for the
        // initial placement.
        for (int i = 0; i < BuildController.HouseBuildingList.Count; i++)
        {
            BuildController.HouseBuildingList[i].BatchBlocks(BatchLog.Placemant.Init);
        }

        for (int i = 0; i < BuildController.MarketBuildingList.Count; i++)
        {
            BuildController.MarketBuildingList[i].BatchBlocks(BatchLog.Placemant.Init);
        }
    }

    /// <summary>
    /// Linear search over every country's cities by exact name; returns null when none matches.
    /// </summary>
    City GetCity(string input)
    {
        foreach (Country country in World.Instance.Countries)
        {
            foreach (City city in country.Cities)
            {
                if (city.Name == input)
                {
                    return city;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Copies the running automation timer into the bank, which requires TimerByCity to hold a
    /// timer for this city, and has each area whose timer is running store it.
    /// </summary>
    private void saveTimers(City city)
    {
        if (city.Bank.IsAutomated)
        {
            city.Bank.CurrentAutomationTime = AutomationController.Instance.TimerByCity[city].GetCurrentTime();
        }

        foreach (AreaElement areaElement in city.Areas)
        {
            if (areaElement.Model.TimeState == TimeState.Proceccing)
            {
                areaElement.Controller.SaveTimer();
            }
        }
    }

    private void advanceGame()
    {
        EconomyController.Instance.AddUserAwayRevenueToAllCitiesBanks();
    }

    /// <summary>
    /// A pause saves unless it happens during State.externalActivity. In that case nothing is saved
    /// and the next resume skips the reload.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (StateController.CurrentState == State.externalActivity)
                mayLoadAtAppFocus = false;
            else
                SaveProgress();
        }
        else
        {
            // A resume before the world is built does nothing.
            if (!World.IsInitialized)
                return;

            if (mayLoadAtAppFocus)
            {
                // Reloading from disk brings back the LastPlayDate written at pause, so
                // GetOfflineTime below yields the time spent paused.
                reloadPlayerData();
                EconomyController.Instance.AddUserAwayRevenueToAllCitiesBanks();

                EventAggregator.OnApplicationFocus.Publish(GetOfflineTime());
                EconomyController.Instance.Refresh();
            }
            else
                mayLoadAtAppFocus = true;
        }
    }

    void OnApplicationQuit()
    {
        SaveProgress();
    }
}

[System.Serializable]
public class TutorialData
{
    public int StepID;
    public string StepName;
    /// <summary>
    /// Goal id is used as a list index; an index whose goal is not stored yet holds 0.
    /// </summary>
    public List<long> CachedGoals;

    public TutorialData()
    {
    }

    /// <summary>
    /// False when the list is null, too short for id, or holds 0 at id. For example, with [0, 7],
    /// HasGoal(1) is true while HasGoal(0) and HasGoal(2) are false.
    /// </summary>
    public bool HasGoal(int id)
    {
        if (CachedGoals == null)
            return false;

        return CachedGoals.Count > id && CachedGoals[id] != 0;
    }

    public long GetCachedGoal(int id)
    {
        // There is no bounds check, so call HasGoal first; an id past the end throws.
        return CachedGoals[id];
    }

    /// <summary>
    /// Pads with zeros up to id: on an empty list, AddCachedGoal(3, 50) gives [0, 0, 0, 50].
    /// CachedGoals must not be null here.
    /// </summary>
    public void AddCachedGoal(int id, long value)
    {
        while (CachedGoals.Count <= id)
            CachedGoals.Add(0);
        CachedGoals[id] = value;
    }
}
