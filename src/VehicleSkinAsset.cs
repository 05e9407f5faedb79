/*
 * Asset data for a vehicle skin: its price, ownership flags, material and vehicle.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/VehicleSkinAsset")]
public class VehicleSkinAsset : ScriptableObject
{
	public int price = 1000;

	public bool isBought;

	public bool isBoughtOnDefault;

	public Material skinMaterial;

	public VehicleAsset vehicleAsset;
}
