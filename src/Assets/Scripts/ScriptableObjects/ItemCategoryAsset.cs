/*
 * Names an item category with an icon; the localized name falls back to --MISSING-- when
 * unassigned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/ItemCategory")]
public class ItemCategoryAsset : ScriptableObject
{
	public string categoryName = string.Empty;

	public SoLocalizationText localizedCategoryName;

	public Sprite categorySprite;

	public string GetLocalizedCategoryName()
	{
		if (localizedCategoryName != null)
		{
			return localizedCategoryName.Text;
		}
		return "--MISSING--";
	}
}
