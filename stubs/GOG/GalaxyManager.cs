// Stand-in for GOG Galaxy's Unity manager: the Galaxy client is not running here, so it never initializes.
using UnityEngine;

public class GalaxyManager : MonoBehaviour
{
    static GalaxyManager instance;
    public static GalaxyManager Instance => instance != null ? instance : (instance = FindObjectOfType<GalaxyManager>());
    public bool GalaxyFullyInitialized => false;
    // Made only once Galaxy has signed in, which never happens here.
    public StatsAndAchievements StatsAndAchievements => null;
}

// Stand-in for GOG Galaxy's achievements reporter: never made, since Galaxy is not running.
public class StatsAndAchievements : MonoBehaviour
{
    public void SetAchievement(string apiKey) { }
    public void ResetStatsAndAchievements() { }
}
