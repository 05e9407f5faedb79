/*
 * Describes an ownable vehicle: purchase state, price, skin, parts, prefabs, cargo limits, and its
 * start, saved and current map positions with their scenes. It holds data only and has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/VehicleAsset")]
public class VehicleAsset : ScriptableObject
{
	public bool isBought;

	public bool isBoughtOnDefault;

	public Sprite iconEmpty;

	public Sprite iconFull;

	public int price;

	public VehicleSkinAsset currentSkinAsset;

	public bool hasPassenger;

	public int id;

	public string storageBigItemName = "car";

	public int netWorth = 10;

	private string _vehicleName;

	public bool hasModes;

	public bool onlyBasicOptimalize;

	public bool dontOptimalize;

	public float maxPercentageLoad = 10f;

	public float maxLoadAtOnce = 8f;

	public bool isDeliverable = true;

	public List<VehiclePartAsset> parts = new List<VehiclePartAsset>();

	public GameObject vehiclePrefab;

	public GameObject vehicleGuiPrefab;

	public Vector3 startPositionInMap;

	public Vector3 positionInMap;

	public Vector3 currentPositionInMap;

	public string currentScene;

	public string currentSceneDynamic;

	public Vector3 rotationInSandbox;

	public Sprite GUIIcon;
}
