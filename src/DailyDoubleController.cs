/*
 * Runs the daily double popup. Invoke takes wallets and a multiplier, marks the welcome screen as
 * shown, and builds cash entries of revenue times multiplier, skipping zero-revenue wallets.
 * Pressing the offered button hides it and shows a rewarded video, whose reward doubles each cash
 * entry.
 */
using UnityEngine;

public class DailyDoubleController : WindowController {
    public static DailyDoubleController Instance;
    private CashListController cashListController;
    private float multiplier;
    private Cash[] cashes;

    void Awake () {
        Instance = this;
    }

    public override void Invoke () {
        base.Invoke ();

        Initialize (InitialParameters[0] as Wallet[], (float) InitialParameters[1]);
        World.CurrentCity.WelcomeScreenDisplayed = true;

    }

    public override void Close () {
        (View as DailyDoubleView).RevertCashGrid ();
        cashListController.unsubscribeControllers ();
        base.Close ();
    }

    public void Initialize (Wallet[] wallets, float multiplier) {
        this.multiplier = multiplier;
        cashes = getCashes (wallets);
        var cashListView = View.GetComponent<CashListView>();
        (View as DailyDoubleView).Initialize (World.CurrentCity.Name, mustSuggestDailyDouble, cashListView);
        cashListController = new CashListController (cashes, cashListView);
        cashListController.subscribeControllers ();
        (View as DailyDoubleView).SetupCashGrid ();
    }
    /// <summary>
    /// The stored date is in ticks and Today is midnight, so a claim at 10:00 today hides the offer
    /// until tomorrow.
    /// </summary>
    bool mustSuggestDailyDouble { get { return TimeService.Today > new System.DateTime (World.CurrentCity.Bank.LastDailyDoubleDate); } }
    void AddDailyDouble () {
        for (int i = 0; i < cashes.Length; i++) {
            cashes[i].Amount *= 2;
            // After doubling, Amount / 2 is the original amount, so the credit repeats what was
            // already earned; e.g. 150 becomes 300 and 150 is added.
            Singleton.Singleton<EconomyController>.Instance.Change (cashes[i].Amount / 2, cashes[i].Currency, true);
        }
        World.CurrentCity.Bank.LastDailyDoubleDate = TimeService.Now.Ticks;
    }

    private Cash[] getCashes (Wallet[] wallets) {
        var list = new System.Collections.Generic.List<Cash> ();
        for (int i = 0; i < wallets.Length; i++) {
            if (wallets[i].Revenue == 0)
                continue;
            // The cast truncates, e.g. revenue 10 with multiplier 1.5 gives 15.
            list.Add (new Cash ((long) (wallets[i].Revenue * multiplier), wallets[i].Currency));
        }
        return list.ToArray ();
    }
    public void ShowRewardedVideo () {

        AdsService.ShowRewardedVideo (AdPlacement.DailyDouble, AddDailyDouble);
    }

    public void OnDailyButtonPressed () {
        ShowRewardedVideo ();
        (View as DailyDoubleView).DisplayDailyDoubleButton (false);
    }

}
