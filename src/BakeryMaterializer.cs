/// <summary>
/// Sets up a bakery block with a 0.15 straight-wall offset and its tag, then draws it. Its
/// decoration adds first-floor assets and planks, and a Singleton block gets a simple roof instead
/// of the base roof.
/// </summary>
public class BakeryMaterializer : Materializer
{
    public BakeryMaterializer(Block parentBlock)
        : base(parentBlock)
    {
        StraightWallOffset = 0.15f;
        Tag = "Bakery";

        Draw();
    }

    public override void DrawDecore()
    {
        DrawDoor();
        drawFirstFloorAssets(1, 0, 25);
        DrawRoof();
        DrawChimney();
        DrawRevement();
        DrawWindows();
        DrawPlanks();
    }

    protected override string GetRoofName()
    {
        if (Relation == Block.RelationType.Singleton)
            return "Roof_Singleton_Simple";

        return base.GetRoofName();
    }
}
