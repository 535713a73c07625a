/*
 * A node in the traffic graph that sits on a non-straight road cell. The constructor queues it in
 * TrafficController's NewWayPoints. Initialize then links it both ways to the nearest waypoint
 * along each neighbouring road. Remove takes it out of both controller lists and out of its
 * neighbours' lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoint
{
	public Vector3 Pos;
	public float X { get; set; }
	public float Y { get; set; }
	public float Z { get; set; }

	Road road;
	public readonly List<WayPoint> NeighborWayPoints = new List<WayPoint> (); 
	public List<Road> roadNeibs
	{
		get 
		{
			return road.GetRoadNeighbs();
		}
	}

	public WayPoint(int x, int y, int z, Road road)
	{
		X = x;
		// With y = 1 from Road, Y is 0.4.
		Y = y - 0.6f;
		Z = z;
		this.road = road;

		Pos = new Vector3(X, Y, Z);

		TrafficController.Instance.NewWayPoints.Add(this);
	}

	public void Remove()
	{
		if (TrafficController.Instance.NewWayPoints.Contains(this))
			TrafficController.Instance.NewWayPoints.Remove(this);
		if (TrafficController.Instance.Waypoints.Contains(this))
			TrafficController.Instance.Waypoints.Remove(this);


		// Only neighbours' lists are cleaned. This node's own NeighborWayPoints keeps its entries.
		foreach(WayPoint wp in NeighborWayPoints)
		{
			if (wp.NeighborWayPoints.Contains(this))
				wp.NeighborWayPoints.Remove(this);
		}
	}


	public void Initialize()
	{
		// Each neighbour is one cell away, so v is a unit step along x or z. Straight roads have
		// no waypoint, and the loop steps outward along v until it reaches a road that has one.
		for (int i = 0; i < roadNeibs.Count; i++)
		{
			Road road = roadNeibs[i];
			Vector3 v = new Vector3(road.x, 1, road.z) - new Vector3(X, Y, Z);

			Road r = BuildController.Roads[(int)(X + v.x), (int)(Z + v.z)];
			float dx = 0;
			float dz = 0;

			while (r.Waypoint == null)
			{
				dx += (int)v.x;
				dz += (int)v.z;
				r = BuildController.Roads[(int)(X + dx), (int)(Z + dz)];
			}

			WayPoint wp = r.Waypoint;
			// Both ends run Initialize, so the Contains checks keep each link from being added
			// twice.
			if (!wp.NeighborWayPoints.Contains(this))
				wp.NeighborWayPoints.Add(this);
			if (!NeighborWayPoints.Contains(wp))
				NeighborWayPoints.Add(wp);
		}
	}
}
