/*
 * Step data naming the currency to collect and whether its hint is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class CollectCurrencyModel : ProgressStepModel {

    public Currency Currency;
    public bool IsVisible;
}
