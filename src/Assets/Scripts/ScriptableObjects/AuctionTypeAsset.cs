/*
 * Names an auction type, returning localized text or --MISSING-- when none is assigned.
 */
using UnityEngine;

public class AuctionTypeAsset : ScriptableObject
{
	public SoLocalizationText localizedName;

	public string typeName = "auctionType";

	public string GetTypeName()
	{
		if (localizedName != null)
		{
			return localizedName.Text;
		}
		return "--MISSING--";
	}
}
