/// <summary>
/// Builds a smithy: it sets a 0.15 wall offset and the "Smithy" tag, then calls Draw. Its
/// decoration adds first-floor assets, windows, revetment, a roof and a fixed chimney, which is
/// omitted when the block's Relation is Undefined.
/// </summary>
public class SmithyMaterializer : Materializer
{
	public SmithyMaterializer(Block parentBlock) : base(parentBlock)
	{
		StraightWallOffset = 0.15f;
		Tag = "Smithy";
		Draw();
	}

	public override void DrawDecore()
	{
		DrawDoor();
		drawFirstFloorAssets(3, 0, 65);
		DrawWindows(1, gridSeed * gridSeed, 4);
		DrawRevement();
		DrawRoof(false);
		DrawChimney(false);
	}

	protected override void DrawChimney(bool hasVariations = true)
	{
		if (Relation == Block.RelationType.Undefined)
			return;
		base.DrawChimney(hasVariations);
	}
}
