/*
 * Builds the house scene on top of Gameplay(): a room object with a floor, loot placed by Place,
 * the front door, the bed and a breakable vase. After that, StoryHome, Home and Garage fill the
 * same room. Bed wires up the sleep minigame and its window, and Place instantiates an item's
 * prefab by name and sets its id.
 */
using UnityEngine;

public static partial class Scenes
{
    // The player's home: items and cash to steal and carry, a front door (its state saved), and a bed.
    static void House()
    {
        Gameplay();
        var room = new GameObject("House");
        var floor = Add<BoxCollider>(room, "Floor");
        floor.gameObject.layer = LayerMask.NameToLayer("House");
        // The floor is a 40 × 40 slab 0.2 thick, centred at y = -0.1, so its top face is at y = 0.
        floor.size = new Vector3(40f, 0.2f, 40f);
        floor.transform.position = new Vector3(0f, -0.1f, 0f);
        Place(room, "Watch", "watch1", 1f, 1f, 3f);
        Place(room, "Laptop", "laptop1", -1f, 1f, 3f);
        Place(room, "TV", "tv1", 0f, 0.5f, 5f);
        Place(room, "Flashlight", "flashlight1", 2f, 1f, 3f);
        Place(room, "Binoculars", "binoculars1", 3f, 1f, 3f);
        Place(room, "Night vision", "nightvision1", 4f, 1f, 3f);
        Place(room, "Lockpick", "lockpick1", 5f, 1f, 3f);
        Place(room, "Microwave", "microwave1", -2f, 1f, 3f);
        Place(room, "Cash", "cash1", -3f, 1f, 3f);
        Door(room.transform, "FrontDoor", "house/", -6f, 1.1f, -7f, 1.2f, 2.2f, 0.1f, LayerMask.NameToLayer("Doors"), DoorObject.DoorLockTypes.SimpleKey, false);
        Bed(room, -4f, 0.5f, 0f);
        var vase = Place(room, "Vase", "vase1", 0f, 0.8f, 6f);
        var breaks = vase.gameObject.AddComponent<DamageableObject>();
        Data.Set(breaks, "breakPrefab", Engine.Prefab("Shards"));
        // The vase uses the first entry of Data.achievements.
        breaks.achievementAsset = Data.achievements[0];
        StoryHome();
        // Home and Garage add to this same room object, after the house's own loot.
        Home(room);
        Garage(room);
    }

    // A bed: looking at it and pressing E starts the time-pass minigame, whose window picks the hour to wake up.
    static void Bed(GameObject parent, float x, float y, float z)
    {
        var bed = Add<BoxCollider>(parent, "Bed");
        bed.size = new Vector3(1f, 0.5f, 2f);
        bed.transform.position = new Vector3(x, y, z);
        var sleep = bed.gameObject.AddComponent<TimePassMinigame>();
        sleep.hasOwnCamera = true;
        // The minigame gets its own camera as a child of the bed, and the camera is created
        // disabled.
        sleep.camera = Add<Camera>(bed.gameObject, "Camera");
        sleep.camera.enabled = false;
        bed.gameObject.AddComponent<CarMinigameSwitch>();
        // Unlike the switches Thing makes, this one sets no InteractText.
        var use = bed.gameObject.AddComponent<vp_Switch>();
        use.Target = bed.gameObject;
        use.TargetMessage = "StartMinigame";
        var ui = sleep.minigameUiPrefab = Engine.Prefab("SleepWindow");
        ui.AddComponent<RectTransform>();
        var gui = ui.AddComponent<TimePassMinigameGui>();
        gui.hourText = Label(ui.transform, "Hour", "", -50, 0);
        gui.minutesText = Label(ui.transform, "Minutes", "", 50, 0);
        // The + and - buttons sit above and below the hour and minute labels, at y = 50 and y =
        // -50.
        Btn(ui.transform, "Plus", "+", gui, "PlusOne", 0, 50);
        Btn(ui.transform, "Minus", "-", gui, "MinusOne", 0, -50);
        Btn(ui.transform, "Sleep", "Sleep", gui, "SleepButton", -100, -150);
        Btn(ui.transform, "Exit", "Back", gui, "ExitMinigameButton", 100, -150);
    }

    // An item of the scene: its prefab put in place, with the id its save is kept under.
    static ItemObject Place(GameObject parent, string item, string id, float x, float y, float z)
    {
        // The name must match an entry in Data.items; otherwise Find returns null and reading
        // itemPrefab throws NullReferenceException.
        var go = Object.Instantiate(Data.items.Find(i => i.name == item).itemPrefab, new Vector3(x, y, z), Quaternion.identity);
        go.name = item;
        // Passing true keeps the world position that was given to Instantiate.
        go.transform.SetParent(parent.transform, true);
        // The prefab must carry both UniqueId and ItemObject; the id set here belongs to this
        // placed copy.
        go.GetComponent<UniqueId>().uniqueId = id;
        return go.GetComponent<ItemObject>();
    }
}
