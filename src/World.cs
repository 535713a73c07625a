/*
 * Scene singleton holding all countries and the current city. Awake flattens every country's
 * cities into AllCities. Start creates the global bank.
 */
using UnityEngine;

public class World : Singleton.Singleton<World>
{
    public static bool IsInitialized
    {
        get
        {
            return CurrentCity != null;
        }
    }   

    public Country[] Countries;
    public System.Collections.Generic.List<City> AllCities;

    public GlobalBank GlobalBank;

    public static City CurrentCity;
    public static Country CurrentCountry;  

    private void Awake()
    {
        AllCities = new System.Collections.Generic.List<City>();
        for (int i = 0; i < Countries.Length; i++)
        {
            // This order sets the AllCities indices, which SetCityUnlocked treats as city IDs.
            AllCities.AddRange(Countries[i].Cities);
        }
    }

    private void Start()
    {
        GlobalBank = new GlobalBank();
    }

    public static void SetCityUnlocked(int cityID)
    {
        // A city's ID is taken as its index in AllCities, while the event looks the city up by its
        // ID field.
        Instance.AllCities[cityID].IsUnlocked = true;

        EventAggregator.CityUnlocked.Publish(City.GetByID(cityID).Name, World.GetUnlockedCitiesCount());
    }

    public static int GetUnlockedCitiesCount()
    {
        int count = 0;

        for(int i = 0; i < Instance.AllCities.Count; i++)
        {
            if (Instance.AllCities[i].IsUnlocked)
                count++;
        }

        return count;
    }
}
