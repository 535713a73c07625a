/// <summary>
/// Sets up a bark block with no straight-wall offset, then draws it. Its decoration uses two window
/// variations and a chimney with variations.
/// </summary>
public class BarkMaterializer : Materializer
{
    public BarkMaterializer(Block parentBlock)
        : base(parentBlock)
    {
        StraightWallOffset = 0f;
        Tag = "Bark";

        Draw();
    }

    public override void DrawDecore()
    {
        DrawDoor();
        DrawRoof();
        DrawRevement();
        DrawWindows(variationsCount: 2);
        DrawChimney(hasVariations: true);
    }
}
