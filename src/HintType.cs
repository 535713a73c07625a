/// <summary>
/// Hint kinds; HintModel keeps the learned ones in its LearnedHints list.
/// </summary>
public enum HintType
{
}
