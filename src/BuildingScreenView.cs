/*
 * Scroll view for the building screen. Initialize spawns one item view per building item from a
 * template and shows the title, block count and level. It shows a no-content message when the
 * content holds only one child. On close, every child not named Item_template is destroyed, and
 * GetItem finds a spawned item by specialization.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuildingScreenView : ScrollWindowView {
    public GameObject SpecializationTitleGO;
    Text SpecializationTitle;
    public GameObject LvlGO;
    Text Lvl;
    public GameObject BLockCountGO;
    Text BlockCount;
    public GameObject ScrollGO;
    ScrollRect scroll;

    public GameObject ContentGO;
    [SerializeField]
    GameObject NoContentMessageGO;
    public GameObject TemplateItemGO;

    void Awake () {
        SpecializationTitle = SpecializationTitleGO.GetComponent<Text> ();
        Lvl = LvlGO.GetComponent<Text> ();
        BlockCount = BLockCountGO.GetComponent<Text> ();
        scroll = ScrollGO.GetComponent<ScrollRect> ();

    }
    public override void Show () {
        base.Show ();
        // Resets the scroll to its left end each time the screen is shown.
        scroll.horizontalNormalizedPosition = 0;
    }

    public override void Close () {
        base.Close ();
        ClearBuildingScreen ();
    }
    public void Initialize (string buildingTitle, List<BuildingItem> items, int blocksCount, int lvl) {
        for (int i = 0; i < items.Count; i++) {
            SpawnItem (items[i]);

        }
        DisplayBuildingTitle (buildingTitle);
        BlockCount.text = blocksCount.ToString ();
        Lvl.text = lvl.ToString ();
        // A single child is taken to be the template alone, which means no item was spawned.
        if (ContentGO.transform.childCount == 1)
            NoContentMessageGO.SetActive (true);

    }

    public void ClearBuildingScreen () {
        foreach (Transform item in ContentGO.transform) {
            if (item.name != "Item_template")
                Destroy (item.gameObject);
        }
        NoContentMessageGO.SetActive (false);
    }

    public void DisplayBuildingTitle (string key) {
        SpecializationTitle.text = Localization.GetString (key);

    }
    public void SpawnItem (Item item) {

        var go = Instantiate (TemplateItemGO, Vector3.one, Quaternion.Euler (Vector3.zero));
        go.SetActive (true);
        var ItemView = go.GetComponent<ItemView>();
        ItemView.Initialize (item,this);
        go.transform.SetParent (ContentGO.transform, false);
        // Puts the new item at ScrollContentIndex from the base view, so each spawned item goes in
        // at that slot.
        go.transform.SetSiblingIndex (ScrollContentIndex);
    }
    public GameObject GetItem(Currency spec){
        Debug.Log("GetItem");
        foreach (Transform item in ContentGO.transform) {
    Debug.Log("item name is "+ item.name);
            // Skips the template so that only spawned items are matched; returns null when none
            // has the wanted specialization.
            if(item.gameObject==TemplateItemGO){
                continue;
            }
            ItemView itemView=item.GetComponent<ItemView>();
            if(itemView!=null){
                Debug.Log("item.gameObject is "+ item.gameObject);
                // Each item view is expected to hold a BuildingItem.
                if ((itemView.item as BuildingItem).Specialization==spec){
                    return item.gameObject;
                }
            }

        }
        return null;
    }
}
