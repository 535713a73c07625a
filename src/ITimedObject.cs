/// <summary>
/// Declares no members, so implementing it only marks a type.
/// </summary>
public interface ITimedObject
{
}
