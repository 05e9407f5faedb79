/*
 * A category filter button. Initialize labels it with a category's localized name or with All.
 * Pressing it sends SwitchCategory with that category, or SwitchCategoryNone when no category is
 * set, to its parent window.
 */
using UnityEngine;
using UnityEngine.UI;

#nullable disable
public class ItemCategoryButton : MonoBehaviour
{
  public GameObject parentWindow;
  public ItemCategoryAsset category;

  public void Initialize(GameObject nParent, ItemCategoryAsset nCategory)
  {
    this.parentWindow = nParent;
    this.category = nCategory;
    this.GetComponentInChildren<Text>().text = nCategory.GetLocalizedCategoryName();
  }

  public void Initialize(GameObject nParent)
  {
    this.parentWindow = nParent;
    this.GetComponentInChildren<Text>().text = TranslationController.Gt("All");
  }

  /// <summary>
  /// SendMessage calls the named method on every component of parentWindow; the second null check
  /// keeps a set category from also triggering SwitchCategoryNone.
  /// </summary>
  public void OnButtonPress()
  {
    if (this.category != null)
      this.parentWindow.SendMessage("SwitchCategory", this.category);
    if (this.category != null)
      return;
    this.parentWindow.SendMessage("SwitchCategoryNone");
  }
}
