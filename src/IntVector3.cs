/// <summary>
/// Integer 3D point compared by value: == is true for the same reference or two nulls, false when
/// only one side is null, and otherwise compares X, Y and Z; Equals and the 397-multiplier hash use
/// the same three fields.
/// </summary>
public class IntVector3
{
    public int X;
    public int Y;
    public int Z;

    public IntVector3(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public static bool operator ==(IntVector3 a, IntVector3 b)
    {
        if (ReferenceEquals(a, b))
            return true;
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            return false;
        return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
    }

    public static bool operator !=(IntVector3 a, IntVector3 b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is IntVector3 other && this == other;
    }

    public override int GetHashCode()
    {
        return (X * 397 ^ Y) * 397 ^ Z;
    }
}
