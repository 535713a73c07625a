/*
 * Forwards gameplay events from EventAggregator to two analytics backends, Unity Analytics and
 * DevToDev. Initialize subscribes one handler per event, and each handler unpacks the positional
 * object[] payload by casting each slot to the type it expects. It then builds a string-keyed
 * parameter dictionary and passes it to TrackEvent. TrackEvent sends the same event name to both
 * backends, converting the dictionary for DevToDev through turnToDev, which keeps only string,
 * long, int and double values.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using DevToDev;
using EventParams = System.Collections.Generic.Dictionary<string, object>;
using CustomEventParams = DevToDev.CustomEventParams;

public static class AnalyticsController
{
    /// <summary>
    /// Calls InitializePlugins before registering the handlers. In every handler, unboxing casts
    /// such as (int)parameters[0] throw InvalidCastException when the publisher boxes a different
    /// type, for example a long. 'as' casts instead yield null, so any later member access on that
    /// value throws.
    /// </summary>
    public static void Initialize()
    {
        InitializePlugins();

        EventAggregator.TutorialStepCompleted.Subscribe((parameters) =>
        {
            // Besides the custom event, the step is also passed to DevToDev's tutorial tracking
            // directly.
            var stepID = (int)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("stepID", stepID);
            TrackEvent("TutorialStepCompleted", eventParams);
            DevToDev.Analytics.Tutorial(stepID);
        });

        EventAggregator.CityChanged.Subscribe((parameters) =>
        {
            // Slot 0 must hold a City; for anything else 'as' gives null and city.Name throws.
            var city = parameters[0] as City;
            var eventParams = new EventParams();
            eventParams.Add("cityName", city.Name);
            TrackEvent("CityChanged", eventParams);
        });

        EventAggregator.CityUnlocked.Subscribe((parameters) =>
        {
            // Payload order is the city name as a string, then the count of unlocked cities as a
            // boxed int.
            var cityName = parameters[0] as string;
            var count = (int)parameters[1];
            var eventParams = new EventParams();
            eventParams.Add("cityName", cityName);
            eventParams.Add("unlockedCitiesCount", count);
            TrackEvent("CityUnlocked", eventParams);
        });

        EventAggregator.SpecializationUpgraded.Subscribe((parameters) =>
        {
            // Payload order is city name, specialization name, then a boxed int;
            // SpecializationAssigned below uses the same layout with a block count.
            var cityName = parameters[0] as string;
            var specName = parameters[1] as string;
            var upgradeStepID = (int)parameters[2];
            var eventParams = new EventParams();
            eventParams.Add("cityName", cityName);
            eventParams.Add("specializationName", specName);
            eventParams.Add("upgradeStepID", upgradeStepID);
            TrackEvent("SpecializationUpgraded", eventParams);
        });

        EventAggregator.SpecializationAssigned.Subscribe((parameters) =>
        {
            var cityName = parameters[0] as string;
            var specName = parameters[1] as string;
            var blocksCount = (int)parameters[2];
            var eventParams = new EventParams();
            eventParams.Add("cityName", cityName);
            eventParams.Add("specializationName", specName);
            eventParams.Add("blocksCount", blocksCount);
            TrackEvent("SpecializationAssigned", eventParams);
        });

        EventAggregator.MarketPlaced.Subscribe((parameters) =>
        {
            var cityName = parameters[0] as string;
            var marketID = (int)parameters[1];
            var eventParams = new EventParams();
            eventParams.Add("cityName", cityName);
            eventParams.Add("cityMarketID", marketID);
            TrackEvent("MarketPlaced", eventParams);
        });

        EventAggregator.NewHighPoint.Subscribe((parameters) =>
        {
            var city = parameters[0] as string;
            var hight = (int)parameters[1];
            var eventParams = new EventParams();
            eventParams.Add("cityName", city);
            // The key is the literal "hight"; renaming it changes the parameter name both backends
            // receive.
            eventParams.Add("hight", hight);
            TrackEvent("NewHighPointAchieved", eventParams);
        });

        EventAggregator.AreaUnlocked.Subscribe((parameters) =>
        {
            // The city name is reached through the area's City, so an area with a null City throws
            // here.
            var area = (parameters[0] as AreaModel);
            var city = area.City.Name;
            var id = area.Id;
            var eventParams = new EventParams();
            eventParams.Add("cityName", city);
            eventParams.Add("areaID", id);
            TrackEvent("AreaUnlocked", eventParams);
        });

        EventAggregator.VideoStarted.Subscribe((parameters) =>
        {
            // VideoStarted and VideoFailed stringify slot 0 directly, while VideoWatched first
            // unboxes it to AdPlacement. For an AdPlacement value, both give the enum member's
            // name.
            var placement = parameters[0].ToString();
            var eventParams = new EventParams();
            eventParams.Add("placement", placement);
            TrackEvent("VideoStarted", eventParams);
        });

        EventAggregator.VideoWatched.Subscribe((parameters) =>
        {
            var placement = (AdPlacement)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("placement", placement.ToString());
            TrackEvent("VideoWatched", eventParams);
        });

        EventAggregator.VideoFailed.Subscribe((parameters) =>
        {
            var placement = parameters[0].ToString();
            var eventParams = new EventParams();
            eventParams.Add("placement", placement);
            TrackEvent("VideoFailed", eventParams);
        });

        EventAggregator.SessionStarted.Subscribe((parameters) =>
        {
            // Payload order is slot 0 blocks as int, slot 1 an object[] of GlobalWallet, slot 2
            // units as a boxed long. Slot 2 is read before slot 1.
            int blocksCount = (int)parameters[0];
            long units = (long)parameters[2];
            var arr = parameters[1] as object[];
            
            var eventParams = new EventParams();

            eventParams.Add("totalBlocksPlaced", blocksCount);

            // Adds one revenue key per wallet, and wallets in currencies outside the switch are
            // skipped. Two wallets of the same currency would make Add throw ArgumentException on
            // the duplicate key.
            for (int i = 0; i < arr.Length; i++)
            {
                GlobalWallet wallet = arr[i] as GlobalWallet;
                switch (wallet.Currency)
                {
                    case Currency.Soft:
                        eventParams.Add("softRevenue", wallet.Revenue);
                        break;
                    case Currency.Hard:
                        eventParams.Add("hardRevenue", wallet.Revenue);
                        break;
                    case Currency.Bread:
                        eventParams.Add("breadRevenue", wallet.Revenue);
                        break;
                    case Currency.Meat:
                        eventParams.Add("meatRevenue", wallet.Revenue);
                        break;
                }
            }
            
            eventParams.Add("unitsRevenue", units);
            eventParams.Add("deviceModel", UnityEngine.SystemInfo.deviceModel);
            TrackEvent("SessionStarted", eventParams);
        });

        EventAggregator.QualityLevelSelected.Subscribe((parameters) =>
        {
            var level = (int)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("qualityLevel", level);
            TrackEvent("QualityLevelSelected", eventParams);
        });

        EventAggregator.SensitivityLevelSelected.Subscribe((parameters) =>
        {
            // The float is widened to double because turnToDev has no float branch, so a raw float
            // would never reach DevToDev.
            var level = (float)parameters[0];
            var diagonal = (double)parameters[1];
            var eventParams = new EventParams();
            eventParams.Add("sensitivityLevel", (double)level);
            eventParams.Add("actualScreenDiagonal", diagonal);
            TrackEvent("SensitivityLevelSelected", eventParams);
        });

        EventAggregator.CloudsToggleSwithed.Subscribe((parameters) =>
        {
            // The bool is sent as its string, "True" or "False", because turnToDev drops bool
            // values.
            var value = (bool)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("value", value.ToString());
            TrackEvent("CloudsToggleSwithed", eventParams);
        });

        EventAggregator.BlocksAnimationToggleSwithed.Subscribe((parameters) =>
        {
            var value = (bool)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("value", value.ToString());
            TrackEvent("BlocksAnimationToggleSwithed", eventParams);
        });

        EventAggregator.RoadUpdateToggleSwithed.Subscribe((parameters) =>
        {
            var value = (bool)parameters[0];
            var eventParams = new EventParams();
            eventParams.Add("value", value.ToString());
            TrackEvent("RoadUpdateToggleSwithed", eventParams);
        });
    }

    /// <summary>
    /// Has an empty body; Initialize calls it before subscribing.
    /// </summary>
    public static void InitializePlugins()
    {
        
    }

    /// <summary>
    /// A null or empty dictionary sends a name-only event to both backends. Otherwise both receive
    /// the same parameters, with DevToDev getting the converted copy.
    /// </summary>
    public static void TrackEvent(string eventName, 
        EventParams eventParams = null)
    {
        if (eventParams != null && eventParams.Count > 0)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
            DevToDev.Analytics.CustomEvent(eventName, turnToDev(eventParams));
        }
        else
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventName);
            DevToDev.Analytics.CustomEvent(eventName);
        }
    }

    /// <summary>
    /// Copies only string, long, int and double entries; any other value, including null, is
    /// skipped. So {"value": true} yields empty DevToDev params, while Unity Analytics still gets
    /// the key. Each value matches at most one check, so each key is added once.
    /// </summary>
    private static CustomEventParams turnToDev(EventParams parameters)
    {
        var result = new CustomEventParams();
        foreach (var item in parameters)
        {
            if (item.Value is string)
            {
                result.AddParam(item.Key, item.Value as string);
            }
            if (item.Value is long)
            {
                result.AddParam(item.Key, (long)item.Value);
            }
            if (item.Value is int)
            {
                result.AddParam(item.Key, (int)item.Value);
            }
            if (item.Value is double)
            {
                result.AddParam(item.Key, (double)item.Value);
            }
        }
        return result;
    }
}
