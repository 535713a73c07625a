using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class characterising Specialization that may be set at any building
/// </summary>
[System.Serializable]
public class Specialization
{
    /// <summary>
    /// A part of the Task name
    /// </summary>
    public string ItemName;

    /// <summary>
    /// Localized name
    /// </summary>
    public string LocalizedName;

    /// <summary>
    /// The Currency associated witn this Spec
    /// </summary>
    public Currency Currency;

    /// <summary>
    /// Currency Sprite that displays on Dashboard
    /// </summary>
    public Sprite CurrencyDashBoardSprite;

    /// <summary>
    /// Currency Sprite that displays on the building Canvas
    /// </summary>
    public Sprite CurrencyOnBuildingSprite;

    /// <summary>
    /// Back for the building Resource sprite
    /// </summary>
    public Sprite CurrencyOnBuildingBackSprite;


    /// <summary>
    /// Sprite that displays when on the market in the building set specialization part
    /// </summary>
    public Sprite MarketItemSprite;

    /// <summary>
    /// Sprite that displays on header
    /// </summary>
    public Sprite MarketItemHeaderSprite;

    /// <summary>
    /// The flag that shows if the specialization is implemented in the build. 
    /// If not is disables on Market and dashboard. 
    /// </summary>
    public bool Available;

    [Tooltip("Price that displays in a city MarketPlace")]
    public int BaseMarketPrice;//The price of selling (on dashboard)

    [Tooltip("Start price for setting Spec in certain building")]
    public int BaseSettingPrice;

    [Tooltip("Revenue that may be recieved with a singletone (One-block) building")]
    public int BaseRevenue;

    public Materializer Materializer;

    /// <summary>
    /// Used for receiveing Specialization from the Player's data and initializing directly, with bypass JSON to able to set link to the SpecializationObject
    /// </summary>
    public static Dictionary<Currency, Specialization> SpecByCurrency;

    public static void Initialize()
    {
        // Rebuilt on each call, so earlier entries are dropped.
        SpecByCurrency = new Dictionary<Currency, Specialization>();
        // Requires a Specializations component in the scene; otherwise FindObjectOfType returns
        // null.
        CacheDict(SpecByCurrency,GameObject.FindObjectOfType<Specializations>().PlayerSpecializations);
    }
    private static void CacheDict(Dictionary<Currency, Specialization> dict, Specialization[] playerSpecs)
    {
        // Maps each specialization to its currency. Dictionary.Add throws if two specializations
        // share a currency.
        foreach (var item in playerSpecs)
        {
            foreach (Currency key in Enum.GetValues(typeof(Currency)))
            {
                if (item.Currency == key)
                {
                    dict.Add(key, item);
                }
            }
        }
    }
}
