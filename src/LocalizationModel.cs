using UnityEngine;

// The language the texts are shown in; it starts as the device's, and a change re-translates what is shown.
public static class LocalizationModel
{
    static SystemLanguage currentLanguage = Application.systemLanguage;

    public static SystemLanguage CurrentLanguage
    {
        get => currentLanguage;
        set
        {
            if (value == currentLanguage) return;
            currentLanguage = value;
            EventAggregator.LanguageChanged.Publish();
        }
    }
}
