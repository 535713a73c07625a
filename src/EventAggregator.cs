/*
 * Holds the game's global events as static fields, so publishers and subscribers share them
 * without holding references to each other. Event fields carry no payload, while EventArg fields
 * pass an object array whose contents each publisher decides. The static constructor adds one
 * Event per Currency value, fetched through CashAmountChanged, and GetEvent finds a field by its
 * name through reflection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Events;

public class EventAggregator
{
    public static EventArg SessionStarted = new EventArg();
    public static EventArg PlayerDataLoaded = new EventArg();

    public static Event BlockBuilded = new Event();

    public static Event BlockMoved = new Event();

    public static EventArg BlockForbidden = new EventArg();

    public static EventArg NewHighPoint = new EventArg();

    public static EventArg MarketPlaced = new EventArg();

    public static Event RanOutOfMoney = new Event();

    public static Event InitStateStarted = new Event();
    public static Event InitStateEnded = new Event();
    public static Event BuildStateStarted = new Event();
    public static Event BuildStateEnded = new Event();
    public static Event IdleStateStarted = new Event();
    public static Event IdleStateEnded = new Event();
    public static Event UiStateStarted = new Event();
    public static Event UiStateEnded = new Event();


    public static EventArg ItemBought = new EventArg();
    public static EventArg SpecializationAssigned = new EventArg();
    public static EventArg SpecializationUpgraded = new EventArg();
    public static Event ProfitBoostApplied = new Event();
    public static Event MarketScreenOpened = new Event();
    public static Event BuildingScreenOpened = new Event();

    public static Event TutorialStepSucceed = new Event();
    public static Event TutorialStepFailed = new Event();
    public static EventArg TutorialStepCompleted = new EventArg();
    public static EventArg CollectCurrencyStepStarted = new EventArg();
    public static Event MarketScreenUnlocked = new Event();

    /// <summary>
    /// Has one entry per Currency member, filled before any static member is used, so a lookup for
    /// a defined value finds its event.
    /// </summary>
    private static Dictionary<Currency, Event> cashEventDict = new Dictionary<Currency, Event>();

    public static Event LevelLoaded = new Event();
    public static Event LevelCleared = new Event();

    public static Event LanguageChanged = new Event();

    public static Event AccesableCashAmountReached = new Event();

    public static EventArg CityChanged = new EventArg();
    public static EventArg CityUnlocked = new EventArg();
    public static EventArg AreaUnlocked = new EventArg();

    public static Event CurrentCityAutomationStarted = new Event();
    public static Event CurrentCityAutomationExpired = new Event();

    public static Event IngameLayerDisabled = new Event();     

    public static Event IngameLayerEnabled = new Event();

    public static EventArg VideoStarted = new EventArg();
    public static EventArg VideoWatched = new EventArg();
    public static EventArg VideoFailed = new EventArg();

    public static Event ProcessingStarted = new Event();
    public static Event ProcessingEnded = new Event();

    public static Event RequestFailedDueConnectionTrouble = new Event();
    public static Event RequestFailedDueAdProviderTroubles = new Event();

    public static EventArg OnApplicationFocus = new EventArg();

    public static Event OnFocusFromExternalActivity = new Event();

    public static EventArg QualityLevelSelected = new EventArg();
    public static EventArg SensitivityLevelSelected = new EventArg();

    public static EventArg CloudsToggleSwithed = new EventArg();
    public static EventArg BlocksAnimationToggleSwithed = new EventArg();
    public static EventArg RoadUpdateToggleSwithed = new EventArg();

    /// <summary>
    /// Enum.GetValues lists every defined Currency value; if two members shared one numeric value,
    /// Add would throw on the second.
    /// </summary>
    static EventAggregator()
    {

        foreach (Currency value in Enum.GetValues(typeof(Currency)))
        {
            Event cashEvent = new Event();
            cashEventDict.Add(value, cashEvent);
        }
        
    }

    /// <summary>
    /// Each call for the same currency returns the same Event instance, so code that subscribes and
    /// code that publishes through separate calls reach each other; a value not defined in Currency
    /// throws KeyNotFoundException.
    /// </summary>
    public static Event CashAmountChanged(Currency currency)
    {
        return cashEventDict[currency];
    }

    public static Event GetEvent(string eventName)        //метод для дебага а статические классы и филды ведь можно получать вот так!
    {

        // A null name throws NullReferenceException and an empty name throws a plain Exception,
        // both before any reflection runs.
        if (eventName == null)
        {
            throw new NullReferenceException("eventName is null");
        }
        else
        {
            if (eventName == string.Empty)
            {
                throw new Exception("eventName may not be Empty");
            }
            // GetFields with no flags returns only public fields. The fields are static, so
            // GetValue takes null. For the name of an EventArg field, the as cast yields null
            // instead of throwing.
            System.Reflection.FieldInfo[] fInfo = typeof(EventAggregator).GetFields();
            foreach (var i in fInfo)
            {
                if (i.Name == eventName)
                {
                    return (i.GetValue(null) as Event);
                }
            }
            // Names are compared case-sensitively; a name that matches no public field throws.
            throw new Exception("Event with " + eventName + " name is not found");
        }
    }
}
