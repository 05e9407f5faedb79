/*
 * Pickup: clicking hides the object and adds its item asset to the player inventory under a random
 * id.
 */
using HighlightingSystem;
using UnityEngine;

public class ItemPuzzle : HighlightedObject
{
	[SerializeField]
	private ItemAsset itemPuzzleAsset;

	public override void OnClick(params Vector3[] allVectors3)
	{
		gameObject.SetActive(false);
		PlayerInventory.instance.AddItem(itemPuzzleAsset, 100f, Random.Range(0, 9999999) + " puzzleItem", string.Empty);
	}

	protected override void Start()
	{
		base.Start();
	}
}
