/*
 * Handles locked city areas. Initialize removes entrance objects left in the scene, links area
 * models to their cities, subtracts the player's offline time from areas still counting down, and
 * creates controllers for areas that stay locked. When a level loads, locked areas are shown and
 * the environment is told which areas are open; when a level is cleared, locked areas are hidden.
 * Unlocking an area shows the next area of the current city.
 */
using System.Collections.Generic;
using Singleton;
using UnityEngine;

/// <summary>
///     Cleanup mini games, frozen city areas.
/// </summary>
public class CleanupController: Singleton<CleanupController>
{
    void Start()
    {
        EventAggregator.LevelLoaded.Subscribe(OnLevelLoaded);
        EventAggregator.LevelCleared.Subscribe(onLevelCleared);
    }

    void onLevelCleared()
    {
        foreach (var area in World.CurrentCity.Areas)
        {
            if (area.Model.TimeState != TimeState.Unlocked) 
            { 
                area.Controller.Display(false);
            }
        }
    }

    public void OnLevelLoaded()
    {
        foreach (var area in World.CurrentCity.Areas)
        {
            if (area.Model.TimeState != TimeState.Unlocked) //если есть депозиты в процессе проектирования в текущем городе
            {
                area.Controller.Display(true);
                EnvironmentController.Instance.SetAreaState(area.Model, false);
            }
            else
            {
                EnvironmentController.Instance.SetAreaState(area.Model, true);
            }
        }
    }

    /// <summary>
    /// Child objects are gathered into a list before being destroyed, so the transform being
    /// enumerated does not change during the loop.
    /// </summary>
    public void Initialize()
    {
        var allTransform = new List<GameObject>();
        foreach (Transform trans in AreaController.GetEntranceRootTransform)
        {
            allTransform.Add(trans.gameObject);
        }
        foreach (var go in allTransform)
        {
            DestroyImmediate(go); //удаляем префабки развертывания
        }

        foreach (var city in World.Instance.AllCities)
        {
            city.InitialArea.City = city;
            foreach (var area in city.Areas)
            {
                area.Model.City = city;
                if (area.Model.TimeState != TimeState.Unlocked)
                {
                    if (area.Model.TimeState == TimeState.Proceccing) //если время для депозита не вышло при заходе:
                    {
                        updateCurrentTime(area.Model); //обновляем время ожидания разблокировки площадки для текущего депозита
                    }

                    // Checked again because updateCurrentTime may just have unlocked the area.
                    if (area.Model.TimeState != TimeState.Unlocked)
                    {
                        area.Controller = AreaController.Create(area.Model);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With 300 seconds left and 120 seconds away, 180 remain; with 400 seconds away the area
    /// unlocks and its time becomes 0, while exactly 300 leaves it at 0 but still locked.
    /// </summary>
    private void updateCurrentTime(AreaModel areaModel) {
        float userAwaySeconds = (float)ProgressController.Instance.GetOfflineTime().TotalSeconds;

        if (userAwaySeconds > areaModel.CurrentTime) //если приложение было открыто после снятия блокировки
        {
            Debug.Log("userAwaySeconds > areaModel.CurrentTime");
            areaModel.TimeState = TimeState.Unlocked;
            areaModel.CurrentTime = 0;
        }
        else
        {
            Debug.Log("userAwaySeconds <= areaModel.CurrentTime");
            areaModel.CurrentTime -= userAwaySeconds;
        }
    }

    /// <summary>
    /// The area's Id is used as its index in city.Areas; the last area has no successor, so nothing
    /// is shown.
    /// </summary>
    public void OnAreaUnlocked(AreaModel areaModel) {
        City city = areaModel.City;
        if(areaModel.Id +1 >= city.Areas.Count) {
            return;
        }
        var newArea = city.Areas[areaModel.Id + 1];
        if (city.IsCurrent) {
            newArea.Controller.Display(true);
        }
    }
}
