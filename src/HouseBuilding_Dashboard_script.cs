/*
 * Dashboard for a house building. It pays the collect amount in the building's own currency and
 * runs progress every frame. On a profit boost it recalculates the collect amount and refreshes
 * the labels.
 */
using Singleton;
using UnityEngine;

public class HouseBuilding_Dashboard_script : BuildingDashboard
{
    public GameObject specializationGO;

    protected override void sendCash()
    {
        Singleton<EconomyController>.Instance.Change(building.CollectAmount, building.Currency, true);
    }

    void Awake()
    {
        baseAwake();
    }

    public override void Initialize(Building building)
    {
        base.Initialize(building);

        EventAggregator.ProfitBoostApplied.Subscribe(OnProfitBoostBought);
    }

    void Update()
    {
        updateProgress();
    }

    public override void Dispose()
    {
        base.Dispose();

        EventAggregator.ProfitBoostApplied.Unsubscribe(OnProfitBoostBought);
    }


    /// <summary>
    /// Destroying the object disposes it too, so the dashboard stops receiving events.
    /// </summary>
    void OnDestroy()
    {
        Dispose();
    }

    void OnProfitBoostBought()
    {
        building.SetCollectAmount();

        UpdateFields();
    }
}
