// Stand-in for the Steamworks wrapper: Steam is not running here, so achievements are not sent anywhere.
using UnityEngine;

public class SteamController : MonoBehaviour
{
    static SteamController _instance;
    public static SteamController instance => _instance != null ? _instance : (_instance = FindObjectOfType<SteamController>());
    public static bool steamEnabled => false;

    public void RaportAchievement(string achievementId) { }
    public void ClearAchievement(string achievementId) { }
    public void ClearAllAchievements() { }
}
