/// <summary>
/// Phases of the game's state, from initial through externalActivity.
/// </summary>
public enum State
{
    initial,
    init,
    idle,
    build,
    ui,
    externalActivity
}
