/*
 * Shows a goal as localized text with a check mark. Initialize stores the key, hides the check and
 * shows the text. SetCompleted shows the check and ignores its argument. The text is localized
 * again when the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextTypeGoalView : MonoBehaviour
{
    public GameObject Check;
    public Text Text;
    string cachedString;


    public void Initialize(string textContent)
    {
        cachedString = textContent;
        Check.SetActive(false);
        displayTextField();
    }

    void displayTextField()
    {
        Text.text = Localization.GetString(cachedString);
    }

    public void SetCompleted(int currentProgress)
    {
        Check.SetActive(true);
    }

    void Start()
    {
        EventAggregator.LanguageChanged.Subscribe(displayTextField);
    }
    void OnDestroy()
    {
        EventAggregator.LanguageChanged.Unsubscribe(displayTextField);
    }
}
