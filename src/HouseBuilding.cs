/*
 * Residential building that joins BuildController's house list, whose count raises every
 * Building.GetPrice, and switches to the tinted material only once it is batched.
 */
using UnityEngine;

public class HouseBuilding : Building
{
    public HouseBuilding(Block block) : base(block)
    {
        DashboardOffset = new Vector3(0, 0.3f, 0);
        Currency = BuildController.SelectedSpecialization;
        BuildController.HouseBuildingList.Add(this);
        GO.name = "buildingGO";

    }

    public override void Destroy()
    {
        base.Destroy();
        BuildController.HouseBuildingList.Remove(this);
    }

    public void OnMarketBuildingEnter()
    {
        if (!isBatched)
            return;
       tint(true);
    }

    public void OnMarketBuildingExit()
    {
        tint(false);
    }

}
