using UnityEngine;
using UnityEngine.UI;

// Put on a Text that holds a key: shows the key's translation, again after each language change.
public class Localizator : MonoBehaviour
{
    Text text;
    string key;

    void Awake()
    {
        // The Text now holds a new key, so an earlier Localizator with the old one goes.
        foreach (var other in GetComponents<Localizator>())
            if (other != this) Destroy(other);
        text = GetComponent<Text>();
        key = text.text;
        translate();
        EventAggregator.LanguageChanged.Subscribe(translate);
    }

    void translate() => text.text = Localization.GetString(key);

    void OnDestroy() => EventAggregator.LanguageChanged.Unsubscribe(translate);
}
