using UnityEngine;

/// <summary>
/// Marks a seat. ControllableVehicle spawns a driver prefab at each one.
/// </summary>
public class DriverSpot : MonoBehaviour {
	
	public bool isPassenger;
	public bool isOperate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
