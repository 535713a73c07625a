/*
 * Shows or clears a city's ground and environment prefabs through the serialized view, and links
 * scene objects to the current city's area models. Display(true) builds both prefabs before asking
 * the register to index assets, so the register can find the instantiated objects. The Add methods
 * turn each object's name into an id with StringUtils.IdByName and store the object on the
 * matching area model, which SetAreaState later reads.
 */
using UnityEngine;
using Singleton;
using System.Collections.Generic;
using System;

public class EnvironmentController : Singleton<EnvironmentController> {

	[SerializeField]
	private EnvironmentView view;

	public void Display(bool value){
		if (value) {
			view.ShowGround (World.CurrentCity);
			view.ShowEnvironmentAssets (World.CurrentCity);
			EnvironmentRegister.Instance.OnLevelInitialized ();
		} else {
			view.ClearGround ();
			view.ClearEnvironmentAssets ();
		}
	}

    public void SetAreaState(AreaModel areaModel, bool value)
    {
        view.SetAreaActive(areaModel, value);
        areaModel.GroundGO.GetComponentInChildren<Collider>().enabled = value;
    }

    public void AddAssetsToArea(string areaGOName, List<EnvironmentAsset> assets)
    {
        AreaElement area = areaByGOName(areaGOName);
        area.Model.EnvironmentAssets = assets;
    }

    public void AddGroundToArea(GameObject groundGO)
    {
        AreaElement area = areaByGOName((groundGO.name));
        area.Model.GroundGO = groundGO;
    }

    public void AddEntranceGOToArea(GameObject entranceGO)
    {
        AreaElement area = areaByGOName((entranceGO.name));
        area.Model.EntranceWall = entranceGO;
    }

    /// <summary>
    /// Searches the current city's areas one by one; a name whose id matches no area throws instead
    /// of returning null.
    /// </summary>
    private AreaElement areaByGOName(string areaName)
    {
        int areaId = StringUtils.IdByName((areaName));
        
        foreach(AreaElement area in World.CurrentCity.Areas)
        {
            if(area.Model.Id == areaId)
            {
                return area;
            }
        }

        throw new Exception("AreaNotFoundException: " + areaName);
    }
}
