/// <summary>
/// An amount of one Currency, held as a long.
/// </summary>
public interface ICash
{
    Currency Currency { get; }
    long Amount { get; }
}
