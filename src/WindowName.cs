/// <summary>
/// Names of the UI windows, one value for each window.
/// </summary>
public enum WindowName
{
    Building,
    MarketPlace,
    Settings,
    Global,
    DailyDouble,
    Dialogue,
    LockedCity,
    City,
    Area,
    Automation,
    NotEnoughMoney,
    NotImplemented,
    SomethingWentWrong
}
