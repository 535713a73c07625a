/*
 * Market entry that adds a bonus line and a level suffix to the base title.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpgradableItemView : ItemView
{
    public Text BonusTitle;
    private UpgradableItem upgItem;

    public override void Initialize(Item item, ScrollWindowView scrollView)
    {
        // upgItem is set before base.Initialize, because that calls the overridden
        // displayTextField, which reads it.
        upgItem = item as UpgradableItem;
        base.Initialize(item, scrollView);
    }

    protected override void displayTextField()
    {
        base.displayTextField();
        // A multiplier of 0.25 shows "+25%". The base call resets Title first, so the level suffix
        // (Step - 1) does not stack when both language subscriptions run.
        BonusTitle.text = Localization.GetString(upgItem.BonusType) + " +" + (upgItem.GetBonusMultiplier()*100) + "%";
        Title.text += " " + Localization.GetString("IngameScreen.BuildingDashboard.Lvl.Text") + (upgItem.Step - 1);
    }

    private void Start()
    {
        EventAggregator.LanguageChanged.Subscribe(displayTextField);
    }
    private void OnDestroy()
    {
        EventAggregator.LanguageChanged.Unsubscribe(displayTextField);
    }
}
