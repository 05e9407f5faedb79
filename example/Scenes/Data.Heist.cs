/*
 * Adds the heist content to the shared lists: the factory location and two houses with tenant
 * routines and hints, a delivery request mapped to the item it wants, the thieves' tools, the van,
 * the brick with its achievement, and a radio built as a TV-style item. It reads lists that
 * earlier steps fill (locations, items, shopTools, achievements), so Create runs it after
 * CreateStory and CreateHome. CreateCars runs after it and reads van.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static List<HouseAsset> heistHouses;
    public static AchievementAsset windowsAchievement;
    public static VehicleAsset van;
    public static Dictionary<HouseHintAsset, ItemAsset> deliveries;
    public static SkillAsset alarmSkill;
    public static ItemAsset simpleLockpick, autolockpick, microCamera, hackingLaptop, laserKey, glassKnife;

    // The heist maps' own houses (a camera on the garden gives their first hint; they have the power switch), the
    // requests delivered at a house's drop box with the item each asks for, the hint a micro camera at its mailbox finds,
    // the factory's site, the van, the alarm skill, the thieves' tools and the brick.
    static void CreateHeist()
    {
        var park = Asset<HouseLocationAsset>("Industrial park");
        park.localizedLocationName = Text("Industrial park");
        park.sceneName = "factory";
        locations.Add(park);
        // One tenant, written as a name followed by (start, end, waypoint) triples: 0 to 8
        // Bedroom, 8 to 11 Kitchen, and so on up to 24.
        var cedar = HouseAt("9 Cedar Road", locations[0], new object[] { "Mr Cedar", 0, 8, "Bedroom", 8, 11, "Kitchen", 11, 14, "Garden", 14, 20, "Saloon", 20, 24, "Bedroom" });
        HouseHint(cedar, "A camera watches the garden", HouseHintAsset.HintTypes.Hint);
        // The key is the request hint that HouseHint just added to the house, so a done request
        // can be looked up to find the item it asks for. "Watch" exists because Create makes it
        // before CreateHeist runs.
        deliveries = new Dictionary<HouseHintAsset, ItemAsset> { [HouseHint(cedar, "Bring me the watch from 9 Cedar Road", HouseHintAsset.HintTypes.Request, true, 150)] = items.Find(i => i.name == "Watch") };
        var hall = HouseAt("Factory hall", park, new object[] { "Guard", 0, 7, "Outside", 7, 19, "Saloon", 19, 24, "Outside" });
        HouseHint(hall, "A camera watches the yard", HouseHintAsset.HintTypes.Hint);
        heistHouses = new List<HouseAsset> { cedar, hall };
        alarmSkill = Skill("Alarm disarming", 1);
        simpleLockpick = Item("Simple lockpick", "Tools", 20, 0.1f);
        autolockpick = Item("Autolockpick", "Tools", 500, 0.5f);
        microCamera = Item("Micro camera", "Tools", 150, 0.2f);
        hackingLaptop = Item("Hacking laptop", "Tools", 800, 2f);
        laserKey = Item("Laser-track key", "Tools", 600, 0.3f);
        // The assignment inside Add both stores the field and appends the knife to the shop list
        // that CreateHome made.
        shopTools.Add(glassKnife = Item("Glass knife", "Tools", 150, 0.3f));
        var mornings = HouseHint(cedar, "Mr Cedar is in the kitchen in the morning", HouseHintAsset.HintTypes.Hint);
        mornings.unlocksHouseRoutines = cedar;
        mornings.unlocksRoutineSecond = true;
        van = Asset<VehicleAsset>("Van");
        van.isBought = true;
        van.storageBigItemName = "van";
        windowsAchievement = Asset<AchievementAsset>("Broken windows");
        var brick = Item("Brick", "Tools", 0, 1f);
        brick.isHoldOnly = true;
        brick.itemPrefab.GetComponent<ItemObject>().brickAchievement = Asset<AchievementAsset>("Brick thrower");
        achievements.AddRange(new[] { windowsAchievement, brick.itemPrefab.GetComponent<ItemObject>().brickAchievement });
        var radio = Tv(Item("Radio", "Electronics", 60, 1.5f));
        radio.AddComponent<RadioController>().audioSource = radio.AddComponent<AudioSource>();
        // 44100 * 180 samples at 44100 Hz gives a 180-second stereo clip, created as streamed.
        radio.GetComponent<AudioSource>().clip = AudioClip.Create("Radio station", 44100 * 180, 2, 44100, true);
        // Registers these keys in texts without keeping the returned assets.
        foreach (string t in new[] { "Light switch", "Doorbell" }) Text(t);
    }
}
