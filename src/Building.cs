/*
 * Groups connected blocks into one building, derives its level, price, revenue and collect time
 * from its height, block count and specialization, and shows them on a dashboard that follows the
 * blocks' centre. A building starts with one block and grows through Add, and onBlockChange then
 * recomputes height, redraws the blocks, updates price and income and moves the dashboard.
 * Deleting a block may split the building: getDetachedStructures walks outward from each neighbour
 * of the removed block, Block.CheckCoherence reports back through DestroyBranch,
 * AddToResultBranch, AddBlock and RemoveBlock, and each branch still standing becomes a new
 * building. For display, BatchBlocks merges the block meshes into chunk objects and hides the
 * blocks, and UnbatchBlocks reverses this. The static constructor looks up scene objects named
 * "BuildingRoot", "BuildingMaterial" and "Buildings", so they must exist before the first building
 * is made.
 */
using System;
using System.Collections.Generic;
using Events;
using Singleton;
using UnityEngine;

public class Building
{
    public Events.Event Opened = new Events.Event();
    private const string onBuildAnim = "Builded";
    private const string TintedMat = "Graphics/Materials/MainAtlas_Tinted";
    /// <summary>
    /// Loaded once in the static constructor; tint swaps it in for defMaterial on the batched
    /// chunks.
    /// </summary>
    private static Material tintedMaterial;

    /// <summary>
    /// Gets an entry on every BatchBlocks call, even when the building is already batched, and on
    /// each UnbatchBlocks call that actually unbatches.
    /// </summary>
    public List<BatchLog> BatchLogs;

    private static Settings settings;
    public GameObject GO;
    /// <summary>
    /// Vector3.zero works as a marker here: Update redraws every block instead of only the 3x3x3
    /// area around this position.
    /// </summary>
    private Vector3 localUpdatePos = Vector3.zero;
    /// <summary>
    /// Merged mesh objects made by MeshTools.Batch; null until the first BatchBlocks, and tint does
    /// nothing while it is null.
    /// </summary>
    protected GameObject[] chanks;
    protected GameObject batchContainer;
    protected static GameObject BuildingsRootGO;
    protected GameObject blocksContainer;
    public List<Block> Blocks;
    public GameObject DashboardGO;
    public BuildingDashboard Dashboard;
    public int Lvl = 1;
    public int CollectAmount;
    /// <summary>
    /// Largest block Y, recomputed by getHighPoint in onBlockChange; it drives level, price and
    /// collect amount.
    /// </summary>
    protected int HighPoint;
    /// <summary>
    /// Greatest height already recorded by the ApproveHighPoint methods; it only rises.
    /// </summary>
    private int approovedHighPoint;
    public Block ChimneyBlock;
    public Vector3 DashboardOffset;
    private static Material defMaterial;
    protected bool isBatched;

    private MeshFilter _Meshfilter;
    private MeshRenderer _MeshRenderer;

    #region building states

    private bool isLocked;
    private static Animation referenceAnimation;
    private Animation animation;
    private Currency currency;
    public Specialization Specialization;

    #endregion

    public bool IsDetached;
    public bool IsCurrencyChanged;

    /// <summary>
    /// The first block is linked to this building, and the new GameObject is placed at that block's
    /// position, since the average of one block is the block itself; both event subscriptions are
    /// removed again in Destroy.
    /// </summary>
    public Building(Block block)
    {
        Blocks = new List<Block>();
        Blocks.Add(block);
        block.Building = this;
        GO = new GameObject();
        GO.transform.SetParent(BuildingsRootGO.transform);
        GO.transform.position = GetAveragePos();
        BatchLogs = new List<BatchLog>();
        createContainers();
        EventAggregator.BuildStateStarted.Subscribe(onBuildStateStarted);
        EventAggregator.BuildStateEnded.Subscribe(onBuildStateEnded);
    }

