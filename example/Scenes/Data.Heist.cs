using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static Dictionary<string, List<HouseAsset>> heistHouses;
    public static TutorialAsset policePursuitTutorial;
    public static AchievementAsset windowsAchievement;
    public static VehicleAsset van;
    public static readonly string[] waypointNames = { "Bedroom", "Kitchen", "Saloon", "Garden", "Outside", "Unknown" };

    // The heist maps' houses, by scene: each with the hint its camera gives and its tenant's day.
    static void CreateHeist()
    {
        foreach (string w in waypointNames) Text(w);
        policePursuitTutorial = Asset<TutorialAsset>("Police pursuit");
        policePursuitTutorial.tutorialTitle = "Police pursuit";
        policePursuitTutorial.tutorialDesc = "Get away from the house and hide until the police give up.";
        tutorials.Add(policePursuitTutorial);
        van = Asset<VehicleAsset>("Van");
        van.isBought = true;
        van.storageBigItemName = "van";
        windowsAchievement = Asset<AchievementAsset>("Broken windows");
        var brick = Item("Brick", "Tools", 0, 1f);
        brick.isHoldOnly = true;
        brick.itemPrefab.GetComponent<ItemObject>().brickAchievement = Asset<AchievementAsset>("Brick thrower");
        achievements.AddRange(new[] { windowsAchievement, brick.itemPrefab.GetComponent<ItemObject>().brickAchievement });
        heistHouses = new Dictionary<string, List<HouseAsset>>
        {
            ["neighborhood1"] = new List<HouseAsset> { House("Oak Street 1", "Bedroom", 8, "Kitchen", 11, "Garden", 14, "Saloon", 20, "Bedroom"), House("Oak Street 3", "Bedroom", 9, "Outside", 17, "Saloon", 23, "Bedroom") },
            ["neighborhood2"] = new List<HouseAsset> { House("Elm Street 2", "Bedroom", 7, "Kitchen", 10, "Outside", 18, "Saloon", 22, "Bedroom") },
            ["factory"] = new List<HouseAsset> { House("Factory hall", "Outside", 7, "Saloon", 19, "Outside") },
        };
    }

    // A house: its address, a hint (a camera watches the garden) and a tenant whose day is places between hours.
    static HouseAsset House(string address, params object[] day)
    {
        var house = Asset<HouseAsset>(address);
        house.localizedAdressName = Text(address);
        var hint = Asset<HouseHintAsset>(address + " camera");
        hint.localizedHintDescription = Text("A camera watches the garden of " + address);
        hint.hintPrice = 50;
        house.hintAssets.Add(hint);
        var routine = Asset<HumanRoutineAsset>(address + " tenant");
        for (int i = 0; i < day.Length; i += 2)
            routine.routines.Add(new HumanRoutineAsset.RoutineElement { hourStart = i == 0 ? 0 : (int)day[i - 1], hourEnd = i + 1 < day.Length ? (int)day[i + 1] : 24, waypointName = (string)day[i] });
        house.routines.Add(routine);
        return house;
    }
}
