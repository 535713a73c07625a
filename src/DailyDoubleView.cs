/*
 * Popup content for the daily double. Initialize sets the upper text from the localized city name
 * and message, rebinds both buttons, and shows either the double button or the confirm button.
 * SetupCashGrid saves the grid's cell size and enlarges cells when there are few additional
 * cashes; RevertCashGrid restores that size on close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DailyDoubleView : PopupView {

    [SerializeField]
    Text ContentUpperText;
    [SerializeField]
    GameObject DailyDoubleButtonGO;
    [SerializeField]
    GameObject ConfirmButtonGO;

    const int CashCountToThick = 2;
    const int CashCountToSetAsWide = 1;
    Vector2 initialGridSize;
    const float ThicknessMultiplier = 1.35f;

    CashListView cashListView;

    public void Initialize (string cityName, bool mustSuggestDailyDouble, CashListView cashListView) {
        this.cashListView = cashListView;
        ContentUpperText.text = Localization.GetString ("City." + cityName) + " " + Localization.GetString ("DailyDouble.UpperContentText");
        // Listeners are set anew on each Initialize, so reopening the popup does not add them again.
        DailyDoubleButtonGO.GetComponent<Button> ().onClick.RemoveAllListeners ();
        ConfirmButtonGO.GetComponent<Button> ().onClick.RemoveAllListeners ();
        DailyDoubleButtonGO.GetComponent<Button> ().onClick.AddListener (DailyDoubleController.Instance.OnDailyButtonPressed);
        ConfirmButtonGO.GetComponent<Button> ().onClick.AddListener (() => UiController.Instance.CloseCurrentWindow ());
        DisplayDailyDoubleButton (mustSuggestDailyDouble);
    }

    public void DisplayDailyDoubleButton (bool value) {
        DailyDoubleButtonGO.SetActive (value);
        ConfirmButtonGO.SetActive (!value);
    }

    public void SetupCashGrid () {
        Debug.Log ("Setup");
        var layout = cashListView.Layout as GridLayoutGroup;
        var initialSize = layout.cellSize;
        // Saved before any change so RevertCashGrid can undo it; without the revert, the next
        // setup would start from the enlarged size and grow it again.
        initialGridSize = layout.cellSize;
        var width = initialSize.x;
        var height = initialSize.y;

        // Two or fewer additional cashes make cells 1.35 times taller, e.g. 100 high becomes 135;
        // exactly one also stretches the cell to the parent width minus horizontal spacing.
        if (cashListView.AdditionalCashesCount <= CashCountToThick) {
            height *= ThicknessMultiplier;
            Debug.Log ("ApplyThickness");
            if (cashListView.AdditionalCashesCount == CashCountToSetAsWide) {
                var parentSize = (layout.transform.parent as RectTransform).rect.size;
                width = parentSize.x - layout.spacing.x;
            }

        }

        layout.cellSize = new Vector2 (width, height);
        // With zero additional cashes the grid is hidden, though its cells were still made taller.
        cashListView.Layout.gameObject.SetActive (cashListView.AdditionalCashesCount != 0);

    }

    public void RevertCashGrid () {
        var layout = cashListView.Layout as GridLayoutGroup;
        layout.cellSize = initialGridSize;
    }

    public override void Show () {
        base.Show ();
    }

    public override void Close () {
        base.Close ();
    }

}
