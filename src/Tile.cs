/*
 * Plain data class holding one TileType value, with no behaviour.
 */
using UnityEngine;

public class Tile {

    public TileType Type;
}
