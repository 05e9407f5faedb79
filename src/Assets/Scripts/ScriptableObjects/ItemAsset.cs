/*
 * Defines an item's type, group, pricing, carry limit, decor placement and prefab. GetPrice
 * truncates basePrice toward zero, so 12.9 gives 12. GetCarName looks up a car by its asset name
 * among GameController's stealable cars.
 */
using UnityEngine;

public class ItemAsset : ScriptableObject
{
	public enum ItemTypes
	{
		Loot,
		Tool,
		Key
	}

	public enum ItemGroups
	{
		All,
		None,
		Jewelry,
		CarPart,
		Hackables
	}

	public bool onlyOnNGPlus;

	[Header("Item Asset Config")]
	public float weight = 1f;

	public int maxAmountCarry = 10;

	public float baseJunkyardPrice;

	public AchievementAsset achievementAsset;

	public AchievementAsset thiefToolAchievementAsset;

	public SoLocalizationText localizedItemName;

	/// <summary>
	/// Read only through GetPrice, which drops the fraction.
	/// </summary>
	[SerializeField]
	private float basePrice = 1f;

	[SerializeField]
	private float baseExp = 2f;

	public bool respawnsAfterSale;

	public ItemAsset disassebleTo;

	public TutorialAsset itemTutorialAsset;

	public string itemName = "item";

	public string itemDesc = string.Empty;

	public bool canBeSoldAtPawn = true;

	public bool canBeDropped = true;

	public Sprite imageIcon;

	public bool isWallPlaceble;

	public bool isShelfPlaceble;

	public bool isWallpaper;

	public Material wallpaperMaterial;

	public bool isFurniture;

	public float decorOffset;

	public bool isBigItem;

	public bool isHoldOnly;

	public Vector3 decorRotation = new Vector3(0f, 0f, 0f);

	public Vector3 decorUp = new Vector3(0f, 1f, 0f);

	public Vector3 previewScale = new Vector3(1f, 1f, 1f);

	public GameObject itemPrefab;

	public int toolId;

	public SkillAsset requiredSkillToPurchase;

	public Vector3 carTrunkRotation = Vector3.zero;

	public Vector3 carTrunkPosition = Vector3.zero;

	public ItemCategoryAsset itemCategory;

	public ItemTypes itemType;

	public ItemGroups itemGroup;

	public string GetItemName()
	{
		if (localizedItemName != null)
		{
			return localizedItemName.Text;
		}
		return "--MISSING--";
	}

	/// <summary>
	/// Returns the first matching car's localized name after a leading space. It returns an empty
	/// string when the name is empty or matches no car.
	/// </summary>
	public static string GetCarName(string stealableCarName)
	{
		if (stealableCarName != string.Empty)
		{
			foreach (StealableCarAsset stealableCars in GameController.instance.stealableCarsList)
			{
				if (stealableCars.name == stealableCarName)
				{
					return " " + stealableCars.GetCarName();
				}
			}
		}
		return string.Empty;
	}

	public int GetPrice()
	{
		return (int)basePrice;
	}

	public float GetExp()
	{
		return baseExp;
	}
}
