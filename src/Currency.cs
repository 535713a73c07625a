/// <summary>
/// Kinds of money and resources; ICash pairs one with an amount.
/// </summary>
public enum Currency
{
    Soft,
    Hard,
    Bread,
    Meat,
    Steel,
    Gold
}
