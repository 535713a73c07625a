/*
 * Moves a walker between waypoints. Speed is random per instance, and each physics step turns it
 * towards EndPoint and advances it; on arrival it picks the next point at random. Initialize must
 * be called before the first FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ManAI : MonoBehaviour
{
    private WayPoint StartPoint;
    private WayPoint EndPoint;

    private float Distance;

    private float Speed;
    private const float minSpeed = 0.5f;
    private const float maxSpeed = 1.0f;

    public void Initialize(WayPoint StartPoint, WayPoint EndPoint)
    {
        this.StartPoint = StartPoint;
        this.EndPoint = EndPoint;
    }

    void Awake()
    {
        Speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    void FixedUpdate()
    {
        Move();
    }

    void Move()
    {
        Distance = Vector3.Magnitude(this.gameObject.transform.position - EndPoint.Pos);


        this.gameObject.transform.LookAt(EndPoint.Pos);


        transform.position += this.gameObject.transform.forward * Time.deltaTime * Speed * TrafficController.Instance.GlobalSpeed;


        // Reaching a waypoint with neighbours A, B and C after coming from A leads to B or C; at a
        // dead end the only neighbour, A, is kept, so the walker turns back.
        if (Distance < 0.03f)
        {
            List<WayPoint> tempList = new List<WayPoint>(EndPoint.NeighborWayPoints);
            if (tempList.Count > 1)
            {
                tempList.Remove(StartPoint);
            }
            WayPoint temp = StartPoint;
            StartPoint = EndPoint;
            int rnd = UnityEngine.Random.Range(0,tempList.Count);
            try {
                EndPoint = tempList[rnd];
            }
            catch(ArgumentOutOfRangeException){
                // With no neighbours, Range(0, 0) returns 0 and the lookup fails, so the walker
                // heads back to the point it came from.
                Debug.LogErrorFormat("Wrong index {0} in tempList. TempList.Count is {1}", rnd, tempList.Count);
                EndPoint = temp;
            }
        }
    }
}
