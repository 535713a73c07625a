/*
 * Values naming why an action in Build is denied, starting with none.
 */
namespace Build
{
    public enum DenyReasons
    {
        none,
        RunOutOfMoney,
        TooClosetoAnotherBuilding,
        TutorialStepSecondFloor,
        IsLocked,
        CancelByUser
    }
}
