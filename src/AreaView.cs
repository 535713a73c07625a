/*
 * Shows an area's dashboard, swaps between its buy button and its timer, and forwards button
 * clicks to a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaView : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonGO;
    [SerializeField]
    private GameObject timerGO;
    [SerializeField]
    private Button button;

    [SerializeField]
    public void Display(bool value)
    {
        gameObject.SetActive(value);
    }

    public void DisplayTimer(bool value = true)
    {
        timerGO.SetActive(value);
        // The button and the timer are never shown together.
        buttonGO.SetActive(!value);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void AddButtonCallback(System.Action action)
    {
        // Each call adds another listener, and earlier ones remain.
        button.onClick.AddListener(() => { action(); });
    }
}
