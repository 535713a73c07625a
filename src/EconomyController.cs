/*
 * Applies the game's money rules as a singleton. Change and ChangeGlobal apply signed amounts to
 * the current city's wallet or to the global wallet, refuse any change that would go below zero,
 * and publish CashAmountChanged or RanOutOfMoney. A per-frame timer credits revenue to automated,
 * unlocked cities other than the current one. The away-revenue path credits offline earnings and
 * sets the multiplier that the daily-double window reads. InitializeAllBanks must run first,
 * because it builds every city's wallet lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Singleton;


public class EconomyController : Singleton<EconomyController>
{
    public GlobalBank GlobalBank;
	
	private float currentTime;
    private float collectTime;

    public long PriceToBuild;

    public static GameObject AutomationTimersGO;


    /// <summary>
    /// Rebuilt on every read, so each use inside a loop re-scans all cities.
    /// </summary>
    private List<City> accesableCities {  get {
            List<City> result = new List<City>();
            List<City> cities = Singleton<World>.Instance.AllCities;
            for (int i = 0; i < cities.Count; i++)
            {
                if (cities[i].IsUnlocked) result.Add(cities[i]);
            }

            return result;
        }
    }


    void Awake()
    {
        
        // Stored in a static field. GameObject.Find returns null if no object has that name.
        AutomationTimersGO = GameObject.Find("AutomationTimerControllers");
    }

    void Start()
    {
        collectTime = Settings.Instance.MinResourceCollectTime;

    }

    void OnDestroy()
    {

    }

    void Update() {
        updateAccesableBanks();
    }

    public bool Change(long amount, Currency currency, bool displayView = true)
    {

        Wallet localWallet = World.CurrentCity.Bank.GetWallet(currency);

        // For example, 50 in the wallet with -80 requested gives -30, so nothing changes and false
        // is returned. A change of -50 leaves exactly 0 and succeeds.
        if (localWallet.Amount + amount >= 0)
        {
            localWallet.Amount += amount;

            EventAggregator.CashAmountChanged(currency).Publish();

            return true;
        }
        else
        {
            EventAggregator.RanOutOfMoney.Publish();
            return false;
        }
    }

    public void ResetCurrentCity()
    {
        foreach (Wallet wallet in World.CurrentCity.Bank.Wallets)
        {
            wallet.Reset();
            EventAggregator.CashAmountChanged(wallet.Currency).Publish();
        }   
    }

    public void ResetGlobal(Currency currency)
    {
        // GlobalWallet.Reset zeroes the city wallets behind it, not its own pocket.
        GlobalBank.GetWallet(currency).Reset();
    }

    public void Refresh()
    {
        foreach (Currency currItem in Enum.GetValues(typeof(Currency)))
        {
            EventAggregator.CashAmountChanged(currItem).Publish();
            
        }
    }

    public void InvokeDailyDouble()
    {
        StartCoroutine(CoroutineUtils.DelaySeconds(ShowDailyDouble, 1.0f));
    }
     private void ShowDailyDouble()
     {
         
         // A zero AwayMultiplier or a welcome screen that was already displayed skips the window.
         if (World.CurrentCity.Bank.AwayMultiplier == 0 || World.CurrentCity.WelcomeScreenDisplayed)
         { return; }
         
         UiController.ShowWindow(WindowName.DailyDouble, World.CurrentCity.Bank.Wallets, World.CurrentCity.Bank.AwayMultiplier);
         
     }

    public void UpdateRevenue()
    {
        // Revenue is zeroed first because the building passes below only add to it.
        foreach (Wallet wallet in World.CurrentCity.Bank.Wallets)
        {
            wallet.Revenue = 0;
        }

        UpdateBuildingListRevenue(BuildController.HouseBuildingList);
        UpdateBuildingListRevenue(BuildController.MarketBuildingList);
    }

    /// <summary>
    /// For example, a revenue of 100 with a multiplier of 0.25 becomes 125.
    /// </summary>
    public void IncreaseRevenue(ref float revenue, float multiplier){
        revenue = revenue * (1 + multiplier);

        EventAggregator.ProfitBoostApplied.Publish();
    }

    void UpdateBuildingListRevenue<T>(List<T> buildingList) where T : Building
    { 
        if (buildingList.Count != 0)
        {
            for (int i = 0; i < buildingList.Count; i++)
            {
                Building child = buildingList[i];

                AddRevenueOf(child);
            }
        }
    }

    void AddRevenueOf(Building building)
    {

        // The cast truncates each building's revenue before it is added. A building whose currency
        // this city lacks makes GetWallet throw.
        World.CurrentCity.Bank.GetWallet(building.Currency).Revenue += (long)building.Revenue;
    }

    public void SetCurrencyLockState(Currency currency, bool state)
    {
        World.CurrentCity.Bank.GetWallet(currency).IsUnlocked = state;

		IngameController.Instance.GetCashGO(currency).SetActive(state);
    }

    public bool ChangeGlobal(long amount, Currency currency, bool displayView = true)
    {

        GlobalWallet localWallet = GlobalBank.GetWallet(currency);

        // The check counts the pocket plus every unlocked city wallet. A negative change then
        // drains the pocket first and splits the rest over the cities.
        if (localWallet.Amount + amount >= 0)
        {
            localWallet.Change(amount);

            EventAggregator.CashAmountChanged(currency).Publish();

            return true;
        }
        else
        {
            EventAggregator.RanOutOfMoney.Publish();
            return false;
        }
    }

    #region UpdateAccesableBanks

    void updateAccesableBanks()
    {
        // Frame time accumulates until it reaches collectTime; then the timer resets and one
        // payout round runs.
        if (currentTime < collectTime)
        {
            currentTime += Time.deltaTime;
        }
        else
        {
            currentTime = 0.0f;

            for (int i = 0; i < accesableCities.Count; i++)
            {
                if (accesableCities[i] == World.CurrentCity) continue;

                updateCityBank(ref accesableCities[i].Bank);
            }

            // Global wallet views refresh only while windows are queued and the Global window is
            // current.
            if (UiController.Instance.WindowsQueue.Count != 0 && UiController.Instance.CurrentWindow.Name == WindowName.Global)
            {
                StartCoroutine(UpdateWalletsGradually());
            }
        }
    }

    /// <summary>
    /// Spaces the refreshes 0.1 s apart per wallet. The wait happens for every wallet, including
    /// ones that are not published.
    /// </summary>
    IEnumerator UpdateWalletsGradually()
    {
        for (int i = 0; i < GlobalBank.Wallets.Length; i++)
        {
            if (GlobalBank.Wallets[i].Revenue > 0 && GlobalBank.Wallets[i].IsAutomated)
            {
                EventAggregator.CashAmountChanged(GlobalBank.Wallets[i].Currency).Publish();
            }
            yield return new WaitForSeconds(0.1f);

        }
    }

    void updateCityBank(ref Bank bank)
    {  
        for (int i = 0; i < bank.Wallets.Length; i++)
        {
            // A bank that is not automated returns before touching any wallet.
            if (!bank.IsAutomated) return;
            // For example, a Revenue of 10 with a collectTime of 2.5 adds 10 * 2 = 20, because the
            // cast truncates collectTime.
            bank.Wallets[i].Amount += bank.Wallets[i].Revenue * (long)collectTime;
        }
    }
    #endregion


    public void AddUserAwayRevenueToAllCitiesBanks()
    {
        float userAwaySeconds = (float)Singleton<ProgressController>.Instance.GetOfflineTime().TotalSeconds;


        foreach (var city in accesableCities)
        {
            // Unlike the timed payout, this loop includes the current city. Cities that are not
            // automated keep their previous AwayMultiplier.
            if (!city.Bank.IsAutomated) continue;
            float possibleFactoredTime;
            // Only the remaining automation time earns. With 3600 s away and 1800 s left, 1800 s
            // count and automation ends. With 600 s away, 600 s count and 1200 s remain.
            if (userAwaySeconds > city.Bank.CurrentAutomationTime)
            {
                Debug.Log("city.Bank.CurrentAutomationTime" + city.Bank.CurrentAutomationTime + " - userAwaySeconds " + userAwaySeconds);
                possibleFactoredTime = city.Bank.CurrentAutomationTime;
                city.Bank.CurrentAutomationTime = 0;
                city.Bank.IsAutomated = false;
                Debug.Log("city.Bank.IsAutomated set to  false;");
            }
            else
            {
                possibleFactoredTime = userAwaySeconds ;
                city.Bank.CurrentAutomationTime -= userAwaySeconds;
            }

            city.Bank.AwayMultiplier = GetAwayMultiplier(possibleFactoredTime);

            foreach (var wallet in city.Bank.Wallets)
            {
                // For example, an AwayFactor of 0.5 and 1800 s give a multiplier of 900, so a
                // wallet with a Revenue of 2 gains 1800.
                wallet.Amount += (long)(wallet.Revenue * city.Bank.AwayMultiplier);
            }
        }
    }

    public float GetAwayMultiplier(float totalSeconds)
    {
        return totalSeconds * Settings.Instance.AwayFactor;
    }

    public void InitializeAllBanks()
    {
        for (int i = 0; i < Singleton<World>.Instance.AllCities.Count; i++)
        {
            Singleton<World>.Instance.AllCities[i].Bank.Initialize();
            
        }
       
        this.GlobalBank = Singleton<World>.Instance.GlobalBank;

    }

    /// <summary>
    /// Sums every global wallet's revenue after converting it to Soft units with ToUnits.
    /// </summary>
    public static long getUnitsRevenue()
    {
        long result = 0;
        foreach (var item in Singleton<EconomyController>.Instance.GlobalBank.Wallets)
        {
           result += EconomyController.ToUnits(item.Currency, item.Revenue);
        }
        return result;
    }

    #region Convert

    /// <summary>
    /// Scales the amount by the ratio of the currency's BaseSettingPrice to the Soft price, so Soft
    /// converts one to one. The long cast truncates toward zero.
    /// </summary>
    public static long ToUnits(Cash from)
    {
        float rate = Specialization.SpecByCurrency[from.Currency].BaseSettingPrice /
            Specialization.SpecByCurrency[Currency.Soft].BaseSettingPrice;

        return (long)(from.Amount * rate);
    }

    public static long ToUnits(Currency fromCurrency, long fromValue)
    {
        float rate = Specialization.SpecByCurrency[fromCurrency].BaseSettingPrice /
            Specialization.SpecByCurrency[Currency.Soft].BaseSettingPrice;

        return (long)(fromValue * rate);
    }

    #endregion


}
