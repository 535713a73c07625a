/*
 * Market building whose income comes from the house buildings around its ground-level blocks. Each
 * block at Y 1 scans a square of radius Blocks.Count*3+4 on layer 1, adding each house building's
 * collect amount once. CheckAreas only counts; CheckAndDrawAreas also places an overlay plane per
 * ground block, and ClearEffectAreas removes them and untints the houses. It subscribes to the end
 * of build and init states and unsubscribes in Destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketBuilding : Building
{
    public GameObject effectAreaGO;
    public List<GameObject> effectAreaGOList = new List<GameObject>();
    public List<Building> BoosterBuildingList = new List<Building>();
    private int effectAreaDist;
    private int BoosterMultiplier;
    private int BoosterBlockCountMultiplier;
    private const int regionadd = 4;
    //constants to tweek balance
    private const float lvlPower = 1.5f;
    private const float blockPower = 1.35f;
    private static Settings settings;

    /// <summary>
    /// The Currency setter creates the Hard dashboard that CheckAreas updates; the initial radius
    /// of 2 is replaced by UpdateEffectAreaDist during CheckAreas.
    /// </summary>
    public MarketBuilding(Block block)
        : base(block)
    {
        DashboardOffset = new Vector3(0f, -0.55f, 0f);
        var curr = Currency.Hard;
        Currency = curr;
        Currency = curr;
        effectAreaDist = 2;
        BuildController.MarketBuildingList.Add(this);
        GO.name = "MarketGO";
        //подсчет бустеров
        CheckAreas();
        SetCollectAmount();

        EventAggregator.BuildStateEnded.Subscribe(ClearEffectAreas);
        EventAggregator.InitStateEnded.Subscribe(CheckAreas);
    }

    static MarketBuilding()
    {
        settings = Settings.Instance;
    }

    public override void Destroy()
    {
        base.Destroy();
        BuildController.MarketBuildingList.Remove(this);
        ClearEffectAreas();
        EventAggregator.BuildStateEnded.Unsubscribe(ClearEffectAreas);
        EventAggregator.InitStateEnded.Unsubscribe(CheckAreas);
    }

    /// <summary>
    /// Two blocks give a radius of 10.
    /// </summary>
    public void UpdateEffectAreaDist()
    {
        effectAreaDist = Blocks.Count*3 + regionadd;
    }

    /// <summary>
    /// Overlays pile up in effectAreaGOList until ClearEffectAreas runs.
    /// </summary>
    public void CheckAndDrawAreas()
    {
        UpdateEffectAreaDist();
        BoosterMultiplier = 0;
        BoosterBuildingList.Clear();
        foreach (var block in Blocks)
        {
            var xpos = block.X;
            var zpos = block.Z;
            if (block.Y == 1)
            {
                FindBoosterBuildings(xpos, zpos);
                DrawEffectArea(effectAreaDist, xpos, zpos);
            }
        }
    }

    public void CheckAreas()
    {
        UpdateEffectAreaDist();
        BoosterMultiplier = 0;
        BoosterBuildingList.Clear();
        foreach (var block in Blocks)
        {
            var xpos = block.X;
            var zpos = block.Z;
            if (block.Y == 1) // значит блок справа на первом уровне
            {
                FindBoosterBuildings(xpos, zpos);
            }
        }
        Dashboard.UpdateFields();
    }

    /// <summary>
    /// Adds to the totals, which the callers reset once for all ground blocks, so each block's
    /// square counts.
    /// </summary>
    public void FindBoosterBuildings(int x, int z)
    {
        // Scans (2d+1)^2 cells; with a radius of 7 that is 225 cells per ground block, and
        // SetCollectAmount runs after each block so the last call sees the full total.
        for (int i = x - effectAreaDist;
            i <= x + effectAreaDist;
            i++)
        {
            for (int j = z - effectAreaDist;
                j <= z + effectAreaDist;
                j++)
            {
                if (!BuildController.isInsideGrid(new Vector3(i, 1, j)))
                    continue; //уход за пределы массива
                if (BuildController.Blocks[i, 1, j] == null)
                    continue;

                if (BuildController.Blocks[i, 1, j].Type == ObjectTypes.HouseBlock)
                    //Если блок принадлежит жилому зданию
                {
                    Building building = BuildController.Blocks[i, 1, j].Building;

                    if (!BoosterBuildingList.Contains(building))
                    {
                        BoosterBuildingList.Add(building);
                        BoosterMultiplier += building.CollectAmount;
                    }
                }
            }
        }

        SetCollectAmount();
    }

    /// <summary>
    /// The overlay's material is destroyed along with its object.
    /// </summary>
    public void ClearEffectAreas()
    {
        for (int i = 0; i < effectAreaGOList.Count; i++)
        {
            GameObject.Destroy(effectAreaGOList[i].GetComponent<MeshRenderer>().material);
            GameObject.Destroy(effectAreaGOList[i]);
        }

        foreach (HouseBuilding house in BoosterBuildingList)
        {
            house.OnMarketBuildingExit();
        }

        effectAreaGOList.Clear();
    }

    /// <summary>
    /// The built-in plane is 10 units across, so a scale of 0.1*(2d+1) spans the 2d+1 scanned
    /// cells; the second factor adds 0.125 units, so a radius of 6 gives 13.125 units, and the
    /// texture is tiled the same number of times.
    /// </summary>
    public void DrawEffectArea(int effectAreaDist, int x, int z)
    {
        effectAreaGO = GameObject.CreatePrimitive(PrimitiveType.Plane);
        effectAreaGO.transform.localScale *= 0.1f*(effectAreaDist*2 + 1);
        effectAreaGO.transform.localScale *= (1 +
                                              0.125f/(effectAreaDist*2 + 1));
        effectAreaGO.transform.position = new Vector3(x, 0.5f, z);
        effectAreaGO.GetComponent<Collider>().enabled = false;
        effectAreaGO.GetComponent<MeshRenderer>().material =
            (Material) Resources.Load("Graphics/Materials/3D_Ui_Materials/Effect", typeof (Material));
        effectAreaGO.GetComponent<MeshRenderer>().material.mainTextureScale =
            new Vector2((float) (effectAreaDist*2 + 1 + 0.125), (float) (effectAreaDist*2 + 1 + 0.125));
        effectAreaGO.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(-1.05f, -1.05f);

        effectAreaGOList.Add(effectAreaGO);
    }

    /// <summary>
    /// The amount is HighPoint^1.5 times blocks^1.35 times the weighted booster total, plus 1;
    /// height 4, one block, total 100 and weight 0.5 give 8*1*50+1 = 401, and no boosters give 1.
    /// </summary>
    public override void SetCollectAmount()
    {
        CollectAmount = (int) (Math.Pow(HighPoint, lvlPower)*Math.Pow(Blocks.Count, blockPower)
                               * (BoosterMultiplier*settings.MarketBoosterWeight) + 1);
        setCollectTime(CollectAmount);
    }

    /// <summary>
    /// The base price argument is not used; e^HighPoint is truncated before being cubed, so height
    /// 2 gives 7^3 = 343, and 2 blocks with 3 markets give 343*4*12 times the base price.
    /// </summary>
    public override long GetPrice(int baseBuildPrice = 0)
    {
        var buildingsCount = BuildController.MarketBuildingList.Count;
        int heightFactor = (int) Math.Pow(Math.E, HighPoint);
        return (long) Specialization.BaseSettingPrice 
        * (long) Math.Pow(heightFactor, 3)
        * (int) Math.Pow(Blocks.Count, 2)
        * (buildingsCount*4);
    }


    public override void OnSuccessfulBuild()
    {
        base.OnSuccessfulBuild();
        EventAggregator.MarketPlaced.Publish(
            World.CurrentCity.Name, BuildController.MarketBuildingList.Count);
    }
}
