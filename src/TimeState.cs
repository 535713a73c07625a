/// <summary>
/// Status values Locked, Proceccing and Unlocked, in that declared order.
/// </summary>
public enum TimeState
{
    Locked,
    Proceccing,
    Unlocked
}
