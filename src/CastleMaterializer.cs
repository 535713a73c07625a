/*
 * Draws castle blocks with no wall offset: a roof that may go under the block, revement, door,
 * windows and a tower basement. The basement is added only for a tower segment that stands on a
 * non-straight block. Windows are left off the ground floor (Y == 1) and off every outer corner.
 * The null check on the lower block in mustDrawTowerBasement must run before the corner test reads
 * it.
 */
using UnityEngine;

public class CastleMaterializer : Materializer
{
    public CastleMaterializer(Block parentBlock)
        : base(parentBlock)
    {
        StraightWallOffset = 0f;
        Tag = "Castle";

        Draw();
    }

    /// <summary>
    /// True only when a block exists below and this block is a TowerSegment whose lower block
    /// counts as a corner. For example, a TowerSegment above StraightHor_BothSided gets no
    /// basement.
    /// </summary>
    private bool mustDrawTowerBasement
    {
        get
        {
            // This check comes first because isBottomBlockCorner reads BottomBlock.Relation
            // without a null guard of its own.
            if (parentBlock.BottomBlock == null)
                return false;

            if (Relation == Block.RelationType.TowerSegment && isBottomBlockCorner)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Any lower-block relation outside the six straight kinds and TowerSegment counts as a corner,
    /// so Singleton, End and Corner relations all yield true.
    /// </summary>
    private bool isBottomBlockCorner
    {
        get
        {
            if (parentBlock.BottomBlock.Relation != Block.RelationType.StraightB_OneSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.StraightF_OneSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.StraightHor_BothSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.StraightL_OneSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.StraightR_OneSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.StraightVert_BothSided &&
                parentBlock.BottomBlock.Relation != Block.RelationType.TowerSegment)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Ignores the seed and return chance passed in. It stops on the ground floor and on the eight
    /// outer-corner relations. Otherwise it calls the base with the block's Y as seed and a return
    /// chance of 25, so every block at Y == 3, for example, passes seed 3.
    /// </summary>
    protected override void DrawWindows(int variationsCount = 0, int seed = 0, int returnChance = 25)
    {
        if (parentBlock.Y == 1)
            return;

        seed = parentBlock.Y;

        if (Relation == Block.RelationType.Corner_Outer_BothSided_BackwardLeft ||
            Relation == Block.RelationType.Corner_Outer_BothSided_BackwardRight ||
            Relation == Block.RelationType.Corner_Outer_BothSided_ForwardLeft ||
            Relation == Block.RelationType.Corner_Outer_BothSided_ForwardRight ||
            Relation == Block.RelationType.Corner_Outer_OneSided_BackwardLeft ||
            Relation == Block.RelationType.Corner_Outer_OneSided_BackwardRight ||
            Relation == Block.RelationType.Corner_Outer_OneSided_ForwardLeft ||
            Relation == Block.RelationType.Corner_Outer_OneSided_ForwardRight)
        {
            return;
        }

        base.DrawWindows(variationsCount, seed, 25);
    }

    public override void DrawDecore()
    {
        DrawRoof(canDrawUnderTheBlock: true);
        DrawRevement();
        DrawDoor();
        DrawWindows(variationsCount: 1);
        DrawTowerBasement();
    }

    /// <summary>
    /// Places the basement prefab with a default zero Vector3 whenever mustDrawTowerBasement holds.
    /// </summary>
    private void DrawTowerBasement()
    {
        if (mustDrawTowerBasement)
            drawDecoreGO("Basemant_TowerBase", default(Vector3));
    }

    //пока не используется
    private string GetBattlementName()
    {
        switch (Relation)
        {
            case Block.RelationType.Singleton:
                parentBlock.Rot = Vector3.zero;
                return "Battlement_Def";
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Battlement_Corner";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Battlement_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Battlement_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Battlement_Corner";
            case Block.RelationType.StraightHor_BothSided:
                return "Battlement_Straight";
            case Block.RelationType.StraightVert_BothSided:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Battlement_Straight";
            case Block.RelationType.TowerSegment:
                return "Battlement_Def";
            case Block.RelationType.End1:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Battlement_Twin";
            case Block.RelationType.End3:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Battlement_Twin";
            case Block.RelationType.End4:
                parentBlock.Rot = new Vector3(0, 0, 0);
                return "Battlement_Twin";
            case Block.RelationType.End2:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Battlement_Twin";
            case Block.RelationType.Tower:
                return "Battlement_Def";
            default:
                return "Battlement_Def";
        }
    }
}
