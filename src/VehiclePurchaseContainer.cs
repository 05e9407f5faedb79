/*
 * Holds a VehicleAsset and reports that asset's price through GetPrice.
 */
using UnityEngine;

public class VehiclePurchaseContainer : MonoBehaviour
{
	public VehicleAsset vehicleAsset;

	public int GetPrice()
	{
		return vehicleAsset.price;
	}
}
