/*
 * Tracks one achievement's progress and sends its unlock to Steam or GOG, whichever
 * GameController.platformType selects. RaportProgress adds up progress and unlocks once it reaches
 * maxProgress. AchieveNow unlocks at once, and ForceAchieveNow resends without the playing-state
 * checks. In the first two paths the achieved flag blocks repeat unlocks. Every path needs a
 * loaded profile, that is, currentProfileId above -1.
 */
using GalaxyCSharp;
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/AchievementAsset")]
public class AchievementAsset : ScriptableObject
{
	/// <summary>
	/// Identifier sent to the platform API.
	/// </summary>
	public string achievementId = "insertId";

	public bool achieved;

	/// <summary>
	/// Summed by RaportProgress; with maxProgress 1, a total of 1 or more qualifies.
	/// </summary>
	public float currentProgress;

	public float maxProgress = 1f;

	public void RaportProgress(float newProgress)
	{
		// Added whatever the state, so a later call made while Playing can still unlock.
		currentProgress += newProgress;
		if (SaveController.currentProfileId > -1 && currentProgress >= maxProgress)
		{
			// Unlocks only while Playing and with the platform ready; otherwise achieved stays
			// false and a later call tries again.
			if (GameController.instance.platformType == GameController.PlatformTypes.Steam && !achieved && SteamController.steamEnabled && GameStatesController.state == GameStatesController.States.Playing)
			{
				Debug.Log("ACHIEVEMENT DONE! " + achievementId);
				achieved = true;
				SteamController.instance.RaportAchievement(achievementId);
			}
			if (GameController.instance.platformType == GameController.PlatformTypes.GOG && !achieved && GalaxyManager.Instance.GalaxyFullyInitialized && GalaxyManager.Instance.StatsAndAchievements != null && GameStatesController.state == GameStatesController.States.Playing)
			{
				Debug.Log("ACHIEVEMENT DONE GOG! " + achievementId);
				achieved = true;
				GalaxyManager.Instance.StatsAndAchievements.SetAchievement(achievementId);
			}
		}
	}

	public void AchieveNow()
	{
		// Ignores progress, and unlike RaportProgress it also refuses while isProgressHolded is
		// set.
		if (GameController.instance.platformType == GameController.PlatformTypes.Steam && SaveController.currentProfileId > -1 && !achieved && SteamController.steamEnabled && GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isProgressHolded)
		{
			Debug.Log("ACHIEVEMENT DONE! " + achievementId);
			achieved = true;
			SteamController.instance.RaportAchievement(achievementId);
		}
		if (GameController.instance.platformType == GameController.PlatformTypes.GOG && SaveController.currentProfileId > -1 && !achieved && GalaxyManager.Instance.GalaxyFullyInitialized && GalaxyManager.Instance.StatsAndAchievements != null && GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isProgressHolded)
		{
			Debug.Log("ACHIEVEMENT DONE GOG! " + achievementId);
			achieved = true;
			GalaxyManager.Instance.StatsAndAchievements.SetAchievement(achievementId);
		}
	}

	public void ForceAchieveNow()
	{
		// Reports when progress is at or past the maximum, setting achieved, or when achieved is
		// already true, and otherwise does nothing. It skips the state checks and the achieved
		// guard, so an id can be reported again.
		if (SaveController.currentProfileId > -1)
		{
			if (currentProgress >= maxProgress)
			{
				achieved = true;
				if (GameController.instance.platformType == GameController.PlatformTypes.Steam)
				{
					SteamController.instance.RaportAchievement(achievementId);
				}
				if (GalaxyManager.Instance != null && GalaxyManager.Instance.StatsAndAchievements != null && GameController.instance.platformType == GameController.PlatformTypes.GOG && GalaxyManager.Instance.GalaxyFullyInitialized)
				{
					GalaxyManager.Instance.StatsAndAchievements.SetAchievement(achievementId);
				}
				Debug.Log("RAPORTING 1 " + base.name);
			}
			else if (achieved)
			{
				if (GameController.instance.platformType == GameController.PlatformTypes.Steam)
				{
					SteamController.instance.RaportAchievement(achievementId);
				}
				if (GalaxyManager.Instance != null && GalaxyManager.Instance.StatsAndAchievements != null && GameController.instance.platformType == GameController.PlatformTypes.GOG && GalaxyManager.Instance.GalaxyFullyInitialized)
				{
					GalaxyManager.Instance.StatsAndAchievements.SetAchievement(achievementId);
				}
				Debug.Log("RAPORTING 2 " + base.name);
			}
		}
	}
}
