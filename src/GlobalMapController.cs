/*
 * Controls the global map window of city markers and the global bank's wallets. Start collects
 * every CityImageView under CitiesRootGO, and CitiesInitialize hides them and sets each one locked
 * or unlocked from the world's city list. Invoke binds a cash list to the global bank and
 * schedules the markers to appear; Close hides them and unsubscribes the cash list. UnlockCity
 * opens a marker and records the unlock in the world.
 */
using UnityEngine;

public class GlobalMapController : WindowController
{
    public static GlobalMapController Instance;

    CashListController cashListController;

    System.Collections.Generic.List<City> UnlockedCities;

    GlobalBank globalBank;

    public GameObject CitiesRootGO;

    CityImageView[] CityImages;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CityImages = CitiesRootGO.GetComponentsInChildren<CityImageView>();
        
    }

    public void CitiesInitialize()
    {
        setStateForCities();
    }

    void setStateForCities()
    {
        for (int i=0; i < CityImages.Length; i++)
        {
            // Markers stay hidden here and become visible only through showUpCities when the
            // window opens.
            CityImages[i].gameObject.SetActive(false);
            bool canUnlock = Singleton.Singleton<World>.Instance.AllCities[CityImages[i].CityIdex].IsUnlocked;
            CityImages[i].SetState(canUnlock);
        }  
        

    }

    public void OnGlobalMapButtonPressed()
    {
        UiController.ShowWindow(WindowName.Global);
    }

    public override void Invoke()
    {
        base.Invoke();

        globalBank = Singleton.Singleton<World>.Instance.GlobalBank;

        Initialize(globalBank);

        showUpCities();
    }

    public override void Close()
    {
        hideCities();        
        cashListController.unsubscribeControllers();

        base.Close();
    }

    void Initialize(GlobalBank globalBank)
    {
        CashListView view = View.GetComponent<CashListView>();
        // Binds to the globalBank field that Invoke set just before this call.
        cashListController = new CashListController(this.globalBank.Wallets, view);
        cashListController.subscribeControllers();
    }

    public void UnlockCity(int cityID)
    {
        // cityID indexes CityImages, whose order follows the hierarchy, so markers must be ordered
        // by ID.
        CityImages[cityID].SetState(true);
        World.SetCityUnlocked(cityID);      
    }

    void showUpCities()
    {
        for (int i = 0; i < CityImages.Length; i++)
        {
            CityImages[i].ShowUp();
        }
    }

    void hideCities()
    {
        for (int i = 0; i < CityImages.Length; i++)
        {
            CityImages[i].gameObject.SetActive(false);
        }
    }
}
