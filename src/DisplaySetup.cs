/// <summary>
/// Holds three display flags that Set assigns together in one call; the struct has no other
/// behaviour.
/// </summary>
public struct DisplaySetup {
    public bool MustDisplayimmediately;
    public bool MustBlurDynamically;
    public bool MustBlurWithCustomImage;
    public void Set (bool mustDisplayimmediately, bool mustBlurDynamically, bool mustBlurWithCustomImage) {
        MustDisplayimmediately = mustDisplayimmediately;
        MustBlurDynamically = mustBlurDynamically;
        MustBlurWithCustomImage = mustBlurWithCustomImage;

    }
}
