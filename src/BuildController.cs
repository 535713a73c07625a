/*
 * Places and moves blocks on a 3D grid from mouse or touch input, choosing what to do each frame
 * from the global state machine. In idle state a press raycasts to the block under the pointer and
 * tracks hold time and drag. A long enough hold deletes that block, recreates an object of the
 * same type at its cell and switches to build state. In build state the object is deleted and
 * recreated whenever the rounded pointer cell changes. When build state ends the object is either
 * built, which charges the price, or rejected with a deny reason. Static fields hold the grid
 * size, the block and road arrays and the building lists that other code shares, and BatchLog
 * pairs a placement tag with a batch type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Singleton;

public class BuildController : Singleton<BuildController>
{
    #region
    /// <summary>
    /// Builds a new list on every read, markets first and then houses, so adding to the result
    /// leaves both static lists unchanged; when any house exists, the last element is the last
    /// house.
    /// </summary>
    public static List<Building> BuildingList
    {
        get
        {
            var buildingList = new List<Building>();

            foreach (MarketBuilding marketBuilding in MarketBuildingList)
            {
                buildingList.Add(marketBuilding);
            }

            foreach (Building house in HouseBuildingList)
            {
                buildingList.Add(house);
            }

            return buildingList;
        }
    }

    public static List<Building> HouseBuildingList = new List<Building>();
    public static List<MarketBuilding> MarketBuildingList = new List<MarketBuilding>();
    /// <summary>
    /// While false, the next defineDrag call records the pointer's screen and ground positions as
    /// the drag origin; release, ClearCachedMousePos and a fully decayed drag all set it back to
    /// false.
    /// </summary>
    public static bool hasMousePositionCached = true;
    #endregion
    public State _DebugState;
    private EconomyController economy;
    private ProgressController progress;
    private LongTapController longTap;

    private static Settings settings;

    public static int GridX;
    public static int GridY;
    public static int GridZ;

    public static Blocks Blocks;
    public static int BlocksCount;
    public static Road[,] Roads;

    /// <summary>
    /// Kept in step with currentGridObject by the setter and by DisposeCurrentGridObject; most
    /// methods check this flag before touching CurrentGridObject.
    /// </summary>
    public bool IsCurrentGridObjectDisposed = true;
    private GridObject currentGridObject;
    public GridObject CurrentGridObject
    {
        get => currentGridObject;
        // A null assignment is logged and ignored, so the previous object and the flag stay as
        // they were; DisposeCurrentGridObject is the way to clear the object.
        set
        {
            if (value == null)
            {
                Debug.LogException(new NullReferenceException("GridObject reference exception"));
                return;
            }
            currentGridObject = value;
            IsCurrentGridObjectDisposed = false;
        }
    }
    public void DisposeCurrentGridObject()
    {
        currentGridObject = null;
        IsCurrentGridObjectDisposed = true;
    }

    private Building previousBlockParent;

    private GridObject lastBuildedObject;
    public GridObject LastBuildedObject
    {
        get
        {
            // Until something has been built here, falls back to the last block of the last
            // building in BuildingList.
            if (lastBuildedObject == null)
            {
                return BuildingList.GetLast().Blocks.GetLast();
            }
            else
            {
                return lastBuildedObject;
            }
        }
        set
        {
            lastBuildedObject = value;
        }
    }

    private Camera mainCamera;

    public static Vector3 currentPos;
    public static Vector3 cachedPos;
    private Vector3 cachedIdlePos;
    /// <summary>
    /// Lifts a ground hit by half a cell before rounding, so the pointer selects the cell above the
    /// hit point rather than the ground itself.
    /// </summary>
    private const float GroundDetectionOffset = 0.5f;

    public RaycastHit levelHit;
    public RaycastHit HitOnGround;

    /// <summary>
    /// The first three hold layer indices, not bit masks; only compositeMask is a mask, built in
    /// Start.
    /// </summary>
    private int AreaLayerMask;
    private int InputAggregatorMask;
    private int IgnoreRaycastCustomMask;
    private int compositeMask;

    private float currentHoldTime;

    #region navigation & editing state
    private static bool navigationEnabled = true;
    /// <summary>
    /// Both the local flag and the tutorial unlock must be true; the setter changes only the local
    /// flag.
    /// </summary>
    public static bool NavigationEnabled
    {
        get => navigationEnabled
        && TutorialModel.Instance.IsNavigationUnlocked;
        set => navigationEnabled = value;
    }

    private static bool editingEnabled = true;
    public static bool EditingEnabled
    {
        get => editingEnabled
            && TutorialModel.Instance.IsEditingUnlocked;
        set => editingEnabled = value;
    }
    #endregion

    Vector3 cachedMouseCanvasPosition = Vector3.zero;
    Vector3 cachedMouseWorldPosition = Vector3.zero;
    Vector3 MouseWorldPosition = Vector3.zero;
    /// <summary>
    /// World-space offset from the drag origin to the current ground point; it is static so other
    /// code can read it, and reduceDrag decays it.
    /// </summary>
    public static Vector3 Drag;

    public static ObjectTypes selectedItemType;

    static Currency selectedSpecialization;

    void Start()
    {
        settings = Settings.Instance;
        economy = EconomyController.Instance;
        progress = ProgressController.Instance;
        longTap = FindObjectOfType<LongTapController>();

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        currentHoldTime = 0f;

        AreaLayerMask = LayerMask.NameToLayer("Ground");
        InputAggregatorMask = LayerMask.NameToLayer("InputAggregator");
        IgnoreRaycastCustomMask = LayerMask.NameToLayer("IgnoreRayCastCustom");
        // Clears the bits of three layers, so the pointer ray reaches blocks and ground but passes
        // through the input plane that defineDrag casts against on its own.
        compositeMask = ~(1 << InputAggregatorMask |
                          1 << IgnoreRaycastCustomMask |
                          1 << LayerMask.NameToLayer("Ignore Raycast"));

        EventAggregator.BuildStateStarted.Subscribe(onBuildStateStarted);
        EventAggregator.BuildStateEnded.Subscribe(onBuildStateEnded);
    }

    void onBuildStateStarted()
    {
        NavigationEnabled = false;
    }

    /// <summary>
    /// Navigation comes back first, then the object being moved is committed or rejected.
    /// </summary>
    void onBuildStateEnded()
    {
        NavigationEnabled = true;
        tryBuildAnObject();
    }

    void Update()
    {
        // State handling runs before reduceDrag, so a drag set during this frame is decayed in the
        // same frame.
        HandleState();
        reduceDrag();
    }

    /// <summary>
    /// Runs only in debug builds; adds a large fixed amount to every currency globally and to each
    /// wallet of the current city's bank.
    /// </summary>
    public void CheatAlotMoney()
    {
        if (Debug.isDebugBuild)
        {
            foreach(Currency currency in Enum.GetValues(typeof(Currency)))
                economy.ChangeGlobal(1000000000, currency, true);

            foreach (Wallet wallet in World.CurrentCity.Bank.Wallets)
                economy.Change(1000000000, wallet.Currency, true);
        }
    }

    #region debug rayCast
    void debugRayCast()
    {
        if (levelHit.transform.tag != "Ground")
        {
            // The block's cell comes from the hit transform's position truncated to integers;
            // ground hits are skipped.
            var block = Blocks[(int)levelHit.transform.position.x,
                                          (int)levelHit.transform.position.y,
                                          (int)levelHit.transform.position.z];

            Debug.Log($"Block Relation is: {block.Relation}");
            Debug.Log($"BlockList Count = {block.Building.Blocks.Count}");
            // Each "@" is replaced with "@" plus a newline, so every neighbour is printed on its
            // own line.
            Debug.Log(("Relations:@LeftBlock = "
                + block.LeftBlock + "@RightBlock = "
                + block.RightBlock + "@ForwardBlock = "
                + block.ForwardBlock + "@BackwardBlock = "
                + block.BackwardBlock + "@")
                    .Replace("@", "@" + Environment.NewLine));

            Debug.Log($"DoorWallIndex is {block.DoorWallIndex}");
            Debug.Log($"AvailableSidesList.Count is {block.Materializer.AvailableSidesList.Count}");
            foreach (var side in block.Materializer.AvailableSidesList)
            {
                Debug.Log("wallside " + side);
            }
            Debug.Log($"Is Tile Narrow : {block.Materializer.isTileNarrow}");
            Debug.Log($"Rotation is :{block.Rot}");
            Debug.Log($"DecorList.Count is :{block.decore.Count}");
            Debug.Log($"block Rot is: {block.Rot}");
            Debug.Log($"Specialization is : {block.Building.Currency}");
            Debug.Log($"Block assets is {block.environmentAssets.Count}");
            Debug.Log($"BlockLinks count is {block.BlockLinks.Count}");
        }
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Must run before any Blocks indexing or isInsideGrid call. It replaces both arrays, which
    /// drops every existing block reference, and clears the current object. Roads span only x and
    /// z.
    /// </summary>
    public void Initialize(Vector3 GridSize)
    {
        GridX = (int)GridSize.x;
        GridY = (int)GridSize.y;
        GridZ = (int)GridSize.z;

        Blocks = new Blocks(GridX, GridY, GridZ);
        Roads = new Road[GridX, GridZ];

        DisposeCurrentGridObject();
    }

    /// <summary>
    /// Returns null for any type without a case; when CreateObject stores that through the
    /// CurrentGridObject setter, the null is logged and the previous object is kept.
    /// </summary>
    public GridObject GetObjectType(ObjectTypes type, Vector3 pos)
    {
        switch (type)
        {
            case ObjectTypes.HouseBlock:
                return new HouseBlock(pos, type);

            case ObjectTypes.WallBlock:
                return new WallBlock(pos, type);

            case ObjectTypes.MarketBlock:
                return new MarketBlock(pos, type);

            case ObjectTypes.DecoreObject:
                return new DecoreObject(pos);

            default:
                Debug.Log("Wrong object type:" + type);
                return null;
        }
    }
    #endregion

    void HandleState()
    {
        // States other than build, idle and ui do nothing here.
        switch (StateController.CurrentState)
        {
            case State.build:
                BuildState();
                break;
            case State.idle:
                IdleState();
                break;
            case State.ui:
                UiState();
                break;
        }
    }

    #region States
    /// <summary>
    /// rayCast changes currentPos only on a hit, and the object is rebuilt only when the cell
    /// changes, so holding still costs nothing; release switches the state to idle.
    /// </summary>
    void BuildState()
    {
        rayCast();

        if (cachedPos != currentPos)
        {
            cachedPos = currentPos;
            moveGridObj();
        }

        if (Input.GetMouseButtonUp(0))
        {
            StateController.CurrentState = State.idle;
        }
    }

    /// <summary>
    /// The old object is deleted before the new one is created, so two objects never overlap. If
    /// the new cell is outside the grid or on a level bound, CreateObject disposes the object and
    /// the method stops before any event, asset or market update.
    /// </summary>
    void moveGridObj()
    {
        if (!IsCurrentGridObjectDisposed)
        {
            CurrentGridObject.Delete();
        }

        CreateObject(currentPos);

        if (IsCurrentGridObjectDisposed)
            return;

            EventAggregator.BlockMoved.Publish();

        // The quality setting chooses between storeEnvironmentAssets and the single-asset
        // storeEnvironmentAsset.
        if (QualityManager.IsRoadUpdatable)
        {
            CurrentGridObject.storeEnvironmentAssets();
        }
        else
        {
            CurrentGridObject.storeEnvironmentAsset();
        }

        if (QualityManager.DoBlocksAnimates)
        {
            CurrentGridObject.Anim.onBlockMoved();
        }

        batchPrevBuilding();
        UpdateMarketBuildingRegions();
    }
    
    void IdleState()
    {
        if (Input.GetMouseButton(0))
        {
            rayCast();
            cacheObjectUnderMouse();
            defineDrag();

            if (levelHit.transform == null)
                return;

            // A pickup needs a block hit, a hold longer than HoldTime plus HoldDelayTime, editing
            // enabled and an unlocked building. For example, with 0.5 and 0.2 the hold must pass
            // 0.7 seconds.
            if (levelHit.transform.tag == "Block" && currentHoldTime > (settings.HoldTime + settings.HoldDelayTime) 
                && EditingEnabled && !(CurrentGridObject as Block).Building.IsLocked)
            {
                    currentHoldTime = 0;

                selectedItemType = CurrentGridObject.Type;

                if(CurrentGridObject is Block)
                {
                    selectedSpecialization = 
                        (CurrentGridObject as Block).Building.Currency;
                }

                cachedIdlePos = CurrentGridObject.Pos;

                // The block is removed and a fresh object of the same type is created at the same
                // cell, which becomes the object being moved. Selected type and specialization are
                // set first because CreateObject and SelectedSpecialization read them.
                CurrentGridObject.Delete();
                    CreateObject(cachedIdlePos);

                    StateController.CurrentState = State.build;
                    // Refunds the soft-currency build price, because buildAnObject charges it
                    // again when the block is dropped successfully.
                    economy.Change(economy.PriceToBuild, 
                        Currency.Soft, true);

                EventAggregator.BlockMoved.Publish();

                    longTap.IsLongTapPressing = false;

                UiController.Instance.DisplayBin();
            }
        }


        // Release resets hold and caching; a short tap on a block opens either the building's
        // dashboard or its building screen.
        if (Input.GetMouseButtonUp(0))
        {
            longTap.IsLongTapPressing = false;
            hasMousePositionCached = false;

            currentHoldTime = 0;

            if (!IsCurrentGridObjectDisposed)
            {
                // A tap means the pointer stayed within TapRadiusThreshold screen pixels of where
                // the press started.
                if (!isTapThresholdExceeded() &&
                    CurrentGridObject is Block)
                {
                    var block = CurrentGridObject as Block;
                    var building = block.Building;

                    // A collected, non-automated, unlocked dashboard takes the tap first.
                    // Otherwise a house block opens the building window when the screen is
                    // unlocked or the building is locked, and only if the screen controller has
                    // content.
                    if (building.Dashboard.IsCollected
                    && !building.Dashboard.IsAutomated
                    && !building.IsLocked)
                    {
                        building.Dashboard.OnBuildingPressed();
                    }
                    else if (block is HouseBlock)
                    {
                        if (TutorialModel.Instance
                            .IsBuildingScreenUnlocked 
                                || building.IsLocked)
                        {
                            if (!BuildingScreenController
                                .Instance.IsEmpty)
                            {
                                displayBuildingScreen(building);
                            }
                        }
                    }
                }

                // The object under the pointer is always dropped on release, so the next press
                // starts fresh.
                DisposeCurrentGridObject();
            }
        }
    }
    void displayBuildingScreen(Building building)
    {
        // Opened is published before the window is shown.
        building.Opened.Publish();

        UiController.ShowWindow(
            WindowName.Building,
            building
        );
    }

    void UiState()
    {

    }
    #endregion

    /// <summary>
    /// When the moving block leaves a building that still has blocks, that building is batched. The
    /// block's current building then becomes previousBlockParent, so each building is batched once
    /// on leaving it. This needs the current object to be a Block.
    /// </summary>
    void batchPrevBuilding()
    {
        if (previousBlockParent != null)
        {
            if (((CurrentGridObject as Block).Building != previousBlockParent) && (previousBlockParent.Blocks.Count > 0))
            {
                previousBlockParent.BatchBlocks(BatchLog.Placemant.batchPrevBuildingWhileBuildMode);
            }
        }

        if(!IsCurrentGridObjectDisposed)
            previousBlockParent = (CurrentGridObject as Block).Building;
    }

    /// <summary>
    /// Both outcomes end the same way: assets are stored, the object is disposed,
    /// previousBlockParent is cleared and market regions are refreshed.
    /// </summary>
    private void tryBuildAnObject()
    {
        if (IsCurrentGridObjectDisposed)
            return;

        if (CurrentGridObject.Licence.IsAllowed)
            buildAnObject();
        else
            DenyToPlace(CurrentGridObject.Licence.DenyReason);

        currentHoldTime = 0;

        CurrentGridObject.storeEnvironmentAssets();

        DisposeCurrentGridObject();
        previousBlockParent = null;

        UpdateMarketBuildingRegions();
    }

    void buildAnObject()
    {
        // The price is taken before OnBuildSuccess, and the object is recorded as
        // LastBuildedObject before BlockBuilded is published.
        economy.Change(-economy.PriceToBuild, Currency.Soft, true);
        CurrentGridObject.OnBuildSuccess();

        LastBuildedObject = CurrentGridObject;

        EventAggregator.BlockBuilded.Publish();
    }

    /// <summary>
    /// Removes the rejected object, publishes the reason and batches the building the block was
    /// last moving through, if that building still has blocks.
    /// </summary>
    public void DenyToPlace(Build.DenyReasons denyReason)
    {
        if (!IsCurrentGridObjectDisposed)
        {
            Debug.Log("Delete CURRENT GRID OBJECT");
            CurrentGridObject.Delete();
        }

        EventAggregator.BlockForbidden.Publish(denyReason);

        if (previousBlockParent != null && previousBlockParent.Blocks.Count > 0)
        {
            previousBlockParent.BatchBlocks(BatchLog.Placemant.batchPrevBuildingWhileBuildMode);
        }

        Debug.Log("Forbid");
    }

    /// <summary>
    /// Resets the drag origin to the current pointer and the last ground hit. Clearing
    /// hasMousePositionCached still makes the next defineDrag call record the origin again.
    /// </summary>
    public void ClearCachedMousePos()
    {
        Drag = Vector3.zero;
        hasMousePositionCached = false;

        cachedMouseCanvasPosition = Input.mousePosition;
        cachedMouseWorldPosition = HitOnGround.point;
    }
    #region Mouse Position
    /// <summary>
    /// Takes the cell from the hit transform's position truncated to integers; an empty or
    /// out-of-grid cell leaves no current object, or the previous one when out of grid.
    /// </summary>
    private void cacheObjectUnderMouse()
    {
        if (levelHit.transform == null)
            return;

        var pos = levelHit.transform.position;

        if (!isInsideGrid(pos))
            return;

        var block = Blocks[(int)pos.x, (int)pos.y, (int)pos.z];

        if (block != null)
        {
            CurrentGridObject = block;
        }
        else
        {
            DisposeCurrentGridObject();
        }
    }

    /// <summary>
    /// Strict comparison in screen pixels: with a threshold of 10, a move of (6,8) has length 10
    /// and still counts as a tap.
    /// </summary>
    public bool isTapThresholdExceeded()
    {
        if (Vector3.Magnitude(Input.mousePosition - cachedMouseCanvasPosition) > settings.TapRadiusThreshold)
        {
            return true;
        }
        return false;
    }

    void rayCast()
    {
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        // The ray reaches 100 units; on a miss currentPos keeps its last value.
        if (Physics.Raycast(ray, out levelHit, 100, compositeMask))
        {
            if (settings.canDebugRayCast)
            {
                debugRayCast();
            }
            currentPos = getPointerGridPos(levelHit);
        }
    }

    /// <summary>
    /// While a market is being placed, every market redraws its effect areas and notifies the
    /// houses it boosts; otherwise markets only recheck their areas.
    /// </summary>
    void UpdateMarketBuildingRegions()
    {
        if (selectedItemType == ObjectTypes.MarketBlock)
        {
            foreach (var market in MarketBuildingList)
            {
                market.ClearEffectAreas();
                market.CheckAndDrawAreas();
                foreach (HouseBuilding house in market.BoosterBuildingList)
                {
                    house.OnMarketBuildingEnter();
                }
            }
        }
        else
        {
            foreach (var market in MarketBuildingList)
            {
                market.CheckAreas();
            }
        }
    }

    /// <summary>
    /// Casts a second ray against the input-aggregator layer only, to get a ground point that
    /// blocks cannot hide. Drag is origin minus current, so moving the pointer one way gives a drag
    /// in the opposite direction. Hold time grows only while the pointer stays within the tap
    /// radius.
    /// </summary>
    void defineDrag()
    {
        bool isHitTouched = false;

        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out HitOnGround, 100, (1 << InputAggregatorMask)))
        {
            isHitTouched = true;
        }

        // On the first frame of a press, the screen position and, if the plane was hit, the world
        // position become the drag origin.
        if (!hasMousePositionCached)
        {
            hasMousePositionCached = true;

            cachedMouseCanvasPosition = Input.mousePosition;

            if (isHitTouched)
                cachedMouseWorldPosition = HitOnGround.point;
        }

        // With navigation off, neither drag nor hold time is updated.
        if(!NavigationEnabled)
            return;

        if (isHitTouched)
            MouseWorldPosition = HitOnGround.point;

        Drag = cachedMouseWorldPosition - MouseWorldPosition;

        Vector3 canvasDrag = cachedMouseCanvasPosition - Input.mousePosition;
        float canvasDragMagnitude = canvasDrag.magnitude / Screen.width;

        if (!isTapThresholdExceeded())
        {
            currentHoldTime += Time.deltaTime;

            if (levelHit.transform == null)
                return;

            // Multi-touch on mobile counts as a gesture, not a long tap, though hold time has
            // already grown.
            if (Application.isMobilePlatform && (Input.touchCount > 1))
                return;

            var block = currentGridObject as Block;

            if (block != null)
            {
                // The long-tap indicator turns on once the hold passes HoldDelayTime over a block;
                // leaving the tap radius or moving off a block turns it off.
                if (currentHoldTime > settings.HoldDelayTime)
                {
                    if (currentHoldTime > 0f)
                    {
                        longTap.IsLongTapPressing = true;
                    }
                    else
                    {
                        longTap.IsLongTapPressing = false;
                    }
                }
            }
            else
            {
                longTap.IsLongTapPressing = false;
            }
        }
        else
        {
            longTap.IsLongTapPressing = false;
        }
    }

    /// <summary>
    /// While the button is held in idle, decay happens only on the press frame; otherwise the drag
    /// shrinks every frame. With a factor of 0.9, a drag of length 1 falls to about 0.098 after 22
    /// frames, is zeroed, and the origin is re-cached on the next press.
    /// </summary>
    void reduceDrag()
    {
        if(Input.GetMouseButton(0) &&
			StateController.CurrentState != State.ui &&
			StateController.CurrentState != State.build)
        {
			if(StateController.CurrentState != State.idle ||
				!Input.GetMouseButtonDown(0))
			{
			    return;
			}
        }

        Drag *= settings.DragReduceFactor;

        if (Drag.magnitude <= 0.1)
        {
            Drag = Vector3.zero;
            hasMousePositionCached = false;
        }
    }
    #endregion



    /// <summary>
    /// Ground hits are lifted half a cell, block hits step one cell along the face normal, roof
    /// hits use the roof's own cell, and other hits use the raw point; each axis is then rounded.
    /// For example, the top face of a block at (3,1,4) has normal (0,1,0), giving (3,2,4).
    /// </summary>
    Vector3 getPointerGridPos(RaycastHit hit)
    {
        string tag = hit.transform.tag;
        Vector3 hitPos;

        Transform hitTransform = hit.transform;

        if (hitTransform.CompareTag("Ground"))
        {
            hitPos = hit.point + (Vector3.up * GroundDetectionOffset);
        }
        else if (hitTransform.CompareTag("Block"))
        {
            hitPos = hitTransform.position + hit.normal;
        }
        else if (hitTransform.CompareTag("Roof"))
        {
            hitPos = hitTransform.position;
        }
        else
        {
            hitPos = hit.point;
        }

        return new Vector3(
            Mathf.Round(hitPos.x),
            Mathf.Round(hitPos.y),
            Mathf.Round(hitPos.z)
            );
    }

    bool isPlacedOnLevelBound()
    {
        if (levelHit.transform != null && levelHit.transform.tag == "LevelBound")
        {
            return true;
        }
        return false;
    }

    #region Spawn
    /// <summary>
    /// Builds an object of selectedItemType, so that field must be set before the call.
    /// </summary>
    public void CreateObject(Vector3 pos)
    {
        if (isInsideGrid(pos) && !isPlacedOnLevelBound())
        {
            CurrentGridObject = GetObjectType(selectedItemType, pos);
        }
        else
        {
            DisposeCurrentGridObject();
        }
    }

    /// <summary>
    /// Spawns a house at a free position every 0.05 seconds, starting after 0.1 seconds, until the
    /// invoke is cancelled.
    /// </summary>
    [ContextMenu("Debug Free Position")]
    public void _DebugFreePosition()
    {
        InvokeRepeating(nameof(_debugCreateBuilding),
                        0.1f,
                        0.05f);
    }

    void _debugCreateBuilding()
    {
        SpawnSingletone(GetFreePosition(),
                        Currency.Soft);
    }

    /// <summary>
    /// Picks random cells until one has an empty 3x3 neighbourhood, then casts a ray from (x,1,z)
    /// toward the camera offset and repeats while that ray hits anything within 255 units. One
    /// counter is shared by both loops, so about 100 tries in total end the search. On the limit
    /// the last candidate is returned anyway with a warning.
    /// </summary>
    public Vector3 GetFreePosition()
    {
        const int iterationLimit = 100;
        int currentIteration = 0;

        IntVector2 posForRay = IntVector2.Zero;
        Ray posRay = default;

        do
        {
            currentIteration++;

            if (currentIteration > iterationLimit)
                break;

            do
            {
                currentIteration++;
                if (currentIteration > iterationLimit)
                    break;

                posForRay = GetRandomPosition(isInSafeArea: true);
            }
            while (!isCellHasBuffer(posForRay));

            // The direction is the camera's offset from the controller, scaled, so the ray checks
            // whether anything stands between the cell and the camera's view.
            Vector3 direction = ((CameraController.Instance.MainCamera.transform.position - CameraController.Instance.transform.position) * 100);
            posRay = new Ray(new Vector3(posForRay.x, 1, posForRay.y), direction);

        } while (Physics.Raycast(posRay, 255));


        if (currentIteration > iterationLimit)
        {
            Debug.LogWarning("Iterations limit exceded");
            return new Vector3(posForRay.x, 1, posForRay.y);
        }

        return posRay.origin;
    }

    /// <summary>
    /// Checks the 3x3 cells around pos; any occupied cell fails the check. Positions outside the
    /// grid return true without any lookup.
    /// </summary>
    bool isCellHasBuffer(IntVector2 pos)
    {
        if (isInsideGrid(pos))
        {
            for (int i = pos.x - 1; i <= (pos.x + 1); i++)
            {
                for (int j = pos.y - 1; j <= (pos.y + 1); j++)
                {
                    if (Blocks.GetByPos(new IntVector2(i, j)) != null)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The safe area uses a border of 6 and up to 20 tries; otherwise the grid border offset is
    /// used with a single try. If no try fits, a random available cell is returned unchecked.
    /// </summary>
    IntVector2 GetRandomPosition(bool isInSafeArea = false)
    {
        var offset = isInSafeArea ? 6 : Settings.Instance.GridBordersOffset;
        int iterationLimit = !isInSafeArea ? 1 : 20;

        for (int i = 0; i < iterationLimit; i++)
        {
            var index = Rand.NextInSequence(0, World.CurrentCity.AvailableCells.Count - 1);

            if (isInsideGrid(World.CurrentCity.AvailableCells[index], offset))
            {
                return World.CurrentCity.AvailableCells[index];
            }
        }

        var PosIndex = Rand.NextInSequence(0, World.CurrentCity.AvailableCells.Count - 1);

        return World.CurrentCity.AvailableCells[PosIndex];
    }

    /// <summary>
    /// Stores cur as the selected specialization, then creates a house block and completes it
    /// directly, with no price and no licence check.
    /// </summary>
    public Block SpawnSingletone(Vector3 pos,
        Currency cur = Currency.Soft)
    {
        SelectedSpecialization = cur;

        var block = GetObjectType(ObjectTypes.HouseBlock, pos) as Block;
        block.OnBuildSuccess();

        return block;
    }

    public Block SpawnSingletone()
    {
        return SpawnSingletone(GetFreePosition(),
                               Currency.Soft);
    }
    #endregion

    #region Utils
    /// <summary>
    /// x and z must lie in [offset, size - offset) and y strictly between 0 and GridY - 1. For
    /// example, GridX 20 with offset 2 allows x from 2 to 17.
    /// </summary>
    public static bool isInsideGrid(Vector3 pos)
    {
        int offset = settings.GridBordersOffset;
        return (pos.x < GridX - offset) && (pos.x >= offset) &&
               (pos.y < GridY - 1) && (pos.y > 0f) &&
               (pos.z < GridZ - offset) && (pos.z >= offset);
    }

    /// <summary>
    /// The vector's y component is checked against GridZ, because it stands for the grid's z axis.
    /// </summary>
    public static bool isInsideGrid(IntVector2 pos)
    {
        int offset = settings.GridBordersOffset;
        return (pos.x < GridX - offset) 
            && (pos.x >= offset) 
            && (pos.y < GridZ - offset) 
            && (pos.y >= offset);
    }

    /// <summary>
    /// Returns Soft whenever there is no current object, whatever value was stored.
    /// </summary>
    public static Currency SelectedSpecialization
    {
        get
        {
            if (Instance.IsCurrentGridObjectDisposed)
                return Currency.Soft;

            return selectedSpecialization;
        }
        set => selectedSpecialization = value;
    }


    /// <summary>
    /// Same bounds as the settings-based overload, with the border offset given by the caller;
    /// GetRandomPosition uses it for its safe area.
    /// </summary>
    public static bool isInsideGrid(Vector3 pos, int offset)
    {
        return (pos.x < GridX - offset) && (pos.x >= offset) &&
               (pos.y < GridY - 1) && (pos.y > 0f) &&
               (pos.z < GridZ - offset) && (pos.z >= offset);
    }

    public static bool isInsideGrid(IntVector2 pos, int offset)
    {
        return (pos.x < GridX - offset) 
            && (pos.x >= offset) 
            && (pos.y < GridZ - offset) 
            && (pos.y >= offset);
    } 
    #endregion
}



/// <summary>
/// Records where a batch was requested and its batch type; this controller passes
/// batchPrevBuildingWhileBuildMode when it batches a building.
/// </summary>
public class BatchLog
{
    public BatchLog.Placemant Placement;
    public BatchTypes Type;

    public BatchLog(BatchLog.Placemant placement, BatchTypes type)
    {
        Placement = placement;
        Type = type;
    }

    public enum Placemant { onSeccesBuild, OnSpecializationChanged, batchPrevBuildingOnForbid, batchPrevBuildingWhileBuildMode, progressController, buildingUpdate, Init }
}
