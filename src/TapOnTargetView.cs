/*
 * Places one shared arrow on the tap target and adds a handler chosen by the target: an ItemView,
 * the buy-city or enter-city button by name, or a plain click. Fail targets get click handlers
 * that fail the step. Every handler registers in Handlers, so any one of them can destroy them
 * all.
 */
using System.Collections.Generic;
using UnityEngine;

public class TapOnTargetView : View
{
    public static TapOnTargetView Instance;

    public GameObject InputAggregatorGO;

    [SerializeField] private GameObject ArrowTemplate;
    private GameObject arrowGO;
    public List<TapOnTargetAggregatorBase> Handlers;

    /// <summary>
    /// Created from ArrowTemplate on first use and reused for later steps.
    /// </summary>
    public GameObject ArrowGO
    {
        get
        {
            if (arrowGO == null)
            {
                arrowGO = Instantiate(ArrowTemplate);
            }
            return arrowGO;
        }
    }

    private void Awake()
    {
        Instance = this;

    }

    public void DestroyHandlers()
    {
        for (int i = 0; i < Handlers.Count; i++)
        {
            Destroy(Handlers[i]);
        }
    }
    
    public void Dispose()
    {
        DestroyHandlers();
    }

    public void Initialize(Vector3 pos, Vector3 rot, GameObject target, GameObject[] failTargets = null,
        bool hasHandlers = true)
    {
        // Starts a fresh list. Each handler adds itself during its own Initialize.
        Handlers  = new List<TapOnTargetAggregatorBase>();
        ArrowGO.transform.localPosition = pos;
        ArrowGO.transform.localRotation = Quaternion.Euler(rot);
        // Position and rotation were set first and stay as local values under the target, because
        // worldPositionStays is false.
        ArrowGO.transform.SetParent(target.transform, false);

        if (hasHandlers)
        {
            if(target.GetComponent<ItemView>() != null)
            {
                target.transform.gameObject.AddComponent<TapOnItemAggregator>().Initialize(ArrowGO);
            }
            else if (target.name == "ActionBuyCityButton")
            {
                target.AddComponent<TapOnBuyCityButtonAggregator>().Initialize(ArrowGO);
            }
            else if (target.name == "ActionEnterCityButton")
            {
                target.AddComponent<TapOnCityEnterBtnAggregator>().Initialize(ArrowGO);
            }
            else
            {
                target.AddComponent<TargetUIAggregator>().Initialize(ArrowGO);
            }    
        }

        if (failTargets == null) return;

        foreach (var failTarget in failTargets)
        {
            Debug.Log(failTarget);
            failTarget.AddComponent<TargetUIAggregator>().Initialize(null, true);
        }
    }

    public override void Display(bool value)
    {
        if(ArrowGO != null)
        	ArrowGO.SetActive(value);
    }
}
