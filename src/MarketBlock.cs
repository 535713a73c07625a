/*
 * A block kind that always draws with DefMarketMaterilizer, whatever its building's level or
 * currency; its other overrides only call the Block versions.
 */
using UnityEngine;

/// <summary>
/// Класс, отвечающий за поведение базарных блоков
/// </summary>
public class MarketBlock : Block
{
    public MarketBuilding MarketBuilding;

    private const int marketBlockDefPrice = 200;

    public MarketBlock(Vector3 pos, ObjectTypes type) : base(pos, type) { }

    public override Materializer GetMaterializer()
    {
        return new DefMarketMaterilizer(this);
    }

    public override void AssignBuilding()
    {
        base.AssignBuilding();
    }

    public override void Erase()
    {
        base.Erase();
    }

    public override void Draw()
    {
        base.Draw();
    }
}