    /// <summary>
    /// Runs once before the first Building is used; a missing scene object makes GetComponent fail
    /// here, which then stops every building from being created.
    /// </summary>
    static Building()
    {
        settings = Settings.Instance;
        referenceAnimation = GameObject.Find("BuildingRoot").GetComponent<Animation>();
        defMaterial = GameObject.Find("BuildingMaterial").GetComponent<Renderer>().material;
        tintedMaterial =
            (Material) Resources.Load(TintedMat, typeof (Material));
        BuildingsRootGO = GameObject.Find("Buildings");
    }

    public bool IsLocked
    {
        get { return isLocked; }
        set { isLocked = value; }
    }

    public Currency Currency
    {
        get { return currency; }
        // Specialization is set first because DrawDashBoard and SetCollectAmount both read it, and
        // DrawDashBoard runs before Dashboard.UpdateFields because on the first assignment it is
        // what creates Dashboard.
        set
        {
            currency = value;
            Specialization = Specialization.SpecByCurrency[currency];
            DrawDashBoard(value);
            SetCollectAmount();
            Dashboard.UpdateFields();
        }
    }

    #region CollectTime

    private float collectTime;
    public float CollectTime
    {
        get { return collectTime; }
    }

    /// <summary>
    /// The time is the N-th root of the revenue times a multiplier, with a floor; with revenue 100,
    /// root number 2, multiplier 3 and minimum 60, the result is sqrt(100)*3 = 30, which is raised
    /// to 60.
    /// </summary>
    protected void setCollectTime(int revenue)
    {
        float expectedTime = (NthRoot(revenue, Settings.Instance.ResourceCollectRootNumber)) * Settings.Instance.ResourceCollectMultiplier;

        collectTime = expectedTime > Settings.Instance.MinResourceCollectTime ? expectedTime : Settings.Instance.MinResourceCollectTime;
    }

    /// <summary>
    /// A revenue of 0 gives 0, so the minimum collect time applies.
    /// </summary>
    private static float NthRoot(double A, float N)
    {
        return (float)Math.Pow(A, 1.0D / N);
    }

    #endregion
    #region structure handling

    /// <summary>
    /// Only links and reparents the block; the caller has to run onBlockChange to bring height,
    /// price and dashboard up to date.
    /// </summary>
    public void Add(Block block)
    {
        Blocks.Add(block);
        SetParentFor(block.GO);
    }

    //Вызывается при строительстве, создании и удалении блоков
    //Обновляет лвл здания, размещает табло на центре блока

    public void onBlockChange(Vector3 changedBlockPos)
    {
        // HighPoint is recomputed before Update because Update copies it into Lvl and compares it
        // with the old level to choose between a full redraw and a local one.
        localUpdatePos = changedBlockPos;
        HighPoint = getHighPoint();
        Update(); //перестроение здания
        EconomyController.Instance.PriceToBuild = GetPrice();
        SetCollectAmount();
        Dashboard.UpdateFields();

        var averagePos = GetAveragePos();
        // The dashboard follows the blocks' centre, so adding or removing blocks off-centre moves
        // it.
        DashboardGO.transform.position = averagePos + DashboardOffset;
    }

    public void UpdateBlocks()
    {
        for (int i = 0; i < Blocks.Count; i++)
        {
            Blocks[i].Redraw();
        }
    }

