/*
 * Manages the row of currency views under a root transform. Add reuses a pinned view set up for
 * the cash's currency, or else clones the sample template under the root. ClearList destroys the
 * cloned rows and empties List. IsInitialized records whether any view has been added since the
 * last clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CashListView : MonoBehaviour {

    [SerializeField]
    private GameObject sampleCashGO;

    [SerializeField]
    private Transform additionalWalletsRootTransform;


    /// <summary>
    /// Looked up with GetComponent on every read.
    /// </summary>
    public LayoutGroup Layout { 
        get { return additionalWalletsRootTransform.GetComponent<LayoutGroup>(); }
    }

    public List<CashView> List;


    [SerializeField]
    private List<PinnedCashView> pinnedCashViewList;

    public bool IsInitialized = false;


    public void ClearList ()
    {
        // Destroy is deferred to the end of the frame, so the children stay in place while the
        // loop walks them. Pinned views survive but still leave List when it is cleared.
        foreach (Transform item in additionalWalletsRootTransform)
        {
            // Only the views this list made go, hidden ones (locked wallets) too; the sample template
            // is never in the list and stays.
            if (List.Contains(item.GetComponent<CashView>()) && item.GetComponent<PinnedCashView>() == null)
            {
                Destroy(item.gameObject);
            }
        }
        List.Clear();
        IsInitialized = false;

    }

    public CashView Add (ICash cash)
    {
        CashView result = null;

        // Relies on the bool conversion of UnityEngine.Object: Find returns null when no pinned
        // view has this currency, and null reads as false.
        bool isPinned = pinnedCashViewList.Find(n => n.Currency == cash.Currency);
	    if (isPinned)
	    {
	        result = pinnedCashViewList.Find(n => n.Currency == cash.Currency);
	    }
	    else
	    {
            // The clone is activated explicitly, so the template itself can stay inactive.
            var instance = Instantiate(sampleCashGO, additionalWalletsRootTransform);
            instance.SetActive(true);
            result = instance.GetComponent<CashView>();
	    }


        if (!IsInitialized) IsInitialized = true;
        List.Add(result);

        return result;
    }

    public void Dispose()
    {
        ClearList();
    }

    /// <summary>
    /// Counts only cloned rows that are active, so pinned views and rows hidden for locked wallets
    /// are left out.
    /// </summary>
    public int AdditionalCashesCount {
        get {
            int result = 0;
            foreach (CashView cView in List)
            {
                if (!(cView is PinnedCashView) && cView.gameObject.activeSelf) result++;
            }

            return result;
        }
    }
}
