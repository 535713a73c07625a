/// <summary>
/// Result of a build permission check. Accepted gives IsAllowed true with DenyReason none; Denied
/// gives false with the reason passed in.
/// </summary>
public class Licence
{
    public bool IsAllowed;
    public Build.DenyReasons DenyReason;

    public Licence()
    {

    }

    public static Licence Accepted()
    {
        Licence licence = new Licence();
        licence.IsAllowed = true;
        licence.DenyReason = Build.DenyReasons.none;
        return licence;
    }

    public static Licence Denied(Build.DenyReasons denyReason)
    {
        Licence licence = new Licence();
        licence.IsAllowed = false;
        licence.DenyReason = denyReason;
        return licence;
    }
}
