using Singleton;

// The tutorial's switch for hints (FeatureType.Hints): a step turns it on or off.
public class HintController : Singleton<HintController>
{
    public bool IsEnabled;
}
