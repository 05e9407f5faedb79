/*
 * Describes a stealable car: its key item, prefabs, junk price, experience and theft record.
 * GetCarName returns the localized name or --MISSING--, and never reads carName.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/StealableCarAsset")]
public class StealableCarAsset : ScriptableObject
{
	public ItemAsset keyAsset;

	public bool hasRadioKey;

	public GameObject disassemblePrefab;

	public GameObject stealPrefab;

	public bool wasStolen;

	public int timesStolen;

	public Sprite icon;

	public int junkPrice = 1000;

	public int exp = 50;

	public string carName = "Car";

	public SoLocalizationText localizedCarName;

	public string GetCarName()
	{
		if (localizedCarName != null)
		{
			return localizedCarName.Text;
		}
		return "--MISSING--";
	}
}
