/*
 * Runs a tutorial step that ends once the step city's wallet for one currency reaches a required
 * amount. StartStep may overwrite that amount from a CollectAmountReplacer or a CollectMultiplier
 * on the model, then hands over to CityRequiring, which calls Run while the city is current. Run
 * reports progress, aims a hand hint at the last block of the building that produces the currency
 * and listens for cash changes. Each change updates progress and either ends the step or hides the
 * hint until the next collection is due. EndStep disposes the subscriptions and the view before it
 * releases the city requirement.
 */
using System;
using UnityEngine;
using Singleton;

public class CollectCurrencyController : StepController {

    public static CollectCurrencyController Instance;

    [SerializeField] CollectCurrencyView view;
    CityRequiring req;
    CollectCurrencyModel collectCurrencyModel;
    Block block;
    /// <summary>
    /// Extra seconds added to a building's collect timing before the hint is shown again.
    /// </summary>
    [SerializeField] float collectDelayTime;

    public CollectCurrencyController() {

    }

    void Awake() {
        Instance = this;
        req = new CityRequiring(this);
    }

    public override bool IsCompleted() {
        // Reads the step city's bank, not the global one, against RequiredValue, which StartStep
        // may have overwritten.
        return getCurrentCash() >= collectCurrencyModel.RequiredValue;
    }

    long getCurrentCash() {
        return City.GetByID(model.CityID).Bank.GetWallet(collectCurrencyModel.Currency).Amount;
    }

    void OnCurrencyChanged() {
        GoalController.Instance.UpdateProgress(getCurrentCash());
        if (IsCompleted()) {
            EndStep();
        }
        else if (mayDisplayView) {
            // The hint stays hidden for a full collect cycle plus the delay; CollectTime 5 and a
            // delay of 1 keep it hidden for 6 seconds, after which it is shown again.
            view.HideForSeconds(block.Building.CollectTime + collectDelayTime);
        }
    }

    public override void StartStep(StepModel stepModel) {
        this.model = stepModel;
        this.collectCurrencyModel = stepModel as CollectCurrencyModel;
        // setMultiplier runs second, so a multiplier's value wins over a replacer's when the model
        // has both.
        setReqValue();
        setMultiplier();


        base.StartStep(stepModel);

        // The city check comes last because it may call Run at once, which needs the model and the
        // base setup in place.
        req.OnStepStart();
    }

    void onAutomationStarted() {
        view.Display(false);
    }

    public override void EndStep() {
        Dispose();

        req.OnStepEnd();
        base.EndStep();
    }

    public override void Dispose() {

        // Dispose can run from inside OnCurrencyChanged when the goal is reached, that is, while
        // this same event is being handled.
        EventAggregator.CashAmountChanged(collectCurrencyModel.Currency).UnsubscribeDelayed(OnCurrencyChanged);
        EventAggregator.CurrentCityAutomationStarted.Unsubscribe(onAutomationStarted);

        // mayDisplayView is read again here, so a city that automated its bank mid-step leaves the
        // view as it is.
        if (mayDisplayView) {
            view.Display(false);
        }

        base.Dispose();
    }

    void setReqValue() {
        CollectAmountReplacer collectAmount = model.GetComponent<CollectAmountReplacer>();
        if (collectAmount != null) {
            collectCurrencyModel.RequiredValue = collectAmount.Value;
        }
    }

    void setMultiplier() {
        var multiplier = model.GetComponent<CollectMultiplier>();
        if (multiplier != null) {
            long value;
            // A cached goal per multiplier ID keeps the target fixed when the step restarts; only
            // the first run computes it from the global bank and stores it.
            if (ProgressController.PlayerData.Tutorial.HasGoal(multiplier.ID)) {
                value = ProgressController.PlayerData.Tutorial.GetCachedGoal(multiplier.ID);
            } else {
                long wallet = Singleton<EconomyController>.Instance.GlobalBank.GetWallet(collectCurrencyModel.Currency).Amount;
                // A global wallet of 4,700 with Multiplier 3 gives a goal of 15,000.
                value = multiplier.MultiplyValue(wallet);
                ProgressController.PlayerData.Tutorial.AddCachedGoal(multiplier.ID, value);
            }

            collectCurrencyModel.RequiredValue = value;
        }
    }

    void displayView() {
        view.Display(true);
    }

    /// <summary>
    /// An already met goal ends the step at once, with nothing shown or subscribed.
    /// </summary>
    public override void Run() {
        GoalController.Instance.UpdateProgress(getCurrentCash());
        if (IsCompleted()) {
            EndStep();
            return;
        }
        EventAggregator.CollectCurrencyStepStarted.Publish(collectCurrencyModel.Currency);

        if (mayDisplayView) {
            Currency curr = collectCurrencyModel.Currency;
            // Takes the first building whose Currency matches and uses its last block as the
            // target for the camera and the hand.
            block = BuildController.BuildingList.Find(building => building.Currency == curr).Blocks.GetLast();
            view.Initialize(block.Pos);
            // The hint shows once the building's current cycle ends plus the delay; CollectTime
            // 10, Dashboard time 4 and a delay of 1 show it after 7 seconds. The string must match
            // the method name displayView.
            base.Invoke("displayView", block.Building.CollectTime - block.Building.Dashboard.CurrentTime + collectDelayTime);
        }

        EventAggregator.CashAmountChanged(collectCurrencyModel.Currency).Subscribe(OnCurrencyChanged);
        EventAggregator.CurrentCityAutomationStarted.Subscribe(onAutomationStarted);
        base.Run();
    }

    bool mayDisplayView {
        // Uses the current city, not the step city, and is checked again at every use.
        get { return collectCurrencyModel.IsVisible && !World.CurrentCity.Bank.IsAutomated; }
    }

    void OnDestroy() {

    }
}
