/*
 * Each frame, writes the item's localized name and the player's current count of it into two
 * labels, so both follow inventory changes.
 */
using UnityEngine;
using UnityEngine.UI;

#nullable disable
public class ItemAmountHud : MonoBehaviour
{
  public ItemAsset itemAsset;
  public Text nameText;
  public Text amountText;

  private void Start()
  {
  }

  private void Update()
  {
    this.nameText.text = this.itemAsset.GetItemName() + string.Empty;
    this.amountText.text = string.Empty + PlayerInventory.instance.GetAmountOf(this.itemAsset);
  }
}
