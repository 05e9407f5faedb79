using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The shops' goods, the stealable cars and the travel window's unlocks, as the GameController holds them.
    static void TravelAssets(GameController gc)
    {
        gc.lootCategoryForShops = Data.loot;
        gc.furnitureForShopAssets.AddRange(Data.furniture);
        gc.paintsForShopAssets.AddRange(Data.paints);
        gc.stealableCarsList.Add(Data.sedan);
        gc.secondNStoryDialog = Data.secondHoodDialog;
        gc.pawnShopSellStoryAsset = Data.pawnSellStory;
    }

    // The player's van: a car (Vehicles.cs) whose key is in the ignition, with the trunk (use takes out a big item), back door, the map on its side
    // that opens the travel window, and the cutscene of coming back from a heist. What sticks out of its body (wheels, seat,
    // back door, map, exit zone) is on a layer that its third-person camera's ray, cast from inside the van, skips.
    static ControllableVehicle Van(float x = 10f, float z = -6f)
    {
        var van = Car(null, "Van", x, z);
        van.thiefsVehicle = true;
        van.vehicleAsset = Data.van;
        van.gameObject.AddComponent<TravelObject>();
        foreach (VehiclePart part in van.GetComponentsInChildren<VehiclePart>())
            part.partAsset = part is WheelVehiclePart ? Data.van.parts[0] : part is GearedEngineVehiclePart ? Data.van.parts[1] : null;
        var seat = Seat(van);
        Data.Set(Inside<ObjectPuzzle>(seat, "Key", 0.3f, 1.5f, 0.6f), "miniGameController", seat);
        var go = van.mainVehicle.gameObject;
        var door = Add<DoorObject>(go, "BackDoor");
        door.transform.localPosition = new Vector3(0f, 1f, -2.55f);
        door.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.8f, 0.1f);
        var anim = door.gameObject.AddComponent<Animation>();
        // The Animation component plays only legacy clips. Each clip is added under its own name
        // so the door can play it by that name.
        anim.AddClip(door.openAnimation = new AnimationClip { name = "VanDoorOpen", legacy = true }, "VanDoorOpen");
        anim.AddClip(door.closeAnimation = new AnimationClip { name = "VanDoorClose", legacy = true }, "VanDoorClose");
        Hinge(door, new Vector3(0.9f, 0f, 0f));
        // The van opens this door when the player gets out.
        van.openOnExitDoor = door;
        Switch(door, "ToggleOpen", "");
        var trunk = Add<CarBigItemSpot>(go, "Trunk");
        // Set before the layer pass below, which only moves colliders on layer 0, so the trunk
        // stays on Ignore Raycast.
        trunk.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        trunk.transform.localPosition = new Vector3(0f, 1f, -1.5f);
        var box = trunk.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.8f, 1.5f, 2f);
        trunk.backDoor = door;
        Switch(trunk, "OnTake", "");
        Add<CarBigItemSubSpot>(trunk.gameObject, "Slot");
        var map = Add<vp_Switch>(go, "Map");
        // At x = 1.05 the map sits just outside the back door's 1.8 m width (half is 0.9), on the
        // van's side.
        map.transform.localPosition = new Vector3(1.05f, 1.2f, -1.5f);
        map.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.4f, 0.6f);
        // The message goes to the van's root, which carries the TravelObject, not to the map.
        map.Target = van.gameObject;
        map.TargetMessage = "OpenTravelMenu";
        var cutscene = Add<CutsceneMinigame>(go, "ArrivalCutscene");
        cutscene.cutsceneType = CutsceneMinigame.CutsceneTypes.AfterMission;
        cutscene.hasOwnCamera = true;
        cutscene.container = UI("Container", cutscene.transform);
        cutscene.camera = cutscene.container.AddComponent<Camera>();
        // A camera on an inactive object doesn't render, so the cutscene view stays off until the
        // container is shown.
        cutscene.container.SetActive(false);
        // Inactive children are included so the hidden cutscene parts are moved too. The body
        // itself and colliders already on another layer keep their layer.
        foreach (Collider part in go.GetComponentsInChildren<Collider>(true))
            if (part.gameObject != go && part.gameObject.layer == 0) part.gameObject.layer = LayerMask.NameToLayer("Minigames");
        return van;
    }

    // The ground of a place, 40 m square.
    static void Floor()
    {
        // A 0.2 m thick box centred at y = -0.1 puts its top surface at y = 0.
        var floor = new GameObject("Floor", typeof(BoxCollider));
        floor.layer = LayerMask.NameToLayer("House");
        floor.GetComponent<BoxCollider>().size = new Vector3(40f, 0.2f, 40f);
        floor.transform.position = new Vector3(0f, -0.1f, 0f);
    }

    // The travel map: the neighbourhoods, home, the shops and the hideout, shown as the scene and level allow.
    static GameObject TravelWindow(Transform parent)
    {
        var t = Window<TravelCanvasWindow>(parent, "Travel");
        // The neighbourhood buttons share one container, so they can be shown or hidden together.
        var hoods = (t.containerNeighborhoods = UI("Neighborhoods", t.transform)).transform;
        // The buttons run down from y = 300 in 50-unit steps to the hideout at 0, with Back below
        // at -100.
        Btn(hoods, "Neighborhood1", "Neighborhood", t, "TravelToHood", 0, 300);
        t.n2Button = Btn(hoods, "Neighborhood2", "Second neighborhood", t, "TravelToHood2", 0, 250).gameObject;
        t.industrialButton = Btn(hoods, "Factory", "Factory", t, "TravelToHood3", 0, 200).gameObject;
        t.homeButton = Btn(t.transform, "Home", "Home", t, "TravelToHome", 0, 150).gameObject;
        t.pawnShopButton = Btn(t.transform, "Pawn", "Pawn shop", t, "TravelToPawn", 0, 100).gameObject;
        t.junkyardButton = Btn(t.transform, "Junkyard", "Junkyard", t, "TravelToJunkyard", 0, 50).gameObject;
        t.hideoutButton = Btn(t.transform, "Hideout", "Hideout", t, "TravelToHideout", 0, 0).gameObject;
        t.highlightButton = UI("Highlight", t.transform);
        t.industrialUnlockStory = Data.industrialStory;
        Btn(t.transform, "Close", "Back", t, "CloseWindow", 0, -100);
        return t.gameObject;
    }

    // The post-heist summary: what was stolen, the XP, the stars and the grade.
    static GameObject SummaryWindow(Transform canvas)
    {
        var s = Window<SummaryCanvasWindow>(canvas, "Summary");
        Sounds(s);
        Wire(s);
        // Data.cashAchievements needs at least four entries.
        s.cashAchievement1 = Data.cashAchievements[0];
        s.cashAchievement2 = Data.cashAchievements[1];
        s.cashAchievement3 = Data.cashAchievements[2];
        s.cashAchievement4 = Data.cashAchievements[3];
        // closeButton is a plain object here; it gets its Button before the listener is attached.
        s.closeButton.AddComponent<Button>().onClick.AddPersistentListener(s, "CloseWindow");
        Localized(s.closeButton.transform, "Text", "Continue");
        s.summaryItemPrefab = Engine.Prefab("SummaryItem");
        s.summaryItemPrefab.AddComponent<RectTransform>();
        Wire(s.summaryItemPrefab.AddComponent<SummaryListUiElement>());
        return s.gameObject;
    }

    // A list button for an item of a shop window.
    static GameObject ItemButton<T>(string name) where T : Button
    {
        var b = Engine.Prefab(name);
        b.AddComponent<RectTransform>();
        // Wire returns the ItemUiButton, so the click calls Select on the prefab's own item
        // component.
        b.AddComponent<T>().onClick.AddPersistentListener(Wire(b.AddComponent<ItemUiButton>()), "Select");
        return b;
    }
}
