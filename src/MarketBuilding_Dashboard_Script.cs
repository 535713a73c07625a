/*
 * Dashboard for the market building. It pays out in hard currency and keeps its own icons, since
 * SetCurrency does nothing here, and it refreshes the labels when a block moves. The marketplace
 * button is hidden in the current city until the tutorial unlocks the marketplace, then shown
 * again on MarketScreenUnlocked. OpenMarketScreen opens the marketplace window outside build
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using Singleton;

public class MarketBuilding_Dashboard_Script : BuildingDashboard
{
    public GameObject MarketPlaceBtnGO;

    Button MarketPlaceBtn;

    void Awake()
    {
        baseAwake();
    }

    public override void Initialize(Building building)
    {
        base.Initialize(building);

        EventAggregator.MarketScreenUnlocked.Subscribe(OnMarketScreenUnlocked);
        EventAggregator.BlockMoved.Subscribe(OnBlockMoved);

        // The null check on the tutorial instance keeps the button visible when no tutorial
        // exists.
        if (TutorialModel.Instance && TutorialModel.Instance.IsMarketPlaceUnlocked == false && TutorialModel.Instance.IsInCurrentCity)
        {
            MarketPlaceBtnGO.SetActive(false);
        }
    }

    protected override void sendCash()
    {
        Singleton<EconomyController>.Instance.Change(building.CollectAmount, Currency.Hard, true);
    }

    public override void SetCurrency(Currency cur)
    {
    }

    void Update()
    {
        updateProgress();
    }

    public void OpenMarketScreen(bool value)
    {
        if (StateController.CurrentState != State.build)
        {
            // The market opens without a tutorial, once the tutorial has unlocked it, or when the
            // building reports itself locked. Nothing happens in build state.
            if (!TutorialModel.Instance || TutorialModel.Instance.IsMarketPlaceUnlocked || building.IsLocked)
            {
                UiController.ShowWindow(WindowName.MarketPlace);
            }
        }        
    }

    void OnBlockMoved()
    {
        UpdateFields();
    }

    public override void Dispose()
    {
        // The market subscriptions are dropped before base Dispose returns the object to its pool.
        EventAggregator.MarketScreenUnlocked.Unsubscribe(OnMarketScreenUnlocked);
        EventAggregator.BlockMoved.Unsubscribe(OnBlockMoved);

        base.Dispose();
    }

    void OnMarketScreenUnlocked()
    {
        MarketPlaceBtnGO.SetActive(true);
    }
}
