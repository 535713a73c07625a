/*
 * Spawns and removes pedestrians in response to game events. Level loads and block building spawn
 * them on the known waypoints, while build mode and level clearing return them to the pool.
 * Instance points to the most recently awakened controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrafficController : MonoBehaviour
{
    public List<WayPoint> Waypoints = new List<WayPoint>();
    public List<WayPoint> NewWayPoints = new List<WayPoint>();
    public float GlobalSpeed;
    Settings settings;

    public static TrafficController Instance;
    int peopleCount;
    public List<GameObject> People = new List<GameObject>();


    public void SpawnMan()
    {
        if (Waypoints.Count != 0)
        {
            // Random.Range with ints excludes the upper bound, so any index in Waypoints can be
            // chosen. The chosen point needs at least one neighbour for the target pick below.
            WayPoint point = Waypoints[UnityEngine.Random.Range(0, Waypoints.Count)];
            GameObject man = Util.instantiate(Materializer.GetRootPath() + "Characters/Citizen" + Rand.NextInSequence(1, 5), new Vector3(point.X, point.Y, point.Z), Vector3.zero);

            man.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            ManAI man_ai = man.GetComponent<ManAI>();
            man_ai.Initialize(point, point.NeighborWayPoints[UnityEngine.Random.Range(0, point.NeighborWayPoints.Count)]);
            // Tracked so DeletePeople can return each one to its pool.
            People.Add(man);
        }
    }


    public void DeletePeople()
    {
        for (int i = 0; i < People.Count; i++)
        {
            People[i].GetComponent<PoolObject>().Push();
        }

        People.Clear();
    }

    /// <summary>
    /// The parameter-taking form, used only for the BlockForbidden subscription.
    /// </summary>
    void SpawnPeople(params object[] parameters)
    {
        spawnPeople();
    }

    void spawnPeople()
    {
        if (!settings.ArePeopleAllowed)
            return;

        // Waypoints added since the last spawn are initialized and merged into the spawn points,
        // then the pending list is emptied.
        for (int i = 0; i < NewWayPoints.Count; i++)
        {
            NewWayPoints[i].Initialize();
        }

        Waypoints.AddRange(NewWayPoints);
        NewWayPoints.Clear();

        // Three pedestrians per house building, so 4 houses spawn 12. People already present are
        // not removed first.
        peopleCount = BuildController.HouseBuildingList.Count * 3;

        for (int i = 0; i < peopleCount; i++)
        {
            SpawnMan();
        }
    }

    private void Awake()
    {
        settings = Settings.Instance;

        Instance = this;
        // spawnPeople overwrites this value before it is used.
        peopleCount = BuildController.HouseBuildingList.Count;

        EventAggregator.BuildStateStarted.Subscribe(DeletePeople);
        EventAggregator.LevelCleared.Subscribe(DeletePeople);

        EventAggregator.LevelLoaded.Subscribe(spawnPeople);
        EventAggregator.BlockBuilded.Subscribe(spawnPeople);

        EventAggregator.BlockForbidden.Subscribe(SpawnPeople);
    }

    /// <summary>
    /// Unsubscribes exactly the delegates that Awake subscribed.
    /// </summary>
    private void OnDestroy()
    {
        EventAggregator.BuildStateStarted.Unsubscribe(DeletePeople);
        EventAggregator.LevelCleared.Unsubscribe(DeletePeople);
        EventAggregator.LevelLoaded.Unsubscribe(spawnPeople);
        EventAggregator.BlockBuilded.Unsubscribe(spawnPeople);
        EventAggregator.BlockForbidden.Unsubscribe(SpawnPeople);
    }

}