    /// <summary>
    /// Redraws only the 3x3x3 cells around the changed position, so that neighbouring blocks can
    /// pick up their new shape.
    /// </summary>
    public void UpdateBlocksLocally(Vector3 updateAreaCenter)
    {
        //Если в блоков всего 1, перестраиваем и выходим
        if (Blocks.Count == 1)
        {
            Blocks[0].Redraw();
            return;
        }

        // Coordinates are truncated; a centre of (5.7, 2, 3) gives x 4..6, y 1..3 and z 2..4, and
        // cells outside the grid or owned by another building are skipped.
        int xStart = ((int) updateAreaCenter.x) - 1;
        int xEnd = xStart + 2;
        int yStart = ((int) updateAreaCenter.y) - 1;
        int yEnd = yStart + 2;
        int zStart = ((int) updateAreaCenter.z) - 1;
        int zEnd = zStart + 2;

        for (int x = xStart; x <= xEnd; x++)
        {
            for (int y = yStart; y <= yEnd; y++)
            {
                for (int z = zStart; z <= zEnd; z++)
                {
                    if (BuildController.isInsideGrid(new Vector3(x, y, z)))
                    {
                        if ((BuildController.Blocks[x, y, z] != null) &&
                            (BuildController.Blocks[x, y, z].Building == this))
                            BuildController.Blocks[x, y, z].Redraw();
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty building gives 0.
    /// </summary>
    private int getHighPoint()
    {
        int highPoint = 0;

        for (int i = 0; i < Blocks.Count; i++)
        {
            // Also re-points each block at this building, which covers blocks added through Add,
            // as Add does not set Block.Building.
            Blocks[i].Building = this;

            //Определяем максимальную высоту среди всех элементов структуры
            if (Blocks[i].Y > highPoint)
                highPoint = Blocks[i].Y;
        }
        return highPoint;
    }

    /// <summary>
    /// Records a new height only above both the stored record and 1; during the init state the
    /// record is updated but nothing is published.
    /// </summary>
    public void ApproveHighPoint()
    {
        if (HighPoint > approovedHighPoint && HighPoint > 1)
        {
            approovedHighPoint = HighPoint;
            if (StateController.CurrentState == State.init)
            {
                return;
            }

            EventAggregator.NewHighPoint.Publish(World.CurrentCity.Name, approovedHighPoint);
        }
    }

    public void ApproveHighPointShady() // method without analytic, to base hight in calculation purposes
    {
        if (HighPoint > approovedHighPoint && HighPoint > 1)
        {
            approovedHighPoint = HighPoint;
        }
    }

#region Delete structure handling

    /// <summary>
    /// An empty building is destroyed, during init nothing else is done, a block with one base link
    /// only triggers a refresh, and otherwise the rest is split by connectivity.
    /// </summary>
    public void OnBlockDelete(Block block)
    {
        Blocks.Remove(block);

        // The building destroys itself when its last block goes.
        if (Blocks.Count == 0)
        {
            Destroy();
            return;
        }
        if (StateController.CurrentState == State.init)
        {
            return; //мы в процессе загрузки игры
        }

        if (block.BaseLinks.Count == 1) //удалили элемент, на котором контроллер ставил и обновлял текст
        {
            onBlockChange(block.Pos);
            Dashboard.IdleFieldGO.SetActive(false);
        }
        else
        {
            // The height before the split is handed to every detached building as its starting
            // HighPoint and Lvl.
            int prevBuildingHigh = HighPoint;

            List<List<Block>> res = getDetachedStructures(block);
          
            // cashedBranchId and isChecked were set during the walk; they are reset on every
            // block, detached ones included, so the next split starts clean.
            for (int i = 0; i < Blocks.Count; i++)
            {
                Blocks[i].cashedBranchId = -1;
                Blocks[i].isChecked = false;
            }

            for (int j = 0; j < res.Count; j++)
            {
                for (int i = 0; i < res[j].Count; i++)
                {
                    // A branch's blocks leave this building; blocks in destroyed branches were
                    // never returned and so stay here.
                    Blocks.Remove(res[j][i]);
                }

                Block first = res[j][0];

                Building building = Block.GetNewBuilding(first); //создали новый building

                // The first block already belongs to the new building, so it is taken off the list
                // before the rest are added.
                res[j].Remove(first);

                for (int i = 0; i < res[j].Count; i++)
                {
                    building.Add(res[j][i]);
                }

                // The Currency setter builds the new dashboard and collect amount; IsDetached
                // makes the following onBlockChange redraw every block.
                building.Currency = first.PrevBuildingSpec;
                building.IsDetached = true;
                building.DisplayBlocks(true);
                building.HighPoint = prevBuildingHigh;
                building.Lvl = prevBuildingHigh;
                building.onBlockChange(block.Pos);
            }

            // If every remaining block went into detached branches, nothing is left here.
            if (Blocks.Count == 0)
            {
                Destroy();
            }
            else
            {
                onBlockChange(block.Pos);
            }
        }
    }
#endregion

    /// <summary>
    /// Working state of a split, shared between getDetachedStructures and the Block callbacks
    /// below; it is rebuilt on each call.
    /// </summary>
    private List<Block>[] resultBranches;
    public List<Block> BlocksToAdd;
    private List<Block> BlocksToRemove;
    private List<Block>[] currentIterationBranches;

    /// <summary>
    /// Starts one branch per base link of the removed block, each seeded with that neighbour, and
    /// grows them in passes until mustBreak; three links give three branches, and branches set to
    /// null by DestroyBranch are left out of the result.
    /// </summary>
    private List<List<Block>> getDetachedStructures(Block block)
    {
        int branchesCount = block.BaseLinks.Count;
        resultBranches = new List<Block>[branchesCount];
        currentIterationBranches = new List<Block>[branchesCount];
        BlocksToAdd = new List<Block>();
        BlocksToRemove = new List<Block>();

        for (var i = 0; i < branchesCount; i++)
        {
            resultBranches[i] = new List<Block>();
            currentIterationBranches[i] = new List<Block>();
            currentIterationBranches[i].Add(block.BaseLinks[i]);
            // The neighbour's link back to the removed block is cut so that the walk cannot pass
            // through it.
            block.BaseLinks[i].BaseLinks.Remove(block);
        }

        block.BlockLinks.Clear();
        int packageNumber = 0;

        // In each pass, every block at a branch's frontier is checked; the changes it queues are
        // applied only after that branch's pass, so the frontier list is not changed while it is
        // being iterated.
        while (!mustBreak())
        {
            for (int i = 0; i < branchesCount; i++)
            {
                var curBlockList = currentIterationBranches[i];

                for (int j = 0; j < curBlockList.Count; j++)
                {
                    curBlockList[j].CheckCoherence(i);
                }

                for (int j = 0; j < BlocksToRemove.Count; j++)
                {
                    currentIterationBranches[i].Remove(BlocksToRemove[j]);
                }
                BlocksToRemove.Clear();

                for (int j = 0; j < BlocksToAdd.Count; j++)
                {
                    currentIterationBranches[i].Add(BlocksToAdd[j]);
                }
                BlocksToAdd.Clear();
            }
            packageNumber++;
        }


        List<List<Block>> nonDestroyedBranches = new List<List<Block>>();
        for (int i = 0; i < branchesCount; i++)
        {
            if (resultBranches[i] != null)
                nonDestroyedBranches.Add(resultBranches[i]);
        }

        return nonDestroyedBranches;
    }


    /// <summary>
    /// The walk stops when every branch has been destroyed or no frontier has blocks left; with
    /// three branches, two destroyed and four blocks still in frontiers, branchesCount is 1 and
    /// potentialBlockCount is 4, so it continues.
    /// </summary>
    private bool mustBreak()
    {
        int branchesCount = resultBranches.Length;
        int potentialBlockCount = 0;

        for (int i = 0; i < resultBranches.Length; i++)
        {
            potentialBlockCount += currentIterationBranches[i].Count;

            if (resultBranches[i] == null)
            {
                //если ветка уничтожена, уменьшаем количество веток
                branchesCount--;
            }
        }

        //если все ветки объединились или в каждой ветке проверили все блоки выходим из цикла,
        return branchesCount == 0 || potentialBlockCount == 0;
    }

    /// <summary>
    /// Both branches passed in are dropped from the result, so their blocks stay in this building.
    /// </summary>
    public void DestroyBranch(int branchIdA, int branchIdB)
    {
        resultBranches[branchIdA] = null;
        resultBranches[branchIdB] = null;
    }

    public bool IsBranchDestroyed(int branchId)
    {
        return resultBranches[branchId] == null;
    }

    /// <summary>
    /// The block's cashedBranchId must point at a branch that has not been destroyed.
    /// </summary>
    public void AddToResultBranch(Block block)
    {
        resultBranches[block.cashedBranchId].Add(block);
    }

    public void RemoveBlock(Block block)
    {
        BlocksToRemove.Add(block);
    }

    public void AddBlock(Block block)
    {
        BlocksToAdd.Add(block);
    }

    #endregion

    /// <summary>
    /// The GameObject is only deactivated, not destroyed; clearing Blocks and unsubscribing means
    /// later build-state events no longer reach this building.
    /// </summary>
    public virtual void Destroy()
    {
        if (Dashboard != null)
        {
            Dashboard.Dispose();
            Dashboard = null;
        }

        GO.SetActive(false);
        Blocks.Clear();
        EventAggregator.BuildStateStarted.Unsubscribe(onBuildStateStarted);
        EventAggregator.BuildStateEnded.Unsubscribe(onBuildStateEnded);
    }

    public Vector3 GetAveragePos()
    {
        var sum = Vector3.zero;
        var count = 0;
        foreach (var block in Blocks)
        {
            sum += block.Pos;
            count++;
        }

        return new Vector3(sum.x / count, sum.y / count, sum.z / count);
    }

    /// <summary>
    /// The amount is HighPoint squared times block count times base revenue times the wallet
    /// multiplier, and Hard currency uses 1; height 3, 4 blocks, base 10 and multiplier 1.5 give
    /// 9*4*10*1.5 = 540.
    /// </summary>
    public virtual void SetCollectAmount()
    {
        float buildMultiplier = 1f;
        if (Currency != Currency.Hard)
        {
            buildMultiplier = World.CurrentCity.Bank.GetWallet(Currency).SpecRevenueMultiplier;
        }
        CollectAmount = (int) (Math.Pow(HighPoint, 2)*Blocks.Count * Specialization.BaseRevenue* buildMultiplier);
        setCollectTime(CollectAmount);
    }

    /// <summary>
    /// Amount per second of collect time, truncated to a whole number; 540 over 30 seconds gives
    /// 18.
    /// </summary>
    public float Revenue
    {
        get { return (long)(CollectAmount/CollectTime); }
    }

    public virtual long GetPrice(int baseBuildPrice = 0)
    {
        // A zero argument means the specialization's base price is used.
        if (baseBuildPrice == 0) {
            baseBuildPrice = Specialization.BaseSettingPrice;
        }

        // Each factor is truncated separately, so fractional parts are lost before multiplying;
        // e^2 ≈ 7.39 becomes 7. The product is a long, as money is.
        return (long) baseBuildPrice
               * (long) Math.Pow(Math.E, HighPoint)
               * Blocks.Count
               * (int) Math.Pow(BuildController.HouseBuildingList.Count*settings.BuildingsCountWeight + 1,
                   settings.BuildingPower)
               * (int) Math.Pow(BuildController.BlocksCount*settings.BlocksCountWeight + 1,
                   settings.BlockPower);
    }

    /// <summary>
    /// Blocks are unbatched so that the full redraw from the zero position is visible, and then
    /// merged again before the jump animation.
    /// </summary>
    public void OnSpecializationChanged()
    {
        UnbatchBlocks(BatchLog.Placemant.OnSpecializationChanged);
        onBlockChange(Vector3.zero);
        BatchBlocks(BatchLog.Placemant.OnSpecializationChanged);
        JumpUp();
        EventAggregator.SpecializationAssigned.Publish(
            World.CurrentCity.Name, Specialization.ItemName, 
            Blocks.Count);
    }

    public void JumpUp()
    {
        if (animation.isPlaying)
        {
            animation.Stop();
        }

        animation.Play(onBuildAnim);
    }

    /// <summary>
    /// The IsDetached and IsCurrencyChanged flags last for one update: they force a single full
    /// redraw and are then cleared.
    /// </summary>
    private void Update()
    {
        int lvlOfParent = Lvl;
        Lvl = HighPoint;

        if (Lvl != lvlOfParent || 
            localUpdatePos == Vector3.zero || 
            IsDetached ||
            IsCurrencyChanged)
        {
            if (IsDetached)
                IsDetached = false;
            if (IsCurrencyChanged)
                IsCurrencyChanged = false;
            UpdateBlocks();
           return;
        }
        UpdateBlocksLocally(localUpdatePos);
    }

    #region building Instantiate methods

    /// <summary>
    /// The prefab is made only on the first call, chosen by currency, and later calls only move the
    /// dashboard and set its currency.
    /// </summary>
    public virtual void DrawDashBoard(Currency cur)
    {
        if (Dashboard == null) //первый раз создаем dashboard
        {
            string boardType = cur != Currency.Hard ? "Building" : "Hard";

            
            DashboardGO = Util.instantiate(
                string.Format("Prefabs/Objects/UiObjects/Dashboards/{0}_Dashboard", boardType),
                GO.transform.position,
                Vector3.one
            );

            DashboardGO.transform.SetParent(GO.transform);
            Dashboard = DashboardGO.GetComponent<BuildingDashboard>();
            Dashboard.Initialize(this);
            Dashboard.IdleFieldGO.SetActive(true);
        }
        //устанавливаем позцию поля дешборда по ценру блоков в структуре минус его высота
        DashboardGO.transform.position = GO.transform.position + DashboardOffset;
        Dashboard.SetCurrency(currency);
    }

    #endregion

    private void displayMesh(bool value) //отображение батча
    {
        for (int i = 0; i < chanks.Length; i++)
        {
            chanks[i].GetComponent<MeshRenderer>().enabled = value;
        }
    }

    /// <summary>
    /// The old chunks are destroyed only here, after the new ones exist; UnbatchBlocks merely hides
    /// them.
    /// </summary>
    public void BatchBlocks(BatchLog.Placemant placement)
    {
        BatchLogs.Add(new BatchLog(placement, BatchTypes.Batch));
        if (isBatched) return;

        var oldChanks = chanks;

        chanks = MeshTools.Batch(blocksContainer, batchContainer);

        if (oldChanks != null)
        {
            foreach (var chank in oldChanks)
            {
                GameObject.Destroy(chank);
            }
        }

        DisplayBlocks(false);
        isBatched = true;
    }

    public void DisplayBlocks(bool value) //показать исходные блоки
    {
        //пробегаем по мэш коллайдерам структуры и включаем\выключаем их
        for (int i = 0; i < Blocks.Count; i++)
        {
            Blocks[i].DisplayBlock(value);
        }
    }

    /// <summary>
    /// Does nothing and logs nothing when the building is not batched.
    /// </summary>
    public void UnbatchBlocks(BatchLog.Placemant placement)
    {
        if (!isBatched)
            return;
        BatchLogs.Add(new BatchLog(placement, BatchTypes.UnBatch));
        displayMesh(false);
        DisplayBlocks(true);

        isBatched = false;
    }

    /// <summary>
    /// The batch container holds the Animation component, so JumpUp moves the merged mesh and not
    /// the individual blocks.
    /// </summary>
    private void createContainers()
    {
        batchContainer = new GameObject("batchedObjectContainer", typeof (Animation));
        batchContainer.transform.SetParent(GO.transform, false);
        animation = batchContainer.GetComponent<Animation>();
        animation.clip = referenceAnimation.clip;
        // The clip is added under the name that JumpUp plays.
        animation.AddClip(referenceAnimation.clip, onBuildAnim);

        blocksContainer = new GameObject("Blocks");
        blocksContainer.transform.SetParent(GO.transform, false);
    }

    public virtual void OnSuccessfulBuild()
    {
        BatchBlocks(BatchLog.Placemant.onSeccesBuild);
        ApproveHighPoint();
        JumpUp();
    }

    public void SetParentFor(GameObject block)
    {
        block.transform.SetParent(blocksContainer.transform);
    }

    private void onBuildStateStarted()
    {
        Dashboard.IdleFieldGO.SetActive(false);
    }

    private void onBuildStateEnded()
    {
        if (Dashboard == null)
            return;
        Dashboard.IdleFieldGO.SetActive(true);
    }

    protected void tint(bool value)
    {
        if (chanks == null)
        {
            return;
        }
        for (int i = 0; i < chanks.Length; i++)
        {
            chanks[i].GetComponent<MeshRenderer>().material = value ? tintedMaterial : defMaterial;
        }
    }
}
