/*
 * Links a vehicle part's id, icon and prefab to its vehicle.
 */
using UnityEngine;

public class VehiclePartAsset : ScriptableObject
{
	public int id;

	public Sprite GUIIcon;

	public VehicleAsset vehicle;

	private string _partDesc;

	public GameObject partPrefab;
}
