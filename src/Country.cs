/*
 * Scene component holding a country's name and its cities. AddCity, an editor button, appends a
 * city tagged with this country's name. GetCountryByCityName returns the first country holding a
 * city of that name, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Country : MonoBehaviour
{
    public string Name;
    public List<City> Cities;

    [Kilosoft.Tools.EditorButton("Add New City")]
    public void AddCity()
    {
        var city = new City();
        city.CountryName = Name;
        Cities.Add(city);
    }

    public static Country GetCountryByCityName(string cityName)
    {
        foreach (Country country in World.Instance.Countries)
        {
            foreach (City city in country.Cities)
            {
                if (city.Name == cityName)
                {
                    return country;
                }
            }
        }
        return null;
    }
}
