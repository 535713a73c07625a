/// <summary>
/// Hovel block with a 0.17 straight-wall offset. Its decoration adds stacks and roof timber along
/// with the door, roof, chimney variations, revement, windows and planks.
/// </summary>
public class HovelMaterializer : Materializer
{
    public HovelMaterializer(Block parentBlock)
        : base(parentBlock)
    {
        StraightWallOffset = 0.17f;
        Tag = "Hovel";

        Draw();
    }

    public override void DrawDecore()
    {
        DrawDoor();
        DrawStacks();
        DrawRoof();
        DrawRoofTimber();
        DrawChimney(hasVariations: true);
        DrawRevement();
        DrawWindows();
        DrawPlanks();
    }
}
