public partial class BuildingScreenView {
    /// <summary>
    /// Publishes BuildingScreenOpened each time the view becomes enabled.
    /// </summary>
    public void OnEnable () {
        EventAggregator.BuildingScreenOpened.Publish ();
    }
}
