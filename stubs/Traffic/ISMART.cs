// Stand-in for the ISMART car AI (as customised for the game's police cars): drives along the waypoints it is given, or chases a target.
using System.Collections.Generic;
using UnityEngine;

public enum CType { Custom, Police }

public class ISMART : MonoBehaviour
{
    // The game hands in List<PoliceWaypoint>; IReadOnlyList is covariant, so it is kept as a list of components.
    public IReadOnlyList<Component> policeWaypoints = new Component[0];
    public int currentWaypoint;
    public CType CarType;
    public GameObject PoliceLights;
    public GameObject Target;
    public bool Chase;
    public bool Parking;
    public float Speed;
    const float TopSpeed = 14f;

    public void SetNewWaypoints(IReadOnlyList<Component> waypoints)
    {
        policeWaypoints = waypoints;
        ResetWaypoints();
    }

    public void ResetWaypoints()
    {
        currentWaypoint = 0;
        Parking = false;
    }

    void Update()
    {
        Chase = CarType == CType.Police && Target != null;
        Speed = 0f;
        if (Chase) Parking = false;
        else if (policeWaypoints.Count == 0) Parking = true;
        if (Parking || Time.deltaTime <= 0f) return;
        Vector3 pos = transform.position;
        Vector3 goal = Chase ? Target.transform.position : policeWaypoints[currentWaypoint].transform.position;
        Vector3 next = Vector3.MoveTowards(pos, goal, TopSpeed * Time.deltaTime);
        if (next != pos) transform.rotation = Quaternion.LookRotation(next - pos);
        transform.position = next;
        Speed = Vector3.Distance(pos, next) / Time.deltaTime;
        if (!Chase && next == goal)
        {
            if (currentWaypoint < policeWaypoints.Count - 1) currentWaypoint++;
            else Parking = true;
        }
    }
}
