/*
 * Opens the info window for a city picked on the map, taking the City from the first invoke
 * parameter. It counts the buildings, binds a cash list to the city bank's wallets and fills the
 * view. Close unsubscribes that cash list, and EnterCity hands the city to the progress
 * controller.
 */
using Singleton;
using UnityEngine;
using UnityEngine.UI;

public class CityScreenController : WindowController
{
    CashListController cashListController;

    City pickedCity;

    public override void Invoke()
    {
        base.Invoke();

        pickedCity = InitialParameters[0] as City;
        
        Initialize(pickedCity);
    }

    public override void Close()
    {
        cashListController.unsubscribeControllers();

        base.Close();
    }

    void Initialize(City pickedCity)
    {
        int buildings;

        // For the current city the live building list is counted instead of the city's stored
        // list.
        if (pickedCity.IsCurrent)
        {
            buildings = BuildController.HouseBuildingList.Count;
        }
        else
        {
            buildings = pickedCity.Buildings.Count;
        }

        CashListView view = View.GetComponent<CashListView>();
        cashListController = new CashListController(pickedCity.Bank.Wallets, view);
        cashListController.subscribeControllers();
        
        (View as CityScreenView).Initialize("City."+pickedCity.Name, buildings);
    }

    public void EnterCity()
    {
        Singleton<ProgressController>.Instance.ChooseCityOnMap(pickedCity);
    }
}
