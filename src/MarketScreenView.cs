/*
 * Market window view. It spawns an entry per market item from one of two templates into the scroll
 * content. It resets the scroll on each show and clears spawned entries while keeping the
 * templates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketScreenView : ScrollWindowView
{
    public GameObject CloseBtnGO;
    private Button CloseBtn;

    public GameObject ScrollGO;
    public ScrollRect ScrollRect;

    public GameObject ContentGO;
    public GameObject TemplateItemGO;
    public GameObject TemplateUpgrItemGO;

    public CashView WalletView;

    void Awake()
    { 
        CloseBtn = CloseBtnGO.GetComponent<Button>();
        ScrollRect = ScrollGO.GetComponent<ScrollRect>();
    }

    public override void Show()
    {
        base.Show();

        using (var java = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
        {
            java.CallStatic("ShowMsg", "market");
        }

        // Each opening starts the list scrolled to its left end.
        ScrollRect.horizontalNormalizedPosition = 0;
    }

    public override void Close()
    {
        base.Close();
    }

    public void Initialize(List<SpecItem> specItems, List<BuildingItem> buildingItems)
    {
        // Entries come from the current city's market, spec items first and then decor items,
        // rather than from the arguments.
        var city = World.CurrentCity;
        SpawnCategory(city.Market.SpecItems);
        SpawnCategory(city.Market.DecoreItems);
    }

    public void Clear()
    {
        foreach (Transform child in ContentGO.transform)
        {
            // The two templates are recognised by name and kept; every other child is destroyed.
            if (child.name != "Item_template" && child.name != "UpgradableItem_template")
                Destroy(child.gameObject);
        }
    }

    void SpawnCategory<T>(List<T> category) where T : Item
    {
        if (category == null || category.Count == 0)
            return;

        foreach(var child in category)
        {
            SpawnItem(child);
        }
    }

    public void SpawnItem(Item item)
    {
        var targetTemplate = TemplateItemGO;
        // An upgradable item uses the upgradable template only from step 2 on. Step 1 uses the
        // plain template; step 3 uses the upgradable one, whose title reads level 2.
        if (item is UpgradableItem)
        {
            var upgradable = (item as UpgradableItem);
            if (upgradable.Step > 1)
                targetTemplate = TemplateUpgrItemGO;
        }

        var gameObject = GameObject.Instantiate(targetTemplate, Vector3.one, Quaternion.Euler(Vector3.zero));
        gameObject.SetActive(true);
        var itemView = gameObject.GetComponent<ItemView>();
        itemView.Initialize(item, this);
        gameObject.transform.SetParent(ContentGO.transform, false);

        // OnItemPressed sets ScrollContentIndex, so the entry that replaces a bought item lands in
        // that item's slot.
        gameObject.transform.SetSiblingIndex(ScrollContentIndex);
    }

    public void UpdateWalletView(long amount)
    {
        WalletView.UpdateField(amount);
    }
}
