/*
 * Builds a stone building with a 0.1 wall offset, decorated only with a door, windows and a roof.
 */
using UnityEngine;
public class StoneMaterializer : Materializer
{
	public StoneMaterializer(Block parentBlock) : base(parentBlock)
	{
		StraightWallOffset = 0.1f;
		Tag = "Stone";
		Draw();
	}
	public override void DrawDecore()
	{
		DrawDoor();
		DrawWindows(0, 0, 25);
		DrawRoof(false);
	}
}
