using UnityEngine;
using UnityEngine.UI;

#nullable disable
public class ItemCategoryButton : MonoBehaviour
{
  public GameObject parentWindow;
  public ItemCategoryAsset category;

  public void Initialize(GameObject nParent, ItemCategoryAsset nItem)
  {
    this.parentWindow = nParent;
    this.category = nItem;
    this.GetComponentInChildren<Text>().text = nItem.GetLocalizedCategoryName();
  }

  public void Initialize(GameObject nParent)
  {
    this.parentWindow = nParent;
    this.GetComponentInChildren<Text>().text = TranslationController.Gt("All");
  }

  public void OnButtonPress()
  {
    if ((Object) this.category != (Object) null)
      this.parentWindow.SendMessage("SwitchCategory", (object) this.category);
    if (!((Object) this.category == (Object) null))
      return;
    this.parentWindow.SendMessage("SwitchCategoryNone");
  }
}
