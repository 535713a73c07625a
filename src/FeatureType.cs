/// <summary>
/// Feature kinds with a leading none; Hints pairs with HintController's switch.
/// </summary>
public enum FeatureType
{
    none,
    MarketScreen,
    BuildingScreen,
    Editing,
    CameraScroll,
    UiElement,
    Area,
    FirstFloor,
    Build,
    Hints
}
