/*
 * Holds a GameObject reference next to the ItemAsset it goes with.
 */
using UnityEngine;

public class JewelryContainerItem : MonoBehaviour {
	
	public GameObject gameObject;
	public ItemAsset itemAsset;
}
