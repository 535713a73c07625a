/*
 * Serializable integer 2D point with public x and y and a Zero constant.
 */
using System;

[Serializable]
public struct IntVector2
{
    public int x;
    public int y;

    public static readonly IntVector2 Zero = new IntVector2(0, 0);

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
