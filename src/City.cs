/*
 * Serializable data for one city: identity, grid and camera setup, areas, bank, market, buildings
 * and unlock state. The derived properties rescan Areas on every read, giving the unlocked count
 * and the cells available to build on. The static lookups search all countries of World.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class City
{
    public string Name;
    public string CountryName;
    public int ID;
    /// <summary>
    /// Compares by reference with the static current city.
    /// </summary>
    public bool IsCurrent { get { return this == World.CurrentCity; } }
    public int UnlockedAreasCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Areas.Count; i++)
            {
                if (Areas[i].Model.TimeState == TimeState.Unlocked)
                    count++;
            }

            return count;
        }
    }

    public Vector3 GridSize;

    public Vector2 InitialCameraPosition;

    public List<AreaElement> Areas;
    public List<IntVector2> AvailableCells
    {
        get
        {
            // A new list is built, so InitialArea.Positions stays untouched. It holds the initial
            // cells, then those of each unlocked area in list order.
            var available = new List<IntVector2>(InitialArea.Positions);
            int i;
            for (i = 0; i < Areas.Count; i++)
            {
                if (Areas[i].Model.TimeState == TimeState.Unlocked)
                {
                    available.AddRange(Areas[i].Model.Positions);
                }
            }
            // Reading available[0] requires at least one cell.
            Debug.Log(available[0].x + " " + available[0].y);
            return available;
        }
    }

    public AreaModel InitialArea;

    public Bank Bank;
    public Market Market;

    public static City GetByName(string cityName)
    {
        // In both lookups, the first match in country and city order wins; with no match, an error
        // is logged and null is returned.
        foreach (Country country in World.Instance.Countries)
        {
            foreach (City city in country.Cities)
            {
                if (city.Name == cityName)
                {
                    return city;
                }
            }
        }
        Debug.LogErrorFormat("City {0} not found", cityName);
        return null;
    }

    public static City GetByID(int id)
    {
        foreach (Country country in World.Instance.Countries)
        {
            foreach (City city in country.Cities)
            {
                if (city.ID == id)
                {
                    return city;
                }
            }
        }
        Debug.LogErrorFormat("City with id <{0}> not found", id);
        return null;
    }

    public List<BuildingData> Buildings;

    public string LastPlayDate;
    public bool IsUnlocked;

    public const string PermanentDataPath = "PermanentData/Cities/";

    public Cash[] UnlockCashes;

    [NonSerialized]
    public bool WelcomeScreenDisplayed;
}
