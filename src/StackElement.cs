/// <summary>
/// Size and stacking limits for a stackable prop, with two shared presets built once in the static
/// constructor.
/// </summary>
public class StackElement
{
    public static StackElement Box;
    public static StackElement Barrel;

    static StackElement()
    {
        Box = new StackElement("Box_Wooden", 0.35f, 0.35f, 15f, 2, 2);
        Barrel = new StackElement("Barrel_Wooden", 0.3f, 0.4f, 30f, 3, 2);
    }

    public string Name;
    public float Width;
    public float Height;
    public float MaxRotationAngle;

    public int MaxRowSize;
    public int MaxColumnSize;

    /// <summary>
    /// The stack width and height arguments fill MaxRowSize and MaxColumnSize. For example, Box is
    /// 0.35 by 0.35, turns up to 15 degrees and stacks 2 by 2.
    /// </summary>
    public StackElement(string name, float width, float height, float maxRotationAngle, int maxStackWidth, int maxStackHeight)
    {
        Name = name;
        Width = width;
        Height = height;
        MaxRotationAngle = maxRotationAngle;
        MaxRowSize = maxStackWidth;
        MaxColumnSize = maxStackHeight;
    }
}
