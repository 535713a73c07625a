/*
 * Shows a cash target as a progress bar. The fill is the global wallet's amount for that currency
 * divided by the target amount. Once the fill reaches 1, it publishes AccesableCashAmountReached a
 * single time and unsubscribes using the delayed form.
 */
using UnityEngine;
using Singleton;

public class CashProgressController : CashController
    {
    private ProgressBarLayeredView progressBarView;

    private bool isProgressGained = false;

    /// <summary>
    /// The fill is also computed here, so a target that is already met on creation publishes and
    /// unsubscribes at once.
    /// </summary>
    public CashProgressController(ICash model, CashView view)
        : base(model, view)
    {
        Subscribe();
        progressBarView = view.GetComponent<ProgressBarLayeredView>();

        progressBarView.UpdateFillRate(getFillAmount());
    }

    /// <summary>
    /// For example, a global amount of 150 against a target of 300 gives 0.5, and 300 gives 1.0,
    /// which takes the reached path. A target of 0 yields 0 instead of dividing.
    /// </summary>
    float getFillAmount()
    {
        float fillrate;

        long accumulatedGlobalAmount = Singleton<World>.Instance.GlobalBank.GetWallet(model.Currency).Amount;

        if (model.Amount != 0)
        {
            fillrate = (float) accumulatedGlobalAmount / (float)model.Amount;

            if (fillrate >= 1)
            {
                Debug.Log("fillRate >= 1");
                PublishProgressGained();
                Unsubscribe(false);
            }
        }
        else
        {
            fillrate = 0.0f;
        }
        return fillrate;
    }

    public override void Update()
    {
        base.Update();        
        progressBarView.UpdateFillRate(getFillAmount());

    }

    private void PublishProgressGained()
    {
        if (isProgressGained) return;

        EventAggregator.AccesableCashAmountReached.Publish();

        isProgressGained = true;

    }
}
