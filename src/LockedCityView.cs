/*
 * Sets the locked city's title and switches between the buy button and the unactive button,
 * depending on whether the city can be bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedCityView : PopupView
{
    [SerializeField]
    private Text cityTitle;
    [SerializeField]
    private GameObject BuyCityButtonGO;
    [SerializeField]
    private GameObject UnactiveButtonGO;

    public void Initialize(string cityName)
    {
        cityTitle.text = cityName;
        cityTitle.gameObject.AddComponent<Localizator>();
    }

    public void SetState(bool state)
    {
        BuyCityButtonGO.SetActive(state);
        UnactiveButtonGO.SetActive(!state);
    }
}
