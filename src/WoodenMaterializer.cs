/*
 * Builds a wooden building with a 0.2 wall offset. Decoration adds a door, roof, revetment,
 * windows, planks and a chimney with variations.
 */
using UnityEngine;

public class WoodenMaterializer : Materializer
{
	public WoodenMaterializer(Block parentBlock) : base(parentBlock)
	{
		StraightWallOffset = 0.2f;
		Tag = "Wooden";
		Draw();
	}

	public override void DrawDecore()
	{
		DrawDoor();
		DrawRoof(false);
		DrawRevement();
		DrawWindows(0, 0, 25);
		DrawPlanks();
		DrawChimney();
	}
}
