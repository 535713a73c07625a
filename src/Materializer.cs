/*
 * Builds the Unity objects for one block of a generated structure: the main wall tile, then an
 * optional door, roof, basement, windows, planks, chimney, timber and box or barrel stacks. The
 * constructor reads the block's four neighbours, sets gridSeed from its coordinates and keeps in
 * AvailableSidesList only the sides that have no neighbour. Draw places the tile chosen by
 * GetPrefabName and then calls the DrawDecore hook, which subclasses fill with calls to the
 * protected helpers. Each helper parents its object under parentBlock.GO and records it in
 * parentBlock.decore. The helpers share state: placing a door or wall asset removes that side from
 * AvailableSidesList, so later decorations skip it, and the name lookups leave a yaw in
 * currentDecoreGORotation that the next placement uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Subclasses must set Tag before drawing, because every resource path includes it. They override
/// DrawDecore to choose which helpers run and in what order, and that order matters for
/// AvailableSidesList, currentDecoreGORotation and isTopStored.
/// </summary>
public abstract class Materializer
{
    #region Fields

    /// <summary>
    /// Loaded once by the static constructor; only StackSpawnWeight is read from it, in DrawStacks.
    /// </summary>
    private static Settings settings;

    /// <summary>
    /// Copied from the block at construction, so the name lookups never see later changes to
    /// parentBlock.Relation.
    /// </summary>
    protected Block.RelationType Relation;

    /// <summary>
    /// общий сид для процедурной генерации
    /// </summary>
    protected int gridSeed;

    /// <summary>
    /// 1-based wall side of this block's door, equal to the wallSide value plus one (1 forward, 2
    /// right, 3 backward, 4 left), with 0 meaning no door.
    /// </summary>
    protected int DoorWallIndex;

    protected Block parentBlock;
    /// <summary>
    /// Yaw written by GetRoofName and GetRevementName and read by DrawRoof, drawDecoreGO,
    /// DrawRoofTimber and DrawChimney, so whichever lookup ran last decides how the next decoration
    /// is turned.
    /// </summary>
    protected Vector3 currentDecoreGORotation;

    /// <summary>
    /// Becomes true when a straight case of GetPrefabName picks a narrow tile, and nothing here
    /// sets it back to false; GetOffset shifts assets only while it is true.
    /// </summary>
    public bool isTileNarrow;
    /// <summary>
    /// Set by DrawRoofTimber when it places timber and checked first by DrawChimney, so timber must
    /// be drawn before the chimney for the chimney to be suppressed.
    /// </summary>
    protected bool isTopStored;
    /// <summary>
    /// Material folder prefix, inserted by GetBasePath as Tag + "_Material".
    /// </summary>
    public string Tag;

    /// <summary>
    /// Sides still free for decoration. It starts with the sides that have no neighbour and shrinks
    /// as the door and the wall assets claim sides.
    /// </summary>
    public List<wallSide> AvailableSidesList = new List<wallSide>();
    /// <summary>
    /// Neighbours indexed by wallSide value: 0 forward, 1 right, 2 backward, 3 left. RemoveNulls
    /// and DrawDoor rely on this matching the enum order.
    /// </summary>
    private Block[] BlockRelationArr = new Block[4];

    private bool Chimney;

    /// <summary>
    /// Distance by which wall-mounted assets shift along the wall's normal axis on narrow straight
    /// tiles; see GetOffset.
    /// </summary>
    public float StraightWallOffset;    

    /// <summary>
    /// Placeholder prefabs loaded when a lookup returns "Empty": emptyPath replaces a wall tile and
    /// emptyDecorePath a decoration. emptyDecorePath also serves as the temporary pivot in
    /// drawStack.
    /// </summary>
    private const string emptyPath = "Prefabs/Objects/UiObjects/HelperObjects/EmptyTiles/Empty";
    private const string emptyDecorePath = "Prefabs/Objects/UiObjects/HelperObjects/EmptyTiles/EmptyDecore";

    #endregion

    #region constructors

    /// <summary>
    /// The steps run in this order because RemoveNulls reads both BlockRelationArr and
    /// AvailableSidesList, which the two calls before it fill.
    /// </summary>
    public Materializer(Block parentBlock)
    {
        gridSeed = parentBlock.X * parentBlock.Z;

        // Resetting Rot matters because several GetPrefabName cases return without setting it and
        // rely on it being zero.
        parentBlock.Rot = Vector3.zero;
        this.parentBlock = parentBlock;
        Relation = parentBlock.Relation;
        AssignBlocks();
        AssignAvailableSides();
        RemoveNulls();
    }

    #endregion

    #region settings

    /// <summary>
    /// Runs once before the first Materializer is created, so Settings.Instance must already be
    /// usable at that point.
    /// </summary>
    static Materializer()
    {
        settings = Settings.Instance;
    }

    #endregion

    /// <summary>
    /// The order matters. The values 0 to 3 index BlockRelationArr, become multiples of 90 degrees
    /// in getAngleBy, and plus one give DoorWallIndex.
    /// </summary>
    public enum wallSide
    {
        forward,
        right,
        backward,
        left,
    }

    /// <summary>
    /// Returns true when the neighbour's stored door lies on the wall it shares with this block.
    /// That means a forward neighbour with door 3 (its backward side), a right neighbour with 4
    /// (left), a backward neighbour with 1 (forward) or a left neighbour with 2 (right). A block
    /// that is none of the four neighbours gives false.
    /// </summary>
    private bool isBlockStoredDoor(Block neighbor)
    {
        if (neighbor == parentBlock.ForwardBlock)
        {
            if (neighbor.DoorWallIndex == 3) return true;
            else return false;
        }
        if (neighbor == parentBlock.RightBlock)
        {
            if (neighbor.DoorWallIndex == 4) return true;
            else return false;
        }
        if (neighbor == parentBlock.BackwardBlock)
        {
            if (neighbor.DoorWallIndex == 1) return true;
            else return false;
        }
        if (neighbor == parentBlock.LeftBlock)
        {
            if (neighbor.DoorWallIndex == 2) return true;
            else return false;
        }
        return false;
    }
    /// <summary>
    /// Takes a 1-based side, so DoorWallIndex 1 gives yaw 0 and 3 gives 180. Wall assets pass the
    /// 0-based wallSide value with prefabFixing 90, which works out to 90 times the value; right
    /// (1) gives 90 + 90 * 0 = 90.
    /// </summary>
    protected virtual Vector3 getAngleBy(int dirIndex, float prefabFixing = 0f)
    {
        return new Vector3(0, prefabFixing + 90 * (dirIndex - 1), 0);
    }

    /// <summary>
    /// Depends on World.CurrentCountry being set. The trailing slash lets GetBasePath append the
    /// block type directly.
    /// </summary>
    public static string GetRootPath()
    {
        return "Prefabs/Objects/" + World.CurrentCountry.Name + "/";
    }
    /// <summary>
    /// Layout is root, then block Type, then Tag + "_Material/"; decorations add a further
    /// "Decore/" folder through GetDecoreGOPath.
    /// </summary>
    protected string GetBasePath()
    {
        return GetRootPath() + parentBlock.Type + "/" + Tag + "_Material/";
    }

    /// <summary>
    /// GetPrefabName runs twice here, and each run rewrites parentBlock.Rot and may set
    /// isTileNarrow. The two runs agree only as long as chooseTile returns the same tile for the
    /// same gridSeed. "Empty" is passed back as a marker rather than a path.
    /// </summary>
    public string GetBlockGOPath()
    {
        if (GetPrefabName() == "Empty")
        {
            return "Empty";
        }
        string path = GetBasePath() + GetPrefabName();
        // A name whose prefab Resources.Load cannot find falls back to Wall_Singleton in the same
        // material folder.
        if (Resources.Load(path) != null)
            return path;
        else
            return GetBasePath() + "Wall_Singleton";
    }
    protected string GetDecoreGOPath(string decoreName)
    {
        return GetBasePath() + "Decore/" + decoreName;
    }

    /// <summary>
    /// Must run before every decoration helper, since they all parent their objects under
    /// parentBlock.GO, which is assigned here. GetBlockGOPath is evaluated twice, so the prefab
    /// lookup and its Rot side effect repeat before the object is placed.
    /// </summary>
    public virtual void DrawBlockGO()
    {
        string goPath;
        if (GetBlockGOPath() == "Empty")
        {
            goPath = emptyPath;
        }
        else
        {
            goPath = GetBlockGOPath();
        }
        // Rot was set by GetPrefabName during the path lookup above, which is why the lookup has
        // to come first.
        parentBlock.GO = Util.instantiate(goPath, parentBlock.Pos, parentBlock.Rot);
    }
    /// <summary>
    /// Empty hook; subclasses override it to run the decoration helpers they need.
    /// </summary>
    public virtual void DrawDecore() { }

    /// <summary>
    /// Each array slot equals the wallSide value of its direction; slot 2, for example, holds the
    /// backward neighbour.
    /// </summary>
    protected void AssignBlocks()
    {
        BlockRelationArr[0] = parentBlock.ForwardBlock;
        BlockRelationArr[1] = parentBlock.RightBlock;
        BlockRelationArr[2] = parentBlock.BackwardBlock;
        BlockRelationArr[3] = parentBlock.LeftBlock;
    }
    /// <summary>
    /// Adds all four sides in enum order, so list index equals array index until RemoveNulls trims
    /// the list.
    /// </summary>
    protected void AssignAvailableSides()
    {
        AvailableSidesList.Add(wallSide.forward);
        AvailableSidesList.Add(wallSide.right);
        AvailableSidesList.Add(wallSide.backward);
        AvailableSidesList.Add(wallSide.left);
    }
    /// <summary>
    /// Removes each side that has a neighbour and leaves only the open sides. For example,
    /// neighbours only at forward and left leave [right, backward].
    /// </summary>
    protected void RemoveNulls()
    {
        int i = AvailableSidesList.Count;
        // Walking from the end keeps RemoveAt from shifting the entries not yet checked, so index
        // i still lines up with BlockRelationArr[i].
        while (i-- > 0)
        {
            if (BlockRelationArr[i] != null)
            {
                AvailableSidesList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Tile first and decorations second, because DrawDecore needs parentBlock.GO.
    /// </summary>
    public void Draw()
    {
        DrawBlockGO();
        DrawDecore();
    }


    /// <summary>
    /// Maps the block's neighbour pattern to a wall prefab name and sets parentBlock.Rot in
    /// 90-degree steps as a side effect. Cases that set no rotation keep the zero from the
    /// constructor. Straight cases pick a wide or narrow variant through chooseTile and flag narrow
    /// picks in isTileNarrow. Inner corners, towers and unlisted relations fall to Wall_Singleton.
    /// </summary>
    protected virtual string GetPrefabName()
    {
        switch (Relation)
        {
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_OneSided_Corner";

            case Block.RelationType.StraightHor_BothSided:
                string prefabName = chooseTile("Wall_BothSided_Straight", "Wall_BothSided_Straight_Narrow");
                // Only a narrow pick changes the flag; a wide pick leaves any earlier value in
                // place.
                if (prefabName == "Wall_BothSided_Straight_Narrow") isTileNarrow = true;
                return prefabName;

            case Block.RelationType.StraightVert_BothSided:
                parentBlock.Rot = new Vector3(0, 90, 0);
                string prefabName1 = chooseTile("Wall_BothSided_Straight", "Wall_BothSided_Straight_Narrow");
                if (prefabName1 == "Wall_BothSided_Straight_Narrow") isTileNarrow = true;
                return prefabName1;

            case Block.RelationType.TShape_BothSided_Forward:
                return "Wall_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Right:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Backward:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Left:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_BothSided_TShape";

            // "Empty" makes DrawBlockGO load the placeholder at emptyPath instead of a tile.
            case Block.RelationType.Cross_BothSided:
                return "Empty";

            case Block.RelationType.End1:
                parentBlock.Rot = Vector3.zero;
                return "Wall_BothSided_End";
            case Block.RelationType.End2:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_BothSided_End";
            case Block.RelationType.End3:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_BothSided_End";
            case Block.RelationType.End4:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_BothSided_End";
                    

            case Block.RelationType.Corner_Outer_OneSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_OneSided_ForwardLeft:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_OneSided_ForwardRight:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_OneSided_Corner";
            case Block.RelationType.Corner_Outer_OneSided_BackwardRight:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_OneSided_Corner";

            case Block.RelationType.StraightF_OneSided:
                string prefabName11 = chooseTile("Wall_OneSided_Straight", "Wall_OneSided_Straight_Narrow");
                if (prefabName11 == "Wall_OneSided_Straight_Narrow") isTileNarrow = true;
                return prefabName11;
            case Block.RelationType.StraightR_OneSided:
                parentBlock.Rot = new Vector3(0, 90, 0);
                string prefabName12 = chooseTile("Wall_OneSided_Straight", "Wall_OneSided_Straight_Narrow");
                if (prefabName12 == "Wall_OneSided_Straight_Narrow") isTileNarrow = true;
                return prefabName12;
            case Block.RelationType.StraightB_OneSided:
                parentBlock.Rot = new Vector3(0, 180, 0);
                string prefabName13 = chooseTile("Wall_OneSided_Straight", "Wall_OneSided_Straight_Narrow");
                if (prefabName13 == "Wall_OneSided_Straight_Narrow") isTileNarrow = true;
                return prefabName13;
            case Block.RelationType.StraightL_OneSided:
                parentBlock.Rot = new Vector3(0, 270, 0);
                string prefabName14 = chooseTile("Wall_OneSided_Straight", "Wall_OneSided_Straight_Narrow");
                if (prefabName14 == "Wall_OneSided_Straight_Narrow") isTileNarrow = true;
                return prefabName14;

            case Block.RelationType.TShape_OneSided_Forward:
            case Block.RelationType.TShape_OneSided_Right:
            case Block.RelationType.TShape_OneSided_Backward:
            case Block.RelationType.TShape_OneSided_Left:
                return "Empty";

            case Block.RelationType.TWideShape_OneSided_Forward:
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Right:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Backward:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Left:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_OneSided_Straight";

            case Block.RelationType.TWideFlip_OneSided_Forward:
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Right:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Backward:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Wall_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Left:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Wall_OneSided_Straight";

            case Block.RelationType.Cross_OneSided_FLtoBR:
            case Block.RelationType.Cross_OneSided_FRtoBL:
            case Block.RelationType.XBlend_OneSided_1:
            case Block.RelationType.XBlend_OneSided_2:
            case Block.RelationType.XBlend_OneSided_3:
            case Block.RelationType.XBlend_OneSided_4:

            case Block.RelationType.Inner:
                return "Empty";

            case Block.RelationType.Singleton:
                parentBlock.Rot = Vector3.zero;
                return "Wall_Singleton";

            case Block.RelationType.Corner_Inner_OneSided_1:
            case Block.RelationType.Corner_Inner_OneSided_2:
            case Block.RelationType.Corner_Inner_OneSided_3:
            case Block.RelationType.Corner_Inner_OneSided_4:
            case Block.RelationType.Tower:
            case Block.RelationType.TowerSegment:
            default:
                return "Wall_Singleton";
        }
    }
    /// <summary>
    /// Returns the roof prefab for the relation and writes its yaw to currentDecoreGORotation.
    /// DrawRoof resets that yaw to zero first, so cases without an assignment stay unrotated. The
    /// first corner case assigns parentBlock.Rot instead of currentDecoreGORotation.
    /// </summary>
    protected virtual string GetRoofName()
    {
        switch (Relation)
        {
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Roof_BothSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_BothSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_BothSided_Corner";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_BothSided_Corner";


            case Block.RelationType.StraightHor_BothSided:
                return "Roof_BothSided_Straight";
            case Block.RelationType.StraightVert_BothSided:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_BothSided_Straight";


            case Block.RelationType.TShape_BothSided_Forward:
                return "Roof_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_BothSided_TShape";


            case Block.RelationType.Cross_BothSided:
                return "Roof_BothSided_XShape";


            case Block.RelationType.End1:
                currentDecoreGORotation = Vector3.zero;
                return "Roof_BothSided_End";
            case Block.RelationType.End2:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_BothSided_End";
            case Block.RelationType.End3:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_BothSided_End";
            case Block.RelationType.End4:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_BothSided_End";

            case Block.RelationType.Corner_Outer_OneSided_BackwardLeft:
                currentDecoreGORotation = Vector3.zero;
                return "Roof_OneSided_CornerOuter";
            case Block.RelationType.Corner_Outer_OneSided_ForwardLeft:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_CornerOuter";
            case Block.RelationType.Corner_Outer_OneSided_ForwardRight:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_CornerOuter";
            case Block.RelationType.Corner_Outer_OneSided_BackwardRight:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_CornerOuter";

            case Block.RelationType.Corner_Inner_OneSided_1:
                currentDecoreGORotation = Vector3.zero;
                return "Roof_OneSided_CornerInner";
            case Block.RelationType.Corner_Inner_OneSided_2:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_CornerInner";
            case Block.RelationType.Corner_Inner_OneSided_3:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_CornerInner";
            case Block.RelationType.Corner_Inner_OneSided_4:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_CornerInner";

            case Block.RelationType.StraightF_OneSided:
                return chooseTile("Roof_OneSided_Straight", "Roof_OneSided_Straight_Arched");
            case Block.RelationType.StraightR_OneSided:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return chooseTile("Roof_OneSided_Straight", "Roof_OneSided_Straight_Arched");
            case Block.RelationType.StraightB_OneSided:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return chooseTile("Roof_OneSided_Straight", "Roof_OneSided_Straight_Arched");
            case Block.RelationType.StraightL_OneSided:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return chooseTile("Roof_OneSided_Straight", "Roof_OneSided_Straight_Arched");


            case Block.RelationType.TShape_OneSided_Forward:
                return "Roof_OneSided_TShape";
            case Block.RelationType.TShape_OneSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_TShape";
            case Block.RelationType.TShape_OneSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_TShape";
            case Block.RelationType.TShape_OneSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_TShape";


            case Block.RelationType.TWideShape_OneSided_Forward:
                return "Roof_OneSided_TWideShape";
            case Block.RelationType.TWideShape_OneSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_TWideShape";
            case Block.RelationType.TWideShape_OneSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_TWideShape";
            case Block.RelationType.TWideShape_OneSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_TWideShape";


            case Block.RelationType.TWideFlip_OneSided_Forward:
                return "Roof_OneSided_TWideShapeFlip";
            case Block.RelationType.TWideFlip_OneSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_TWideShapeFlip";
            case Block.RelationType.TWideFlip_OneSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_TWideShapeFlip";
            case Block.RelationType.TWideFlip_OneSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_TWideShapeFlip";


            case Block.RelationType.Cross_OneSided_FLtoBR:
                return "Roof_OneSided_XShape";
            case Block.RelationType.Cross_OneSided_FRtoBL:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_XShape";


            case Block.RelationType.XBlend_OneSided_1:
                return "Roof_OneSided_XBlend";
            case Block.RelationType.XBlend_OneSided_2:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Roof_OneSided_XBlend";
            case Block.RelationType.XBlend_OneSided_3:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Roof_OneSided_XBlend";
            case Block.RelationType.XBlend_OneSided_4:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Roof_OneSided_XBlend";


            case Block.RelationType.Inner:
                return "Roof_OneSided_Inner";


            case Block.RelationType.Tower:
                return "Roof_Tower";

            // The yaw is 0 or 90, chosen by NextBySeed(gridSeed, 2). The 75/25 weights then pick
            // the simple or the arched roof, and both draws are seeded by gridSeed.
            case Block.RelationType.Singleton:
                int seed = Rand.NextBySeed(gridSeed, 2);
                if (seed == 0) currentDecoreGORotation = Vector3.zero;
                else currentDecoreGORotation = new Vector3(0, 90, 0);

                int random = Rand.GetIndexByWeight(new int[] { 75, 25 }, gridSeed);
                switch (random)
                {
                    case 0:
                        return "Roof_Singleton_Simple";
                    case 1:
                        return "Roof_Singleton_Arched";
                }
                // Reached only when GetIndexByWeight returns something other than 0 or 1.
                return "Roof_Singleton_Simple";

            case Block.RelationType.TowerSegment:
            default:
                return "Roof_Singleton_Simple";
        }
    }

    /// <summary>
    /// The index is seeded by gridSeed alone. Every lookup on this block therefore uses the same
    /// seed, and blocks with the same X * Z product are seeded alike.
    /// </summary>
    protected string chooseTile(params string[] tiles)
    {
        int i = Rand.NextBySeed(gridSeed, 0, tiles.Length);

        return tiles[i];
    }
    /// <summary>
    /// Picks the basement prefab the same way GetRoofName picks a roof. The yaw goes to
    /// currentDecoreGORotation, but DrawRevement places the result with parentBlock.Rot, so the yaw
    /// written here is left for the next decoration. Inner corners, one-sided T shapes, crosses,
    /// blends, inner blocks and Cross_BothSided return "Empty".
    /// </summary>
    protected string GetRevementName()
    {
        switch (Relation)
        {
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_Corner";

            case Block.RelationType.StraightHor_BothSided:
                return chooseTile("Basemant_BothSided_Straight", "Basemant_BothSided_Straight_Narrow");
            case Block.RelationType.StraightVert_BothSided:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return chooseTile("Basemant_BothSided_Straight", "Basemant_BothSided_Straight_Narrow");

            case Block.RelationType.TShape_BothSided_Forward:
                return "Basemant_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_BothSided_TShape";
            case Block.RelationType.TShape_BothSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_BothSided_TShape";

            case Block.RelationType.Cross_BothSided:
                return "Empty";

            case Block.RelationType.End1:
                currentDecoreGORotation = Vector3.zero;
                return "Basemant_End";
            case Block.RelationType.End2:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_End";
            case Block.RelationType.End3:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_End";
            case Block.RelationType.End4:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_End";

            case Block.RelationType.Corner_Outer_OneSided_BackwardLeft:
                currentDecoreGORotation = Vector3.zero;
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_OneSided_ForwardLeft:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_OneSided_ForwardRight:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_Corner";
            case Block.RelationType.Corner_Outer_OneSided_BackwardRight:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_Corner";

            case Block.RelationType.Corner_Inner_OneSided_1:
            case Block.RelationType.Corner_Inner_OneSided_2:
            case Block.RelationType.Corner_Inner_OneSided_3:
            case Block.RelationType.Corner_Inner_OneSided_4:
                return "Empty";

            case Block.RelationType.StraightF_OneSided:
                return chooseTile("Basemant_OneSided_Straight", "Basemant_OneSided_Straight_Narrow");
            case Block.RelationType.StraightR_OneSided:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return chooseTile("Basemant_OneSided_Straight", "Basemant_OneSided_Straight_Narrow");
            case Block.RelationType.StraightB_OneSided:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return chooseTile("Basemant_OneSided_Straight", "Basemant_OneSided_Straight_Narrow");
            case Block.RelationType.StraightL_OneSided:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return chooseTile("Basemant_OneSided_Straight", "Basemant_OneSided_Straight_Narrow");

            case Block.RelationType.TShape_OneSided_Forward:
            case Block.RelationType.TShape_OneSided_Right:
            case Block.RelationType.TShape_OneSided_Backward:
            case Block.RelationType.TShape_OneSided_Left:
                return "Empty";

            case Block.RelationType.TWideShape_OneSided_Forward:
                currentDecoreGORotation = Vector3.zero;
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideShape_OneSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_OneSided_Straight";

            case Block.RelationType.TWideFlip_OneSided_Forward:
                currentDecoreGORotation = Vector3.zero;
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Right:
                currentDecoreGORotation = new Vector3(0, 90, 0);
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Backward:
                currentDecoreGORotation = new Vector3(0, 180, 0);
                return "Basemant_OneSided_Straight";
            case Block.RelationType.TWideFlip_OneSided_Left:
                currentDecoreGORotation = new Vector3(0, 270, 0);
                return "Basemant_OneSided_Straight";

            case Block.RelationType.Cross_OneSided_FLtoBR:
            case Block.RelationType.Cross_OneSided_FRtoBL:
            case Block.RelationType.XBlend_OneSided_1:
            case Block.RelationType.XBlend_OneSided_2:
            case Block.RelationType.XBlend_OneSided_3:
            case Block.RelationType.XBlend_OneSided_4:
            case Block.RelationType.Inner:
                return "Empty";


            case Block.RelationType.Tower:
            case Block.RelationType.TowerSegment:
            case Block.RelationType.Singleton:
            default:
                return "Basemant_Singleton";
        }
    }

    /// <summary>
    /// Takes a 1-based side and returns a shift only for a narrow straight tile. For horizontal,
    /// forward and backward straights, side 1 shifts by -StraightWallOffset on z and side 3 by
    /// +StraightWallOffset. For vertical, left and right straights, side 2 shifts by
    /// -StraightWallOffset on x and side 4 by +StraightWallOffset. With offset 0.2, side 3 gives
    /// (0, 0, 0.2); every other case gives zero.
    /// </summary>
    protected Vector3 GetOffset(int inx)
    {
        if (!isTileNarrow)
        {
            return Vector3.zero;
        }
        if (Relation == Block.RelationType.StraightHor_BothSided || Relation == Block.RelationType.StraightF_OneSided ||
            Relation == Block.RelationType.StraightB_OneSided)
        {
            switch (inx)
            {
                case 1:
                    return new Vector3(0, 0, -StraightWallOffset);
                case 3:
                    return new Vector3(0, 0, StraightWallOffset);
                default:
                    return Vector3.zero;
            }
        }
        else if (Relation == Block.RelationType.StraightVert_BothSided || Relation == Block.RelationType.StraightL_OneSided ||
            Relation == Block.RelationType.StraightR_OneSided)
        {
            switch (inx)
            {
                case 2:
                    return new Vector3(-StraightWallOffset, 0, 0);
                case 4:
                    return new Vector3(StraightWallOffset, 0, 0);
                default:
                    return Vector3.zero;
            }
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Only blocks at Y 1 get doors. Without a Building, a singleton picks a random side, and any
    /// other block gets a door only when a neighbour's door faces it. With a Building, the block's
    /// stored DoorWallIndex is reused. The result is written back to parentBlock.DoorWallIndex,
    /// where isBlockStoredDoor reads it for neighbours drawn later.
    /// </summary>
    protected void DrawDoor()
    {
        if (parentBlock.Y == 1)
        {
            Block neighbor = null;
            if (parentBlock.Building == null)
            {
                if (Relation == Block.RelationType.Singleton)
                {
                    // UnityEngine.Random.Range with int bounds excludes the maximum, so this gives
                    // 1 to 4. The draw uses Unity's global generator, not gridSeed.
                    DoorWallIndex = UnityEngine.Random.Range(1, 5);
                }
                else
                {
                    bool isStored = false;
                    int i = BlockRelationArr.Length;
                    // Scans the neighbours from left to forward and stops at the first one whose
                    // door faces this block.
                    while(i-- > 0)
                    {
                        if (BlockRelationArr[i] != null &&
                            isBlockStoredDoor(BlockRelationArr[i]))
                        {
                            isStored = true;
                            neighbor = BlockRelationArr[i];
                            // Clears the neighbour's stored index so that door is not matched
                            // again; this block then takes a door on one of its own open sides.
                            neighbor.DoorWallIndex = 0;
                            break;
                        }
                    }

                    if (isStored)
                    {
                        // Converts the chosen 0-based wallSide to the 1-based door index; backward
                        // (2), for example, becomes 3.
                        DoorWallIndex = (int)AvailableSidesList[UnityEngine.Random.Range(0, AvailableSidesList.Count)] + 1;
                    }
                    else
                    {
                        DoorWallIndex = 0;
                    }

                }
            }
            else
            {
                // If the block has no stored door, the field keeps whatever value it already held.
                if(parentBlock.DoorWallIndex != 0)
                {
                    DoorWallIndex = parentBlock.DoorWallIndex;
                }
            }
            
            // Nothing is placed when no door was chosen, but the index is still written back
            // below.
            if (DoorWallIndex != 0)
            {
                GameObject go = Util.instantiate(GetDecoreGOPath("Door"), parentBlock.Pos +
                                                                          GetOffset(DoorWallIndex), getAngleBy(DoorWallIndex));
                Util.SetParentGO(go, parentBlock.GO);
                parentBlock.decore.Add(go);
                // Frees the door wall from decoration by removing the wallSide equal to the index
                // minus one, so windows and wall assets drawn afterwards avoid it.
                AvailableSidesList.RemoveAll(item => (int)item == DoorWallIndex - 1);
            }
            parentBlock.DoorWallIndex = DoorWallIndex;

        }
    }


    /// <summary>
    /// By default a roof is drawn only when no block sits above. With canDrawUnderTheBlock it is
    /// drawn even under another block, unless that block is a Tower.
    /// </summary>
    protected virtual void DrawRoof(bool canDrawUnderTheBlock = false)
    {
        if (!canDrawUnderTheBlock)
        {
            if (parentBlock.HigherBlock != null ) return;
        }
        else if (parentBlock.HigherBlock != null && parentBlock.HigherBlock.Relation == Block.RelationType.Tower)
        {
            return;
        }
        // Reset before the lookup so that relations which set no yaw get zero. The roof sits one
        // unit above the block position.
        currentDecoreGORotation = Vector3.zero;
        GameObject go = Util.instantiate(GetDecoreGOPath(GetRoofName()), parentBlock.Pos + Vector3.up, currentDecoreGORotation);
        Util.SetParentGO(go, parentBlock.GO);
        parentBlock.decore.Add(go);
    }

    /// <summary>
    /// Uses currentDecoreGORotation as left by the last name lookup or by DrawRoof.
    /// </summary>
    protected void drawDecoreGO(string decoreName, Vector3 offset = default(Vector3))
    {
        GameObject go = Util.instantiate(GetDecoreGOPath(decoreName), parentBlock.Pos + offset, currentDecoreGORotation);
        Util.SetParentGO(go, parentBlock.GO);
        parentBlock.decore.Add(go);
    }
    /// <summary>
    /// Runs only when Y - 1 is 0, that is when Y is 1. GetRevementName is called twice, and each
    /// call may rewrite currentDecoreGORotation.
    /// </summary>
    protected void DrawRevement()
    {
        if (parentBlock.Y-1 == 0)
        {
            string goPath;
            if (GetRevementName() == "Empty")
            {
                goPath = emptyDecorePath;
            }
            else
            {
                goPath = GetDecoreGOPath(GetRevementName());
            }
            GameObject go = Util.instantiate(goPath, parentBlock.Pos, parentBlock.Rot);
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);
        }
    }
    /// <summary>
    /// Passes the window name to drawWallAssets. With variationsCount above zero, the name may gain
    /// a numeric suffix such as Window_2.
    /// </summary>
    protected virtual void DrawWindows(int variationsCount = 0, int seed = 0, int returnChance = 25)
    {
        drawWallAssets("Window", variationsCount, seed, returnChance);
    }

    /// <summary>
    /// Places at most one asset per call, on the last side in AvailableSidesList. Both paths
    /// through the loop body return, so earlier sides are reached only by later calls after this
    /// one removes its side. Example: gridSeed 12, seed 0 and sides [forward, left] give, for left
    /// (3), seed 12 - 3 = 9. If NextBoolBySeed(returnChance, 9) is true nothing is placed;
    /// otherwise the asset goes on the left wall and left is removed.
    /// </summary>
    protected void drawWallAssets(string assetName = "WallAsset", int variationsCount = 0, int seed = 0, int returnChance = 25)
    {
        int i = AvailableSidesList.Count;
        while (i-- > 0)
        {
            // A zero seed means "derive from gridSeed". A non-zero seed only selects the
            // floor-scaled formula Y * gridSeed - side; its own value is not otherwise used.
            if (seed == 0)
            {
                seed = gridSeed - (int)AvailableSidesList[i];
            }
            else
            {
                seed = parentBlock.Y * gridSeed - (int)AvailableSidesList[i];
            }
            

            if (Rand.NextBoolBySeed(returnChance, seed))
            {
                return;
            }
            int directionIndex = (int)AvailableSidesList[i];
            string reservedAssetName = assetName;

            // A separate seeded draw with weight 50 decides whether to append a suffix taken from
            // NextBySeed(seed, 1, variationsCount + 1).
            if (variationsCount > 0 && Rand.NextBoolBySeed(50, seed - (int)AvailableSidesList[i]))
            {
                reservedAssetName += "_" + Rand.NextBySeed(seed, 1, variationsCount + 1);
            }

            // Removed before placing, so later helpers see the side as taken.
            AvailableSidesList.Remove(AvailableSidesList[i]);
            // GetOffset needs the 1-based side, hence the +1. The yaw is 90 times the side value.
            GameObject go = Util.instantiate(GetDecoreGOPath(reservedAssetName), parentBlock.Pos + GetOffset(directionIndex + 1),
                                                getAngleBy(directionIndex, 90));
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);

            return;
        }
    }
    /// <summary>
    /// Runs only on Y 1 and uses the FirstFloorAsset prefab names.
    /// </summary>
    protected virtual void drawFirstFloorAssets(int variationsCount = 0, int seed = 0, int returnChance = 25)
    {
        if (parentBlock.Y != 1) return;

        drawWallAssets("FirstFloorAsset", variationsCount, seed, returnChance);
    }
    /// <summary>
    /// Puts planks on every open side and, unlike drawWallAssets, leaves AvailableSidesList
    /// unchanged.
    /// </summary>
    protected virtual void DrawPlanks()
    {
        int i = AvailableSidesList.Count;
        while (i-- > 0)
        {
            int directionIndex = (int)AvailableSidesList[i];
            GameObject go = Util.instantiate(GetDecoreGOPath("Planks"), parentBlock.Pos + GetOffset(directionIndex + 1),
                                                getAngleBy(directionIndex, 90));
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);
        }
    }
    /// <summary>
    /// Skipped when NextBoolBySeed(50, gridSeed * 2) is true. Otherwise timber is drawn only on a
    /// singleton with nothing above it, and drawing it sets isTopStored, which stops the chimney.
    /// </summary>
    protected void DrawRoofTimber()
    {
        if (Rand.NextBoolBySeed(50, gridSeed * 2))
        {
            return;
        }

        if (Relation == Block.RelationType.Singleton)
        {
            if (parentBlock.HigherBlock != null) return;
            // Set before instantiation, so DrawChimney skips this block whenever it runs after
            // this method.
            isTopStored = true;
            int seed = gridSeed + 2;
            string prefabName;
            if (Rand.NextBoolBySeed(50, seed))
            {
                prefabName = "Timber_Curved";
            }
            else
            {
                prefabName = "Timber";
            }
            GameObject go = Util.instantiate(GetDecoreGOPath(prefabName), parentBlock.Pos + Vector3.up, currentDecoreGORotation);
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);
        }
    }
    /// <summary>
    /// Keeps at most one chimney per Building. The method returns early when another block already
    /// holds Building.ChimneyBlock, and the first top block that draws a chimney claims that slot.
    /// Blocks without a Building can each get one. The extra -0.07 on y lowers the chimney slightly
    /// below the one-unit roof height.
    /// </summary>
    protected virtual void DrawChimney(bool hasVariations = true)
    {
        if (isTopStored == true) return;
        if (parentBlock.Building != null && parentBlock.Building.ChimneyBlock != null && parentBlock.Building.ChimneyBlock != parentBlock)
        {
            return;
        }
        if (parentBlock.HigherBlock == null)
        {
            string prefabName;
            if (hasVariations)
            {
                if (Rand.NextBoolBySeed(50, gridSeed + 2))
                {
                    prefabName = "Chimney";
                }
                else
                {
                    prefabName = "Chimney_Thin";
                }
            }
            else
            {
                prefabName = "Chimney";
            }
            GameObject go = Util.instantiate(GetDecoreGOPath(prefabName),parentBlock.Pos + Vector3.up+new Vector3(0,-0.07f,0), currentDecoreGORotation);
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);

            if (parentBlock.Building != null)
            {
                parentBlock.Building.ChimneyBlock = parentBlock;
            }
        }
    }
    /// <summary>
    /// One plank per open side, placed at the block position without the narrow offset and turned
    /// 90 times the side value.
    /// </summary>
    protected void DrawStraightWallPlanks()
    {
        for (int i = 0; i < AvailableSidesList.Count; i++)
        {
            int directionIndex = (int)AvailableSidesList[i];
            GameObject go = Util.instantiate(GetDecoreGOPath("Block_Straight_Plank"), parentBlock.Pos, getAngleBy(directionIndex, 90));
            Util.SetParentGO(go, parentBlock.GO);
            parentBlock.decore.Add(go);
        }
    }

    /// <summary>
    /// Walks the open sides in list order. The first side whose StackSpawnWeight draw is true ends
    /// the loop, so no later side gets a stack. The seeds use the list index i, not the side value.
    /// </summary>
    protected void DrawStacks()
    {
        for (int i = 0; i < AvailableSidesList.Count; i++)
        {
            if (Rand.NextBoolBySeed(settings.StackSpawnWeight, gridSeed + i))
            {
                return;
            }
            StackElement stackElement;
            // A draw with weight 85 picks Box; otherwise the stack is made of Barrel.
            if (Rand.NextBoolBySeed(85, gridSeed * gridSeed - i))
            {
                stackElement = StackElement.Box;
            }
            else
            {
                stackElement = StackElement.Barrel;
            }
            drawStack(stackElement, AvailableSidesList[i]);
        }
    }

    /// <summary>
    /// Builds the stack around a temporary pivot at the block position. Elements are placed as if
    /// in front of a forward wall; the pivot is then turned to the target side so they all swing
    /// around the block together. Finally each element moves to parentBlock.GO and the pivot is
    /// destroyed.
    /// </summary>
    protected void drawStack(StackElement stackElement, wallSide wallside)
    {
        List<Vector3> elementPositions = new List<Vector3>();

        elementPositions = getStackElementsPositions(stackElement, wallside);
        GameObject wallsideGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(emptyDecorePath));
        wallsideGO.transform.position = parentBlock.Pos;

        for (int i = 0; i < elementPositions.Count; i++)
        {
            // Each element is pushed one unit forward, lowered by 0.25 plus half its height, and
            // given a random yaw that is the fraction NextInSequence(0, 101) / 100 of
            // MaxRotationAngle.
            GameObject stackELementGO = Util.instantiate(GetDecoreGOPath(stackElement.Name),
                                                         parentBlock.Pos + elementPositions[i]+ Vector3.forward - 
                                                         new Vector3(0, 0.25f + stackElement.Height / 2, 0),
                                                         new Vector3(0, (Rand.NextInSequence(0, 101)/100.0f * stackElement.MaxRotationAngle),0));
            Util.SetParentGO(stackELementGO, wallsideGO);
            parentBlock.decore.Add(stackELementGO);
        }
        // Turns the pivot to the target side; right (1), for example, gives yaw 90.
        wallsideGO.transform.rotation = Quaternion.Euler(getAngleBy(wallside));
        // Runs from the last child down because each SetParent call removes a child from the
        // pivot, which would shift the indices still to be visited in an upward loop. SetParent
        // with one argument keeps world positions, so the rotated placement is kept.
        for (int i = wallsideGO.transform.childCount - 1; i >= 0; i--)
        {
            wallsideGO.transform.GetChild(i).SetParent(parentBlock.GO.transform);
        }
        // The pivot is empty by now; Object.Destroy removes it at the end of the frame.
        UnityEngine.Object.Destroy(wallsideGO);
    }

    /// <summary>
    /// Fills rows from the bottom up, using a seeded grid size and a seeded target count. Example:
    /// rowSize 3 and a target of 7 give lastRowNumber 2 and lastRowSize 1, so rows 0, 1 and 2 hold
    /// 3, 2 and 1 elements. When the target reaches rowSize, the total is one less than the target
    /// because the last full row is shortened by one. Below rowSize the total equals the target.
    /// </summary>
    private List<Vector3> getStackElementsPositions(StackElement stackElement, wallSide wallside)
    {
        // Both sizes are seeded by gridSeed. Only the target count mixes in the side, so stacks on
        // different sides of one block can differ in count.
        int rowSize = Rand.NextBySeed(gridSeed, 1, stackElement.MaxRowSize+1);
        int columnSize = Rand.NextBySeed(gridSeed, 1, stackElement.MaxColumnSize + 1);
        int maxSize = rowSize * columnSize;
        int destinationPlaceNumber = Rand.NextBySeed(gridSeed + (int)wallside, 1, maxSize+1);

        // Integer division gives the number of rows under the partial top row, and the remainder
        // gives that top row's length.
        int lastRowNumber = destinationPlaceNumber / rowSize;
        int lastRowSize = destinationPlaceNumber % rowSize;

        List<Vector3> positions = new List<Vector3>();
        for (int rowNumber = 0; rowNumber < lastRowNumber; rowNumber++)
        {
            int size;
            // The row just under the partial top row is one element shorter.
            if (rowNumber == lastRowNumber - 1)
            {
                size = rowSize - 1;
            }
            else
            {
                size = rowSize;
            }
            positions.AddRange(getRowPositions(stackElement, size, rowNumber));
        }

        // With a remainder of 0 this adds nothing.
        positions.AddRange(getRowPositions(stackElement, lastRowSize, lastRowNumber));

        return positions;
    }

    /// <summary>
    /// Lays rowSize elements along x at spacing Width, starting at -rowSize * Width / 2, at height
    /// rowNumber * Height. For rowSize 3 and Width 1 the x values are -1.5, -0.5 and 0.5. A rowSize
    /// of 0 gives an empty list.
    /// </summary>
    private List<Vector3> getRowPositions(StackElement stackElement, int rowSize, int rowNumber)
    {
        List<Vector3> positions = new List<Vector3>();
        float rowOffset = rowSize * stackElement.Width / 2;
        for (int i = 0; i < rowSize; i++)
        {
            positions.Add(new Vector3(i * stackElement.Width - rowOffset, rowNumber * stackElement.Height, 0));
        }
        return positions;
    }

    /// <summary>
    /// 0-based overload used by drawStack: forward 0, right 90, backward 180, left 270. Overload
    /// resolution sends wallSide arguments here and int arguments to the 1-based virtual version.
    /// </summary>
    private Vector3 getAngleBy(wallSide wallside)
    {
        return new Vector3(0, 90 * (int)wallside, 0);
    }
}
