/*
 * Opens the automation window when its button is clicked; Awake adds the listener, so the
 * serialized button must be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomationButtonView : MonoBehaviour
{
    Button automateButton;

    [SerializeField]
    private Button automateButtonGO;

    [SerializeField]
    private Button extendButton;

    [SerializeField]
    private Text automateTextField;

    void Awake()
    {
        automateButton = automateButtonGO.GetComponent<Button>();
        automateButton.onClick.AddListener(onClick);
    }

    private void onClick()
    {
        UiController.ShowWindow(WindowName.Automation);
    }
}
