/*
 * Names a scene-backed house location and its alert level, with a --MISSING-- fallback for the
 * localized name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/HouseLocation")]
public class HouseLocationAsset : ScriptableObject
{
	public string sceneName = string.Empty;

	public string locationName = string.Empty;

	public float alertPercent;

	public SoLocalizationText localizedLocationName;

	public string GetLocalizedLocationName()
	{
		if (localizedLocationName != null)
		{
			return localizedLocationName.Text;
		}
		return "--MISSING--";
	}
}
