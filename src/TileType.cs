/// <summary>
/// Tile kinds; this enum declares no values.
/// </summary>
public enum TileType
{
}
