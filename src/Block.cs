/*
 * Models one cell of a multi-block building on the shared grid. The constructor records the block
 * in BuildController.Blocks, links it to up to 16 neighbouring cells, classifies its shape
 * (Relation) from which of those cells are filled, and then AssignBuilding either starts a
 * building, joins the single adjacent one, or merges several into a new one. Draw uses the current
 * Relation and the building's currency or level to pick a Materializer. Ground-level blocks also
 * keep a square of roads around them; the constructor, OnBuildSuccess and Delete decide when those
 * roads are built or torn down, depending on QualityManager.IsRoadUpdatable and the current state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Build;
using BlockListExtensions;

/// <summary>
/// Класс, отвечающий за работу и отображение блоков
/// </summary>
public class Block : GridObject
{
    /// <summary>
    /// Взаимоотношения блоков
    /// </summary>
    public RelationType Relation;

    /// <summary>
    /// Блок в качестве выбранной клетки на нуле для префаба
    /// </summary>
    public GameObject EmptyBlock;

    /// <summary>
    /// Блок визуального оформления типа штор и т.п.
    /// </summary>
    public List<GameObject> decore;

    public int DoorWallIndex;

    /// <summary>
    /// Replaced on every Draw with the result of GetMaterializer, so it follows the building's
    /// current level and currency.
    /// </summary>
    public Materializer Materializer;

    /// <summary>
    /// Ссылка на постройку
    /// </summary>
    private Building building;
    /// <summary>
    /// Set only by the Building setter, when the block moves to a building whose currency differs
    /// from the one PrevBuilding reports.
    /// </summary>
    private Building prevBuilding;

    /// <summary>
    /// Written by AssignBuilding just before a block is moved into a merged building, so it holds
    /// the currency of the building the block came from.
    /// </summary>
    public Currency PrevBuildingSpec;

    /// <summary>
    /// Посещен
    /// </summary>
    public bool isChecked;

    /// <summary>
    /// Соприкосается ли блок с блоком другого типа
    /// </summary>
    protected bool doesTouchesAnotherTypeBlock;

    /// <summary>
    /// Filled by updateBlockLinks from cells at fixed offsets: Forward/Backward are Z±1, Right/Left
    /// are X±1, Higher/Bottom are Y±1, the Double fields are two cells away, and the four diagonals
    /// combine X±1 and Z±1 on the same level.
    /// </summary>
    public Block SameBlock, ForwardBlock, BackwardBlock, RightBlock, LeftBlock, ForwardRight, BackwardRight, BackwardLeft, ForwardLeft, HigherBlock, BottomBlock, DoubleBottBlock, DoubleForwardBlock, DoubleRightBlock, DoubleBackwardBlock, DoubleLeftBlock;
    /// <summary>
    /// BlockLinks holds same-type blocks among the 15 cells passed to addBlockLinks; BaseLinks
    /// holds only the six face neighbours of the same type and is what connectivity
    /// (AssignBuilding, CheckCoherence) follows.
    /// </summary>
    public List<Block> BlockLinks, BaseLinks;
    /// <summary>
    /// Stays -1 until CheckCoherence first visits the block; from then on it holds that visit's
    /// branch id.
    /// </summary>
    public int cashedBranchId = -1;

    /// <summary>
    /// With 2, a block's road square is 5x5 (X-2..X+2, Z-2..Z+2), and the cells cleared or redrawn
    /// around it form a 7x7 ring one cell wider.
    /// </summary>
    private const int RoadRadius = 2;

    public Block(Vector3 pos, ObjectTypes type) : base(pos)
    {
        // Type has to be set before updateRelation, because addBlockLinks and getBaseLinks keep
        // only neighbours whose Type matches this one.
        Type = type;
        decore = new List<GameObject>();
        updateRelation();
        // The block is written into the grid before AssignBuilding, so its cell is already filled
        // for code that looks up neighbours while buildings are merged.
        BuildController.Blocks[X, Y, Z] = this;
        BuildController.BlocksCount++;
        AssignBuilding();
        // Buildmode is set after AssignBuilding because its setter reads Building.Dashboard, so
        // the block needs a building by this point.
        Buildmode = true;
        drawDashBoard();
        EmptyBlock = Util.instantiate("Prefabs/Objects/UiObjects/HelperObjects/EmptyBlock", Pos, Rot);
        EmptyBlock.SetActive(false);
        Building.Dashboard.IdleFieldGO.SetActive(true);

        // When roads update on every block change they are built at once; in the other mode
        // OnBuildSuccess builds them when construction completes.
        if(QualityManager.IsRoadUpdatable) 
        CreateRoadDot();
    }

    public Building Building
    {
        get { return building; }
        set
        {
            // The comparison uses PrevBuilding, which falls back to the current building. Once a
            // previous building is stored, later moves compare against the stored one. Example: a
            // block moves from a Bread building into a Gold one, so prevBuilding becomes the Bread
            // building; if it then moves into another Gold building, Bread still differs from Gold
            // and prevBuilding is replaced.
            if (building != null && PrevBuilding.Currency != value.Currency)
            {
                prevBuilding = building;
            }
            building = value;
        }
    }

    /// <summary>
    /// Предыдущая постройка (нужна для сохранения валюты, когда постройка объединяется с другой)
    /// Геттер возвращает текущую постройку, если PrevBuilding == null
    /// </summary>
    public Building PrevBuilding
    {
        // When no building has ever been replaced this returns the current building, so callers
        // can read PrevBuilding.Currency without a null check.
        get
        {
            if (prevBuilding == null) return building;
            return prevBuilding;
        }
    }

    /// <summary>
    /// Режим строительства
    /// </summary>
    public override bool Buildmode
    {
        get { return base.Buildmode; }
        set
        {
            base.Buildmode = value;
            // Entering build mode lifts the block by 0.3 units and leaving lowers it by the same
            // amount. Calls must alternate true and false, or the offset builds up, for example to
            // 0.6 after two trues.
            floatBlock(0.3f, value);
            // The dashboard is turned off only when entering build mode while the licence is not
            // allowed; every other combination turns it on.
            Building.Dashboard.enabled = (value) && Licence.IsAllowed == false ? false : true;
        }
    }

    /// <summary>
    /// Only Inner, Tower and Undefined blocks move when build mode toggles. Other shapes keep their
    /// position.
    /// </summary>
    private bool isBlockFloatable { get { if (Relation == RelationType.Inner || Relation == RelationType.Tower || Relation == RelationType.Undefined) return true; else return false; } }

    /// <summary>
    /// Обработка успешной постройки
    /// </summary>
    public override void OnBuildSuccess()
    {
        base.OnBuildSuccess();
        forceScale();
        Building.OnSuccessfulBuild();
        // This is the other branch of the constructor's check: with IsRoadUpdatable false, roads
        // are created only after a successful build.
        if(!QualityManager.IsRoadUpdatable)
        CreateRoadDot();
    }

    /// <summary>
    /// Looks up the first Animation in the children, including inactive ones, and resets that
    /// transform's scale to one. This keeps a block that was pooled or built during an animation
    /// from keeping a partial scale.
    /// </summary>
    private void forceScale()
    {
        GO.GetComponentInChildren<Animation>(true).transform.localScale = Vector3.one;
    }

    /// <summary>
    /// direction true moves the block up by distance and false moves it down; blocks whose Relation
    /// is not floatable are left in place.
    /// </summary>
    private void floatBlock(float distance, bool direction)
    {
        int coefficient;
        if (direction) coefficient = 1; else coefficient = -1;
        if (isBlockFloatable) GO.transform.position += Vector3.up * distance * coefficient;
    }

    /// <summary>
    /// Отрисовка блока
    /// </summary>
    public override void Draw()
    {
        // Neighbours may have changed since the last draw, so the links and Relation are refreshed
        // before GetMaterializer, which depends on them.
        updateRelation();
        Materializer = GetMaterializer();
        Building.SetParentFor(GO);
        Anim = GO.GetComponent<Block_Anim_Script>();
    }

    private void updateRelation()
    {
        updateBlockLinks();
        Relation = getRelation();
    }

    /// <summary>
    /// Returns true only when StateController.CurrentState is State.build.
    /// </summary>
    private bool detectMode()
    {
        if (StateController.CurrentState == State.build) //mode is buildmode
            return true;
        return false;
    }

    /// <summary>
    /// Перерисовка блока
    /// </summary>
    public override void Redraw()
    {
        Erase();
        Draw();
    }

    /// <summary>
    /// Удалить отображение блока, не затрагивая его логику
    /// </summary>
    public virtual void Erase()
    {
        if (GO == null) return;
        forceScale();
        // The visual object and each decoration are returned to their pools, not destroyed.
        // Clearing decore afterwards keeps a later Erase from pushing the same objects twice.
        GO.GetComponent<PoolObject>().Push();
        foreach (var i in decore) i.GetComponent<PoolObject>().Push();
        decore.Clear();
    }

    /// <summary>
    /// Убрать блок
    /// </summary>
    public override void Delete()
    {
        // The grid cell is cleared before Building.OnBlockDelete and RemoveRoadDot run, so neither
        // of them finds this block as a neighbour any more.
        base.Delete();
        Erase();
        EmptyBlock.GetComponent<PoolObject>().Push();
        BuildController.Blocks[X, Y, Z] = null;
        BuildController.BlocksCount--;
        // Setting Buildmode to false lowers a floatable block and updates the dashboard before the
        // building drops the block.
        Buildmode = false;
        Building.OnBlockDelete(this); //Велит построке удалить этот блок из списка

        //Если включен перформанс режим, то дороги наиболее оптимально пересчитываются именно при смене блоков, иначе это происходит только лишь в билдмоде
        if (QualityManager.IsRoadUpdatable || StateController.CurrentState != State.build) 
            RemoveRoadDot();
    }

    /// <summary>
    /// Проверка на непрерывность
    /// </summary>
    public void CheckCoherence(int branchId)
    {
        // Visits the block for a branch-labelled traversal run by Building. On the first visit the
        // block takes the branch id and queues its same-type face neighbours through
        // Building.AddBlock. A later visit under a different id means two branches meet, and
        // Building.DestroyBranch is given both ids. isChecked is only set here; this method never
        // clears it.
        if (!Building.IsBranchDestroyed(branchId))
        {
            if (isChecked == false)
            {
                isChecked = true;
                cashedBranchId = branchId;
                Building.AddToResultBranch(this);
                for (int i = 0; i < BaseLinks.Count; i++)
                {
                    Building.AddBlock(BaseLinks[i]);
                }
            }
            else
            {
                if (cashedBranchId != branchId)
                {
                    Building.DestroyBranch(branchId, cashedBranchId);
                }
            }
        }

        // The block leaves Building's pending set on every call, including calls for a destroyed
        // branch and repeat visits.
        Building.RemoveBlock(this);
    }

    /// <summary>
    /// В зависимости от уровня постройки выдает матриалайзера по умолчанию
    /// </summary>
    public virtual Materializer GetMaterializer()
    {
        int lvl;
        // With no building the level is treated as 1, so the block draws as a hovel.
        if (Building != null)
        {
            lvl = Building.Lvl;
            // Any currency other than Gold takes its look from GetMatBySpec and ignores the level.
            if (Building.Currency != Currency.Gold)
            {
                return GetMatBySpec(this, Building.Currency);
            }
        }
        else
        {
            lvl = 1;
        }
        // Levels map as follows: 1 is hovel, 2 is wooden, 3 is stone on the ground floor (Y == 1)
        // and wooden above, 4 is castle. Example: level 3 at Y = 2 gives WoodenMaterializer.
        if (lvl == 1)
        {
            return new HovelMaterializer(this);
        }

        if (lvl == 2)
        {
            if (Y == 1)
                return new WoodenMaterializer(this);
            else
                return new WoodenMaterializer(this);
        }

        if (lvl == 3)
        {
            if (Y == 1)
                return new StoneMaterializer(this);
            else
                return new WoodenMaterializer(this);
        }

        if (lvl == 4)
        {
            return new CastleMaterializer(this);
        }
        // Levels above 4, and levels below 1, also fall through to the castle look.
        return new CastleMaterializer(this);
    }

    private Materializer GetMatBySpec(Block block, Currency cur)
    {
        switch (cur)
        {
            case Currency.Bread: return new BakeryMaterializer(block);
            case Currency.Meat: return new BarkMaterializer(block);
            case Currency.Steel: return new SmithyMaterializer(block);
        }
        // Currencies without a case of their own draw as a hovel.
        return new HovelMaterializer(block);
    }

    /// <summary>
    /// Shows either the block's visual object or its EmptyBlock marker, never both. It does nothing
    /// if the visual object is missing.
    /// </summary>
    public void DisplayBlock(bool value)
    {
        if (GO == null) return;
        GO.SetActive(value);
        EmptyBlock.SetActive(!value);
    }

    public virtual void CreateRoadDot()
    {
        // Only ground-level blocks (Y == 1) own roads. Blocks on other levels skip all three
        // passes.
        if (Y != 1) return;

        // The 7x7 area is erased first so that neighbouring road cells, whose look may depend on
        // the new cells, are redrawn afterwards. Example: a block at X = 10, Z = 10 erases and
        // redraws cells 7..13 and creates roads on 8..12.
        for (int k = X - RoadRadius - 1; k <= X + RoadRadius + 1; k++)
        {
            for (int j = Z - RoadRadius - 1; j <= Z + RoadRadius + 1; j++)
            {
                if (BuildController.Roads[k, j] != null)
                    BuildController.Roads[k, j].Erase();
            }
        }

        // One Road is created per cell in the 5x5 square; the false argument is what separates
        // this call from the one in SpawnRoadsInsideArea.
        for (int k = X - RoadRadius; k <= X + RoadRadius; k++)
        {
            for (int j = Z - RoadRadius; j <= Z + RoadRadius; j++)
            {
                new Road(k, j, this, false);
            }
        }

        for (int k = X - RoadRadius - 1; k <= X + RoadRadius + 1; k++)
        {
            for (int j = Z - RoadRadius - 1; j <= Z + RoadRadius + 1; j++)
            {
                if (BuildController.Roads[k, j] != null)
                    BuildController.Roads[k, j].Draw();
            }
        }
    }

    /// <summary>
    /// Recreates this block's roads, but only the cells of its 5x5 square that lie within
    /// RoadRadius + 1 of the given centre, which is the area RemoveRoadDot has just cleared.
    /// </summary>
    public virtual void SpawnRoadsInsideArea(int horAreaCenter, int vertAreaCenter)
    {
        for (int k = X - RoadRadius; k <= X + RoadRadius; k++)
        {
            for (int j = Z - RoadRadius; j <= Z + RoadRadius; j++)
            {
                if (isInsideArea(horAreaCenter, vertAreaCenter, k, j))
                    new Road(k, j, this, true);
            }
        }
    }

    /// <summary>
    /// Both axes must be within 3 (RoadRadius + 1) of the centre, so the accepted area is a square,
    /// not a circle. Example: with centre (10,10), cell (13,7) is inside and cell (14,10) is not.
    /// </summary>
    private bool isInsideArea(int horAreaCenter, int vertAreaCenter, int horPos, int vertPos)
    {
        if (Math.Abs(horAreaCenter - horPos) <= RoadRadius + 1 && Math.Abs(vertAreaCenter - vertPos) <= RoadRadius + 1) return true;
        return false;
    }

    public void RemoveRoadDot()
    {
        if (Y != 1) return;
        // The 7x7 area around the removed block is deleted, and neighbouring blocks then fill back
        // in the parts of their own squares that overlap it.
        for (int k = X - RoadRadius - 1; k <= X + RoadRadius + 1; k++)
        {
            for (int j = Z - RoadRadius - 1; j <= Z + RoadRadius + 1; j++)
            {
                if (BuildController.Roads[k, j] is not null)
                    BuildController.Roads[k, j].Delete();
            }
        }
        // A block's 5x5 square can reach the cleared 7x7 area only if its centre is within 2 + 3 =
        // 5 cells, so the search covers X-5..X+5 and Z-5..Z+5 on the ground level. Delete has
        // already emptied this block's cell, so the block does not add itself.
        List<Block> templist = new List<Block>();
        for (int k = X - RoadRadius * 2 - 1; k <= X + RoadRadius * 2 + 1; k++)
        {
            for (int j = Z - RoadRadius * 2 - 1; j <= Z + RoadRadius * 2 + 1; j++)
            {
                if (BuildController.isInsideGrid(new Vector3(k, 1, j)) && BuildController.Blocks[k, 1, j] != null)
                    templist.Add(BuildController.Blocks[k, 1, j]);
            }
        }

        // Example: the block at (10,10) clears 7..13. A neighbour at (15,10) has the square
        // 13..17, and only column 13 of it is inside the cleared area, so only that column is
        // recreated.
        foreach (Block b in templist)
        {
            b.SpawnRoadsInsideArea(X, Z);
        }

        // The redraw comes only after every neighbour has spawned its roads, so each road cell
        // sees its final surroundings when it draws.
        for (int k = X - RoadRadius - 1; k <= X + RoadRadius + 1; k++)
        {
            for (int j = Z - RoadRadius - 1; j <= Z + RoadRadius + 1; j++)
            {
                if (BuildController.Roads[k, j] != null)
                    BuildController.Roads[k, j].Draw();
            }
        }
    }

    /// <summary>
    /// Поиск ближайших блоков
    /// </summary>
    private void updateBlockLinks()
    {
        // Reads every neighbour cell from BlockA whatever its type; type filtering happens later
        // in addBlockLinks and getBaseLinks. SameBlock is this block's own cell.
        SameBlock = BlockA[X, Y, Z];
        ForwardBlock = BlockA[X, Y, Z + 1];
        BackwardBlock = BlockA[X, Y, Z - 1];
        RightBlock = BlockA[X + 1, Y, Z];
        LeftBlock = BlockA[X - 1, Y, Z];
        HigherBlock = BlockA[X, Y + 1, Z];

        DoubleForwardBlock = BlockA[X, Y, Z + 2];
        DoubleRightBlock = BlockA[X + 2, Y, Z];
        DoubleBackwardBlock = BlockA[X, Y, Z - 2];
        DoubleLeftBlock = BlockA[X - 2, Y, Z];

        ForwardRight = BlockA[X + 1, Y, Z + 1];
        BackwardRight = BlockA[X + 1, Y, Z - 1];
        BackwardLeft = BlockA[X - 1, Y, Z - 1];
        ForwardLeft = BlockA[X - 1, Y, Z + 1];

        // The lower cells are read only where Y - 1 or Y - 2 does not drop below zero.
        if (Y >= 1)
        {
            BottomBlock = BlockA[X, Y - 1, Z];
        }
        else
        {
            BottomBlock = null;
        }

        if (Y >= 2)
        {
            DoubleBottBlock = BlockA[X, Y - 2, Z];
        }
        else
        {
            BottomBlock = null;
        }

        // These 15 cells decide both BlockLinks and whether the block touches a block of another
        // type.
        addBlockLinks(new Block[] {SameBlock, ForwardBlock, BackwardBlock,RightBlock,
                                    LeftBlock, BottomBlock, DoubleBottBlock, DoubleForwardBlock,
                                    DoubleRightBlock, DoubleBackwardBlock, DoubleLeftBlock, ForwardRight,
                                    BackwardRight, BackwardLeft, ForwardLeft});
    }

    /// <summary>
    /// Rebuilds BlockLinks from the same-type entries of links. If any non-null entry has a
    /// different type, doesTouchesAnotherTypeBlock is set, and Licence then refuses the placement.
    /// BaseLinks is recomputed at the end so both lists reflect the same neighbours.
    /// </summary>
    private void addBlockLinks(Block[] links)
    {
        BlockLinks = new List<Block>();
        bool touchesAnother = false;
        for (int i = 0; i < links.Length; i++)
        {
            if (links[i] != null)
            {
                if (links[i].Type == Type)
                {
                    BlockLinks.Add(links[i]);
                }
                else
                {
                    touchesAnother = true;
                }
            }
        }
        doesTouchesAnotherTypeBlock = touchesAnother;
        BaseLinks = getBaseLinks();
    }

    /// <summary>
    /// Определение формы соседней постройки согласно схеме взаимоотношений блоков
    /// </summary>
    private RelationType getRelation()
    {
        // The checks run in order and the first match wins, so an entry can only be reached when
        // every earlier pattern has failed. Neighbours count regardless of their type. Singleton
        // requires all six face neighbours to be empty, vertical ones included.
        if (RightBlock == null && ForwardBlock == null && LeftBlock == null && BackwardBlock == null && BottomBlock == null && HigherBlock == null)
            return RelationType.Singleton;
        // All eight horizontal neighbours are filled. Later patterns that require some of these
        // cells to be empty can never match such a block.
        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft != null && ForwardRight != null && BackwardLeft != null && BackwardRight != null)
            return RelationType.Inner;
        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft != null && ForwardRight == null && BackwardLeft == null && BackwardRight != null)
            return RelationType.Cross_OneSided_FLtoBR;
        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft == null && ForwardRight != null && BackwardLeft != null && BackwardRight == null)
            return RelationType.Cross_OneSided_FRtoBL;
        if (BackwardBlock != null && BackwardLeft != null && LeftBlock != null && RightBlock != null && ForwardBlock != null && ForwardRight == null && ForwardLeft == null && BackwardRight == null)
            return RelationType.XBlend_OneSided_1;
        if (LeftBlock != null && ForwardLeft != null && ForwardBlock != null && BackwardBlock != null && RightBlock != null && BackwardRight == null && ForwardRight == null && BackwardLeft == null)
            return RelationType.XBlend_OneSided_2;
        if (ForwardBlock != null && ForwardRight != null && RightBlock != null && LeftBlock != null && BackwardBlock != null && BackwardLeft == null && BackwardRight == null && ForwardLeft == null)
            return RelationType.XBlend_OneSided_3;
        if (RightBlock != null && BackwardRight != null && BackwardBlock != null && ForwardBlock != null && LeftBlock != null && ForwardLeft == null && BackwardLeft == null && ForwardRight == null)
            return RelationType.XBlend_OneSided_4;
        // Outer corners are split by their diagonal: with Right and Forward filled and Left and
        // Backward empty, a filled ForwardRight gives this OneSided case, and an empty one falls
        // through to Corner_Outer_BothSided_ForwardRight further down.
        if (RightBlock != null && ForwardBlock != null && LeftBlock == null && BackwardBlock == null && ForwardRight != null)
            return RelationType.Corner_Outer_OneSided_ForwardRight;
        if (RightBlock == null && ForwardBlock != null && LeftBlock != null && BackwardBlock == null && ForwardLeft != null)
            return RelationType.Corner_Outer_OneSided_ForwardLeft;
        if (RightBlock == null && ForwardBlock == null && LeftBlock != null && BackwardBlock != null && BackwardLeft != null)
            return RelationType.Corner_Outer_OneSided_BackwardLeft;
        if (RightBlock != null && ForwardBlock == null && LeftBlock == null && BackwardBlock != null && BackwardRight != null)
            return RelationType.Corner_Outer_OneSided_BackwardRight;
        if (RightBlock != null && BackwardRight == null && BackwardBlock != null && LeftBlock != null && ForwardBlock != null && ForwardLeft != null && BackwardLeft != null && ForwardRight != null)
            return RelationType.Corner_Inner_OneSided_1;
        if (BackwardBlock != null && BackwardLeft == null && LeftBlock != null && ForwardBlock != null && RightBlock != null && ForwardRight != null && ForwardLeft != null && BackwardRight != null)
            return RelationType.Corner_Inner_OneSided_2;
        if (LeftBlock != null && ForwardLeft == null && ForwardBlock != null && RightBlock != null && BackwardBlock != null && BackwardRight != null && ForwardRight != null && BackwardLeft != null)
            return RelationType.Corner_Inner_OneSided_3;
        if (ForwardBlock != null && ForwardRight == null && RightBlock != null && BackwardBlock != null && LeftBlock != null && BackwardLeft != null && BackwardRight != null && ForwardLeft != null)
            return RelationType.Corner_Inner_OneSided_4;
        if (RightBlock != null && LeftBlock != null && BackwardBlock != null && ForwardBlock == null && BackwardLeft != null && BackwardRight != null)
            return RelationType.StraightF_OneSided;
        if (RightBlock == null && LeftBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft != null && BackwardLeft != null)
            return RelationType.StraightR_OneSided;
        if (RightBlock != null && LeftBlock != null && BackwardBlock == null && ForwardBlock != null && ForwardLeft != null && ForwardRight != null)
            return RelationType.StraightB_OneSided;
        if (RightBlock != null && LeftBlock == null && BackwardBlock != null && ForwardBlock != null && ForwardRight != null && BackwardRight != null)
            return RelationType.StraightL_OneSided;

        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && BackwardLeft != null && BackwardRight != null && ForwardBlock != null && ForwardLeft == null && ForwardRight == null)
            return RelationType.TShape_OneSided_Forward;
        if (LeftBlock != null && ForwardLeft != null && BackwardLeft != null && ForwardRight == null && BackwardRight == null && RightBlock != null && BackwardBlock != null && ForwardBlock != null)
            return RelationType.TShape_OneSided_Right;
        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft != null && ForwardRight != null && BackwardLeft == null && BackwardRight == null)
            return RelationType.TShape_OneSided_Backward;
        if (LeftBlock != null && RightBlock != null && ForwardRight != null && BackwardRight != null && ForwardLeft == null && BackwardLeft == null && BackwardBlock != null && ForwardBlock != null)
            return RelationType.TShape_OneSided_Left;

        if (ForwardBlock == null && BackwardRight == null && BackwardBlock != null && LeftBlock != null && BackwardLeft != null && RightBlock != null)
            return RelationType.TWideShape_OneSided_Forward;
        if (RightBlock == null && BackwardLeft == null && LeftBlock != null && ForwardBlock != null && ForwardLeft != null && BackwardBlock != null)
            return RelationType.TWideShape_OneSided_Right;
        if (BackwardBlock == null && ForwardLeft == null && ForwardBlock != null && RightBlock != null && ForwardRight != null && LeftBlock != null)
            return RelationType.TWideShape_OneSided_Backward;
        if (LeftBlock == null && ForwardRight == null && RightBlock != null && BackwardBlock != null && BackwardRight != null && ForwardBlock != null)
            return RelationType.TWideShape_OneSided_Left;

        if (BackwardLeft == null && BackwardBlock != null && RightBlock != null && BackwardRight != null && LeftBlock != null && ForwardBlock == null)
            return RelationType.TWideFlip_OneSided_Forward;
        if (ForwardLeft == null && LeftBlock != null && BackwardBlock != null && BackwardLeft != null && ForwardBlock != null && RightBlock == null)
            return RelationType.TWideFlip_OneSided_Right;
        if (ForwardRight == null && ForwardBlock != null && LeftBlock != null && ForwardLeft != null && RightBlock != null && BackwardBlock == null)
            return RelationType.TWideFlip_OneSided_Backward;
        if (BackwardRight == null && RightBlock != null && ForwardBlock != null && ForwardRight != null && BackwardBlock != null && LeftBlock == null)
            return RelationType.TWideFlip_OneSided_Left;

        // Here the diagonal between the two filled sides is empty.
        if (RightBlock != null && ForwardBlock != null && LeftBlock == null && BackwardBlock == null && ForwardRight == null)
            return RelationType.Corner_Outer_BothSided_ForwardRight;
        if (RightBlock == null && ForwardBlock != null && LeftBlock != null && BackwardBlock == null && ForwardLeft == null)
            return RelationType.Corner_Outer_BothSided_ForwardLeft;
        if (RightBlock == null && ForwardBlock == null && LeftBlock != null && BackwardBlock != null && BackwardLeft == null)
            return RelationType.Corner_Outer_BothSided_BackwardLeft;
        if (RightBlock != null && ForwardBlock == null && LeftBlock == null && BackwardBlock != null && BackwardRight == null)
            return RelationType.Corner_Outer_BothSided_BackwardRight;

        if (RightBlock != null && LeftBlock != null && BackwardBlock == null && ForwardBlock == null)
            return RelationType.StraightHor_BothSided;
        if (RightBlock == null && LeftBlock == null && BackwardBlock != null && ForwardBlock != null)
            return RelationType.StraightVert_BothSided;

        if (LeftBlock != null && RightBlock != null && BackwardBlock != null && ForwardBlock != null && ForwardLeft == null && ForwardRight == null && BackwardLeft == null && BackwardRight == null)
            return RelationType.Cross_BothSided;

        if (BackwardBlock != null && RightBlock == null && ForwardBlock == null && LeftBlock == null)
            return RelationType.End1;
        if (LeftBlock != null && BackwardBlock == null && RightBlock == null && ForwardBlock == null)
            return RelationType.End2;
        if (ForwardBlock != null && LeftBlock == null && BackwardBlock == null && RightBlock == null)
            return RelationType.End3;
        if (RightBlock != null && ForwardBlock == null && LeftBlock == null && BackwardBlock == null)
            return RelationType.End4;

        // Tower requires no horizontal face neighbours, two blocks below and nothing above. Any
        // other vertical-only column, even one with just a block above, becomes TowerSegment.
        if (LeftBlock == null && RightBlock == null && BackwardBlock == null && ForwardBlock == null && BottomBlock != null && DoubleBottBlock != null && HigherBlock == null)
            return RelationType.Tower;
        if (RightBlock == null && ForwardBlock == null && LeftBlock == null && BackwardBlock == null && (BottomBlock != null || HigherBlock != null)) 
                return RelationType.TowerSegment;

        if (LeftBlock != null && RightBlock != null && ForwardBlock != null && BackwardBlock == null && ForwardRight == null && ForwardLeft == null)
            return RelationType.TShape_BothSided_Forward;
        if (ForwardBlock != null && BackwardBlock != null && RightBlock != null && LeftBlock == null && BackwardRight == null && ForwardRight == null)
            return RelationType.TShape_BothSided_Right;
        if (RightBlock != null && LeftBlock != null && BackwardBlock != null && ForwardBlock == null && BackwardLeft == null && BackwardRight == null)
            return RelationType.TShape_BothSided_Backward;
        if (BackwardBlock != null && ForwardBlock != null && LeftBlock != null && RightBlock == null && ForwardLeft == null && BackwardLeft == null)
            return RelationType.TShape_BothSided_Left;

        // Returned when no pattern matches. Undefined is also one of the shapes that float in
        // build mode.
        return RelationType.Undefined;
    }

    /// <summary>
    /// Удаление дубликатов по ссылке на постройку
    /// </summary>
    private void removeDuplicatesMB(List<Block> templist)
    {
        // Drops an entry when another entry in the list shares its building; the entry that
        // moves into its place is checked next, so one entry of each building stays.
        for (int i = 0; i < templist.Count; i++)
        {
            var building1 = templist[i].Building;
                for (int j = 0; j < templist.Count; j++)
                {
                    var building2 = templist[j].Building;
                    if (i!=j && building1 == building2) { templist.RemoveAt(i); i--; break; }
                }
        }
    }

    private void removeDiffObjects(List<Block> templist)
    {
        templist.RemoveAll(item => (item.Type != Type));
    }

    /// <summary>
    /// Only HouseBlock and MarketBlock types create a building here; any other type gets null.
    /// </summary>
    public static Building GetNewBuilding(Block block)
    {
        switch (block.Type)
        {
            case ObjectTypes.HouseBlock: return new HouseBuilding(block);
            case ObjectTypes.MarketBlock: return new MarketBuilding(block);
        }

        return null;
    }

    /// <summary>
    /// Присваивание постройки блоку и сбор уже имеющихся
    /// </summary>
    public virtual void AssignBuilding()
    {
        // BaseLinks is rebuilt from the face neighbours set by the constructor's updateRelation,
        // so each entry is an adjacent block of the same type.
        BaseLinks = getBaseLinks();
        Building tempBuilding;
        // A Singleton has no face neighbours at all, so it always starts a new building.
        if (Relation == RelationType.Singleton)
        {
            tempBuilding = GetNewBuilding(this);
        }
        else
        {
            removeDuplicatesMB(BaseLinks);
            removeDiffObjects(BaseLinks);

            // Adjacent blocks are first reduced to one per building. If exactly one building is
            // left, the block joins it.
            if (BaseLinks.Count == 1)
            {
                tempBuilding = BaseLinks[0].Building;
                tempBuilding.Blocks.Add(this);
                tempBuilding.UnbatchBlocks(BatchLog.Placemant.buildingUpdate);
            }
            else //обьединение построек
            {
                // Covers zero or several adjacent buildings. Zero happens when the block is not a
                // Singleton but has no same-type face neighbour. Several buildings are merged into
                // one new building, and each old one is destroyed after its blocks have been
                // moved.
                tempBuilding = GetNewBuilding(this);
                for (int i = 0; i < BaseLinks.Count; i++)
                {
                    List<Block> tempBlocks = BaseLinks[i].Building.Blocks;
                    for (int j = 0; j < tempBlocks.Count; j++)
                    {
                        // Each moved block records its old building's currency in PrevBuildingSpec
                        // before Add assigns it to the new building.
                        tempBlocks[j].PrevBuildingSpec = tempBlocks[j].building.Currency;
                        tempBuilding.Add(tempBlocks[j]);
                    }
                    // If any absorbed building's currency differs from the new building's,
                    // IsCurrencyChanged is set on the merged building.
                    if (BaseLinks[i].Building.Currency != tempBuilding.Currency)
                        tempBuilding.IsCurrencyChanged = true;
                    tempBuilding.DisplayBlocks(true);
                    BaseLinks[i].Building.Destroy();
                }
            }
        }

        // Runs on every path with the new block's position, whether the building was joined,
        // created or merged.
        tempBuilding.onBlockChange(Pos);
    }

    /// <summary>
    /// Collects the six face neighbours (four sides, below, above) that share this block's Type;
    /// diagonals and two-away cells are excluded.
    /// </summary>
    private List<Block> getBaseLinks()
    {
        List<Block> links = new List<Block>();
        links.AddLinks(Type, ForwardBlock, BackwardBlock, LeftBlock, RightBlock, BottomBlock, HigherBlock);
        return links;
    }

    public override Licence Licence
    {
        get 
        {
            // Checked in order: touching another type first, then a locked building, then the base
            // licence.
            if (doesTouchesAnotherTypeBlock) 
                return Licence.Denied(DenyReasons.TooClosetoAnotherBuilding);
            if (Building != null && Building.IsLocked)
                return Licence.Denied(DenyReasons.IsLocked);
            return base.Licence;
        }
    }

    #region Relation types Enum

    /// <summary>
    /// getRelation returns most of these values, but not the Twin ones; a Relation set here is
    /// always one of getRelation's results.
    /// </summary>
    public enum RelationType
    {
        Singleton, TwinF, TwinR, TwinB, TwinL, TShape_OneSided_Forward, TShape_OneSided_Right, TShape_OneSided_Backward, TShape_OneSided_Left, TWideShape_OneSided_Forward
        , TWideShape_OneSided_Right, TWideShape_OneSided_Backward, TWideShape_OneSided_Left, TWideFlip_OneSided_Forward, TWideFlip_OneSided_Right, TWideFlip_OneSided_Backward, TWideFlip_OneSided_Left,
        Cross_OneSided_FLtoBR, Cross_OneSided_FRtoBL, XBlend_OneSided_1, XBlend_OneSided_2, XBlend_OneSided_3, XBlend_OneSided_4, Corner_Outer_OneSided_BackwardLeft, Corner_Outer_OneSided_BackwardRight,
        Corner_Outer_OneSided_ForwardRight, Corner_Outer_OneSided_ForwardLeft, Corner_Inner_OneSided_1, Corner_Inner_OneSided_2, Corner_Inner_OneSided_3, Corner_Inner_OneSided_4,
        StraightF_OneSided, StraightR_OneSided, StraightB_OneSided, StraightL_OneSided, Corner_Outer_BothSided_BackwardLeft, Corner_Outer_BothSided_BackwardRight, Corner_Outer_BothSided_ForwardRight,
        Corner_Outer_BothSided_ForwardLeft, StraightHor_BothSided, StraightVert_BothSided, Inner, Tower, TowerSegment, End2, End4, End3, End1, Cross_BothSided,
        TShape_BothSided_Forward, TShape_BothSided_Right, TShape_BothSided_Backward, TShape_BothSided_Left,
        Undefined
    }

    #endregion
}
