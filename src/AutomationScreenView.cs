/*
 * Binds its action button to the controller instance that the controller's Awake registers.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomationScreenView : PopupView {
    [SerializeField]
    Button actionButton;

    void Start () {
        actionButton.onClick.AddListener (AutomationScreenController.Instance.OnAutomateButtonClick);
    }
}
