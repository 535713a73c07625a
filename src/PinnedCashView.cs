/*
 * A CashView that CashListView reuses for the currency set in its Currency field.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinnedCashView : CashView {

    public Currency Currency;
}
