/// <summary>
/// Takes progress as a long value through UpdateProgress.
/// </summary>
public interface IUpgradable
{
    void UpdateProgress(long value);
}
