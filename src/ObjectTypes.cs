/// <summary>
/// Tray object kinds; the names match the tray objects and their Resources folders.
/// </summary>
public enum ObjectTypes
{
    HouseBlock,
    MarketBlock,
    WallBlock,
    DecoreObject
}
