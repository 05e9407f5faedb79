/*
 * Builds the heist maps by creating GameObjects and filling the fields of the game's components,
 * with a few small builders underneath. Heist takes the root from Gameplay and sets up the
 * PlayerController, GameController and the minigames. It then lays out the ground, one HeistHouse
 * per house of the scene, spaced 40 units apart along x, the police line, the scene's car to steal
 * or bulldozer, a parked car and a pedestrian. Child and Box create positioned objects. Door puts
 * a DoorObject, hinge clips, a UniqueId and a vp_Switch on a Box, and HeistHouse, Human, Person
 * and Police build on these.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // A heist map: a street of houses, a parked car, a pedestrian, the police station at its west end, the minigames of
    // breaking in; the player on foot in the street, the van (from Gameplay) parked south of it.
    static void Heist(string scene)
    {
        // Everything below hangs off this root, and the controllers are looked up among its
        // children. If Gameplay left either controller out, GetComponentInChildren returns null
        // and the next field write throws.
        var root = Gameplay();
        var pc = root.GetComponentInChildren<PlayerController>();
        // Noise keys run from 0→0 through 25→4 to 100→20. Small noises barely register, and the
        // output climbs fastest between 45 and 100.
        pc.noiseDetectionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(9f, 1.5f), new Keyframe(25f, 4f), new Keyframe(45f, 10f), new Keyframe(100f, 20f));
        var marker = Engine.Prefab("Marker");
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the marker
        // and its box collider.
        marker.layer = 2;
        marker.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        marker.AddComponent<MarkerObject>();
        Child(marker.transform, "Glow");
        // All three hint kinds share this one prefab, so any change to it changes all three
        // markers.
        pc.hintMarker = pc.storyHintMarker = pc.requestHintMarker = marker;
        var detected = Add<DetectedCameraController>(root, "DetectedCamera");
        // The camera sits on its own child and starts disabled, so it renders nothing until
        // something enables it.
        detected.cameraObject = Add<Camera>(detected.gameObject, "Camera");
        detected.cameraObject.enabled = false;
        // GameObject.Find only finds an active object named exactly Canvas. If there is none, the
        // GetComponent call throws.
        HeistHud(GameObject.Find("Canvas").GetComponent<GameGuiController>().playerHundController.transform);
        // One door sound is made here and shared: the houses' side doors and the brick's
        // collisions all point at this same object.
        var doorSound = LoudSound("DoorSound", 50f);
        var gc = root.GetComponentInChildren<GameController>();
        gc.windowsAchievementAsset = Data.windowsAchievement;
        // Where the tutorial starts the player, beside the van parked at its usual spot.
        gc.tutorialCarPosition = new Vector3(10f, 0f, -6f);
        gc.tutorialPosition = new Vector3(7.5f, 0f, -5f);
        gc.lockpickSimpleAsset = Data.simpleLockpick;
        gc.advancedLockpickAsset = Data.autolockpick;
        gc.microcameraAsset = Data.microCamera;
        gc.hideIconPrefab = Engine.Prefab("HideIcon");
        Minigame<PicklockMinigame>(MinigamesContainer.MinigameTypes.AdvancedLock);
        // Keyed to Data.laserKey, the same item that the parked car's door below and StealCar's
        // driver door require.
        var laser = Minigame<CarLaserTrackKeyMinigameController>(MinigamesContainer.MinigameTypes.CarLockKey, Data.laserKey);
        laser.gameObject.AddComponent<AudioSource>();
        laser.gameObject.AddComponent<Animation>();
        Data.Set(laser, "laserTrackKeyObject", Child(laser.transform, "Key"));
        laser.animationDrill = Anim(Child(laser.transform, "Drill"), "drill");
        laser.minigameContentContainer = Child(laser.transform, "Content");
        // Find matches by the name "Brick". If no item has that name it returns null, and reading
        // itemPrefab throws.
        Data.items.Find(i => i.name == "Brick").itemPrefab.GetComponent<ItemObject>().collisionSoundParticle = doorSound;
        // The 1000×1×1000 box is centred 0.5 below zero, so its top face is the y = 0 plane where
        // everything else stands.
        Box(null, "Ground", 0f, -0.5f, 0f, 1000f, 1f, 1000f, LayerMask.NameToLayer("Terrain"));
        // The scene's heist houses come first, then its other houses. The Contains check keeps a
        // house that is in both lists from being built twice.
        var houses = Data.heistHouses.FindAll(h => h.houseLocationAsset.sceneName == scene);
        houses.AddRange(Data.houses.FindAll(h => h.houseLocationAsset.sceneName == scene && !houses.Contains(h)));
        // House i stands at x = i × 40, z = 20; for example, index 2 is at (80, 0, 20). All houses
        // share one door sound, but each gets its own bell sound.
        for (int i = 0; i < houses.Count; i++) HeistHouse(houses[i], new Vector3(i * 40f, 0f, 20f), doorSound, LoudSound("BellSound", 100f));
        // x = 40 matches the x of house index 1, and z = 14 is 6 units south of that house's
        // centre.
        if (scene == "neighborhood1") StoryTutorial(new Vector3(40f, 1f, 14f));
        Police(pc);
        // CarToSteal returns at once for any scene but neighborhood1, and the bulldozer exists
        // only on factory, so most scenes get neither.
        CarToSteal(scene);
        if (scene == "factory") Bulldozer(25f, 0f);
        // The car body is 4.5 long in x and 2 deep in z, so a door at local z −1.05 sits just
        // outside its south face.
        var car = Box(null, "ParkedCar", 20f, 0.75f, 2f, 4.5f, 1.5f, 2f);
        // Its saved id is "car1/Door". Since sx ≥ sz, Hinge puts its pivot 0.5 along x.
        Door(car.transform, "Door", "car1/", 0f, 0f, -1.05f, 1f, 1f, 0.1f, LayerMask.NameToLayer("Doors"), DoorObject.DoorLockTypes.CarLockKey, true).requiredItem = Data.laserKey;
        // The walker hangs under a container named TrafficCarsContainer and is placed in world
        // space at (14, 0, 8).
        var walker = Child(new GameObject("TrafficCarsContainer").transform, "Pedestrian");
        walker.transform.position = new Vector3(14f, 0f, 8f);
        walker.AddComponent<TSTrafficAI>();
        Sounds(walker.AddComponent<PedestrianController>());
        // Person returns the eyes it creates; they are linked back to the PedestrianController
        // added three lines above.
        Person(walker).pedestrianController = walker.GetComponent<PedestrianController>();
    }

    // The heist's HUD part: the police (reason and stars), the electricians' countdown, the van's trunk slots.
    static void HeistHud(Transform hud)
    {
        var trunk = Hud<CashHudCar>(hud);
        trunk.vehAsset = Data.van;
        trunk.bigSlotPrefab = Engine.Prefab("BigSlot");
        trunk.smallSlotPrefab = Engine.Prefab("SmallSlot");
        // Both slot prefabs get an Image component.
        foreach (GameObject slot in new[] { trunk.bigSlotPrefab, trunk.smallSlotPrefab }) slot.AddComponent<Image>();
        var police = Hud<PoliceArrivesHud>(hud);
        Anim(police.gameObject, "show");
        string stars = "";
        // The string grows by one star per pass, so the labels read "*", "**" and "***" for one,
        // two and three stars.
        foreach (GameObject star in new[] { police.oneStar, police.twoStars, police.threeStars }) Label(star.transform, "Text", stars += "*");
    }

    /// <summary>
    /// With worldPositionStays false, the position set next is relative to the parent. A null
    /// parent leaves the object at the root, where local and world positions coincide.
    /// </summary>
    static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Child is called with its default zero position, and the real position is set on the next
    /// line. Layer 0 is Default, and the collider is solid unless trigger is passed.
    /// </summary>
    static GameObject Box(Transform parent, string name, float x, float y, float z, float sx, float sy, float sz, int layer = 0, bool trigger = false)
    {
        var go = Child(parent, name);
        go.transform.localPosition = new Vector3(x, y, z);
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return go;
    }

    // A door, window or switch that opens with the interact key, its state saved under its id.
    static DoorObject Door(Transform parent, string name, string id, float x, float y, float z, float sx, float sy, float sz, int layer, DoorObject.DoorLockTypes type, bool locked)
    {
        var go = Box(parent, name, x, y, z, sx, sy, sz, layer);
        var d = go.AddComponent<DoorObject>();
        d.doorLockType = type;
        d.locked = locked;
        // True for every lock type except None; the power switch is the only Door in this file
        // built with None.
        d.isWindowOrDoor = type != DoorObject.DoorLockTypes.None;
        var a = go.AddComponent<Animation>();
        foreach (AnimationClip c in new[] { d.openAnimation = new AnimationClip { name = "Open", legacy = true }, d.closeAnimation = new AnimationClip { name = "Close", legacy = true } }) a.AddClip(c, c.name);
        // The hinge goes on the longer horizontal side. FrontDoor (sx 1.2, sz 0.1) gets a hinge at
        // (0.6, 0, 0); SideDoor (sx 0.1, sz 1.2) gets one at (0, 0, 0.6).
        Hinge(d, sx >= sz ? new Vector3(sx / 2f, 0f, 0f) : new Vector3(0f, 0f, sz / 2f));
        // The saved id is the caller's prefix plus the name, so a house's prefix keeps its
        // FrontDoor apart from every other house's FrontDoor.
        go.AddComponent<UniqueId>().uniqueId = id + name;
        Switch(d, "ToggleOpen", "");
        return d;
    }

    // A door's pivot is the hinge on one side, as the model's: its open clip turns it a quarter about it, the close clip back.
    static void Hinge(DoorObject d, Vector3 hinge)
    {
        // Hinge must run after Box has positioned the object, or this shift would be overwritten.
        // For a hinge at (0.6, 0, 0), a door placed at x 0 moves to x −0.6, and its collider
        // centre moves +0.6, so the unrotated collider stays where Box put it.
        d.transform.localPosition -= hinge;
        d.GetComponent<BoxCollider>().center = hinge;
        // The empty path makes the clips drive the door's own transform. Open turns it from 0 to
        // 90 degrees over one second, and close turns it back.
        d.openAnimation.SetCurve("", typeof(Transform), "localEulerAngles.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 90f)));
        d.closeAnimation.SetCurve("", typeof(Transform), "localEulerAngles.y", new AnimationCurve(new Keyframe(0f, 90f), new Keyframe(1f, 0f)));
    }

    // A house: walls, a flat roof, doors with each kind of lock (the tenants' way to the garden unlocked), a safe, windows
    // (one by a glass sensor), lights, TV and radio, a camera on the garden with the alarm panel and the router that
    // switch it off, a drainpipe up to the roof, a fence, a bush to hide in, a drop box for each request and a mailbox
    // for a micro camera, its waypoints, detection zones and tenants; the heist maps' own houses have the power switch on
    // their west side. The street runs south of it.
    static void HeistHouse(HouseAsset asset, Vector3 at, GameObject doorSound, GameObject bellSound)
    {
        var go = new GameObject(asset.name);
        go.transform.position = at;
        var t = go.transform;
        var hc = go.AddComponent<HouseController>();
        hc.houseAsset = asset;
        hc.middleDistanceObjectsContainer = Child(t, "Middle");
        var m = hc.middleDistanceObjectsContainer.transform;
        hc.insideObjectsContainer = Child(t, "Inside");
        // Every trigger zone here is on layer 2, Ignore Raycast, so interaction rays hit only the
        // solid parts. Near spans 26 by 34 around the house centre.
        hc.nearShowHintCollider = Box(t, "Near", 0f, 1f, 0f, 26f, 6f, 34f, 2, true).GetComponent<BoxCollider>();
        // Garden covers local z −5 to 13 and FrontYard covers z −10 to −5, so they meet at the
        // south wall.
        Box(t, "Garden", 0f, 1f, 4f, 16f, 4f, 18f, 2, true).AddComponent<DetectionZoneObject>();
        Box(t, "FrontYard", 0f, 1f, -7.5f, 16f, 4f, 5f, 2, true).AddComponent<DetectionZoneObject>().isFrontYard = true;
        Box(t, "Interior", 0f, 1f, 0f, 10f, 4f, 10f, 2, true).AddComponent<InteriorZoneController>();
        int house = LayerMask.NameToLayer("House");
        // Each wall is two boxes with a gap for an opening. West: z −5 to 0.4 and 1.6 to 5,
        // leaving 0.4 to 1.6 for SideDoor (z 1, width 1.2). East: gap 1.3 to 2.7 for GardenDoor.
        // South: gap x −0.6 to 0.6 for FrontDoor. North: gap x −1 to 1 for BackWindow.
        Box(t, "WallWest", -5f, 1.5f, -2.3f, 0.2f, 3f, 5.4f, house);
        Box(t, "WallWest", -5f, 1.5f, 3.3f, 0.2f, 3f, 3.4f, house);
        Box(t, "WallEast", 5f, 1.5f, -1.85f, 0.2f, 3f, 6.3f, house);
        Box(t, "WallEast", 5f, 1.5f, 3.85f, 0.2f, 3f, 2.3f, house);
        foreach (float x in new[] { -2.8f, 2.8f }) Box(t, "WallSouth", x, 1.5f, -5f, 4.4f, 3f, 0.2f, house);
        foreach (float x in new[] { -3f, 3f }) Box(t, "WallNorth", x, 1.5f, 5f, 4f, 3f, 0.2f, house);
        // At 12.2 square, the roof overhangs the 10×10 walls by 1.1 on each side, and its top is
        // at 3.
        Box(t, "Roof", 0f, 2.95f, 0f, 12.2f, 0.1f, 12.2f, house);
        string id = asset.name + "/";
        int doors = LayerMask.NameToLayer("Doors");
        Door(m, "FrontDoor", id, 0f, 1.1f, -5f, 1.2f, 2.2f, 0.1f, doors, DoorObject.DoorLockTypes.HardKey, true).requiredItem = Data.items[0];
        Door(m, "BackDoor", id, -3f, 1.1f, 5.15f, 1.2f, 2.2f, 0.1f, doors, DoorObject.DoorLockTypes.HardKey, true).requiredItem = Data.items[0];
        Door(m, "CellarDoor", id, -5.15f, 1.1f, -1f, 0.1f, 2.2f, 1f, doors, DoorObject.DoorLockTypes.SimpleKey, true).requiredItem = Data.simpleLockpick;
        Door(m, "GarageDoor", id, 3f, 1.1f, -5.15f, 2f, 2.2f, 0.1f, doors, DoorObject.DoorLockTypes.ElectricDoor, true);
        Door(m, "Safe", id, -4.6f, 0.5f, 4.2f, 0.6f, 0.8f, 0.6f, 0, DoorObject.DoorLockTypes.Safe, true);
        Door(m, "ShedDoor", id, 3f, 1.1f, 5.15f, 1.2f, 2.2f, 0.1f, doors, DoorObject.DoorLockTypes.AdvancedKey, true).requiredItem = Data.autolockpick;
        Door(m, "GardenDoor", id, 5f, 1.1f, 2f, 0.1f, 2.2f, 1.4f, doors, DoorObject.DoorLockTypes.SimpleKey, false);
        var side = Door(m, "SideDoor", id, -5f, 1.1f, 1f, 0.1f, 2.2f, 1.2f, doors, DoorObject.DoorLockTypes.SimpleKey, false);
        side.customOpenSound = side.customCloseSound = doorSound;
        // One breaking-glass prefab serves both windows. Its alertAmount of 10000 is above
        // LoudSound's 9000.
        var glass = Sound(Engine.Prefab("GlassBreak"));
        glass.isGlass = glass.canAlertHumans = true;
        glass.alertAmount = 10000f;
        Door(m, "BackWindow", id, 0f, 1.5f, 5f, 2f, 3f, 0.1f, LayerMask.NameToLayer("Window"), DoorObject.DoorLockTypes.Window, true).breakPrefab = glass.gameObject;
        var window = Door(m, "SideWindow", id, -5.15f, 1.5f, 3.5f, 0.1f, 1.2f, 1.2f, LayerMask.NameToLayer("Window"), DoorObject.DoorLockTypes.Window, true);
        window.breakPrefab = glass.gameObject;
        // Only the side window needs the glass knife; the back window has no required item.
        window.requiredItem = Data.glassKnife;
        // The mailbox exists only if one of the house's hints unlocks this house's own routines.
        // If none matches, Find returns null and the block is skipped.
        var routineHint = asset.hintAssets.Find(h => h.unlocksHouseRoutines == asset);
        if (routineHint != null)
        {
            var mailbox = Box(m, "Mailbox", -6f, 1f, -9.8f, 0.4f, 0.3f, 0.3f).AddComponent<MicroCameraSpot>();
            mailbox.houseHintAsset = routineHint;
            mailbox.requiredItem = Data.microCamera;
            // Reflection fills four fields by name. GetField sees only public fields, and a name
            // that doesn't match returns null, so SetValue throws.
            foreach (string part in new[] { "cameraMeshObject", "particleIcon", "particleIconReady", "particleIconWait" })
                typeof(MicroCameraSpot).GetField(part).SetValue(mailbox, Child(mailbox.transform, part));
            Switch(mailbox, "OnPlaceCamera", "");
        }
        // own marks the heist maps' own houses; it gates the power switch and the camera's hint
        // below.
        bool own = Data.heistHouses.Contains(asset);
        foreach (HouseHintAsset hint in asset.hintAssets)
            if (Data.deliveries.TryGetValue(hint, out ItemAsset item))
            {
                var drop = Box(m, "DropBox", 6f, 0.5f, -9.5f, 0.5f, 1f, 0.5f).AddComponent<ItemDeliverySpot>();
                drop.houseHintAsset = hint;
                drop.requiredItem = item;
                drop.enableContainer = Child(drop.transform, "Open");
                drop.disableContainer = Child(drop.transform, "Closed");
                Switch(drop, "OnPlaceItem", "");
            }
        // Parented to the house root rather than Middle, and built with lock type None, so
        // isWindowOrDoor stays false.
        if (own) hc.mainPowerSwitch = Door(t, "PowerSwitch", id, -5.2f, 1.2f, -2.5f, 0.1f, 0.4f, 0.3f, 0, DoorObject.DoorLockTypes.None, false);
        // Placed 0.4 inside the north wall beside BackWindow, with a 3-unit reach.
        var sensor = Box(m, "GlassSensor", 0f, 2.7f, 4.6f, 0.1f, 0.1f, 0.1f).AddComponent<SoundDetector>();
        sensor.maxDistance = 3f;
        sensor.diod = Child(sensor.transform, "Diod");
        Sound(sensor.gameObject).isSourceEnabled = false;
        Lamp(m, "CeilingLamp", 2f, 2.8f, 0f, false);
        Lamp(m, "PorchLamp", 0f, 2.8f, -5.5f, true);
        // Place is given the house position plus an offset, so these coordinates are world-space
        // even though a container is passed.
        Place(hc.insideObjectsContainer, "Radio", id + "radio", at.x - 4.5f, 1f, at.z - 3f);
        var bell = Box(m, "DoorBell", 0.9f, 1.3f, -5.15f, 0.1f, 0.1f, 0.05f).AddComponent<DoorBell>();
        bell.pressParticle = bellSound;
        Switch(bell, "PressButton", "Doorbell");
        Place(hc.insideObjectsContainer, "TV", id + "TV", at.x + 4.2f, 1f, at.z - 2f);
        Place(hc.insideObjectsContainer, "Watch", id + "watch", at.x - 3f, 0.8f, at.z + 3.5f);
        Place(hc.insideObjectsContainer, "Laptop", id + "laptop", at.x + 3f, 0.8f, at.z + 2f);
        // Loot that the pawn shop buys, and scrap for the junkyard in the garden.
        Place(hc.insideObjectsContainer, "Camera", id + "camera", at.x + 1.5f, 0.8f, at.z - 3.5f);
        Place(hc.insideObjectsContainer, "Painting", id + "painting", at.x - 1f, 1.5f, at.z + 4.6f);
        // Scrap and brick go under the house root, at 9 and 15 units north of the house centre.
        Place(go, "Scrap metal", id + "scrap", at.x - 3f, 0.3f, at.z + 9f);
        // A big item that the pawn shop buys from its big-item spot: a fridge in the first house's kitchen.
        if (asset == Data.heistHouses[0]) Place(hc.insideObjectsContainer, "Fridge", id + "fridge", at.x - 2f, 0.5f, at.z - 4.4f);
        Place(go, "Brick", id + "brick", at.x, 0.15f, at.z + 15f);
        // What else breaks: a flowerpot in the garden and a wooden gate beside the fence (by a brick), a bin by the street (by a car).
        var shards = Engine.Prefab("Shards");
        // breakPrefab is written by field name through Data.Set.
        Data.Set(Box(t, "Flowerpot", -2f, 0.4f, 8f, 1f, 0.8f, 1f).AddComponent<DamageableObject>(), "breakPrefab", shards);
        Door(t, "WoodenGate", id, 8f, 0.6f, 1f, 0.1f, 1.2f, 2f, doors, DoorObject.DoorLockTypes.WoodenFence, true).breakPrefab = shards;
        Box(t, "Bin", 10f, 0.5f, -18f, 0.6f, 1f, 0.6f, 0, true).AddComponent<BreakOnCollision>().breakPrefab = shards;
        var cam = Box(t, "Camera", 5.3f, 2.6f, -4.5f, 0.3f, 0.3f, 0.5f).AddComponent<CCTVCameraObject>();
        // A yaw of 90 turns its forward axis to +x, east, and the pitch of 30 tilts it down.
        cam.transform.localRotation = Quaternion.Euler(30f, 90f, 0f);
        // For own houses this reads the first hint, so such a house needs at least one hint asset
        // or the indexer throws.
        if (own) cam.houseHintAsset = asset.hintAssets[0];
        Child(cam.transform, "Lens").SetActive(false);
        cam.enableDiod = Child(cam.transform, "Diod");
        cam.thiefDetector = Add<ThiefDetectorObject>(cam.gameObject, "Eye");
        // The eye sits 0.4 along the camera's local forward axis, so it looks where the camera
        // points.
        cam.thiefDetector.transform.localPosition = new Vector3(0f, 0f, 0.4f);
        cam.thiefDetector.cctvCameraObject = cam;
        Sounds(cam);
        // The bush reuses the car-steal minigame controller as a hiding place, with its own camera
        // whose transform is also its camera spot.
        var bush = Box(t, "Bush", -9f, 0.8f, 2.5f, 1f, 1.6f, 1f).AddComponent<CarStealMinigameController>();
        bush.isSafeSpot = bush.hasOwnCamera = true;
        bush.camera = Add<Camera>(bush.gameObject, "View");
        bush.cameraSpot = bush.camera.transform;
        bush.minigameContentContainer = Child(bush.transform, "Inside");
        bush.gameObject.AddComponent<CarMinigameSwitch>();
        Switch(bush, "StartMinigame", "");
        Box(t, "DrainPipe", 4.5f, 1.5f, 5.2f, 0.2f, 3f, 0.2f).AddComponent<vp_ThiefClimb>();
        var fence = Box(t, "Fence", 8f, 0.6f, -2f, 0.1f, 1.2f, 4f).AddComponent<JumpOverObject>();
        // The jump animation object starts 1 unit west of the fence, 1.1 up, turned −90 degrees in
        // yaw.
        fence.animationObject = Anim(Child(fence.transform, "Over"), "jump");
        fence.animationObject.transform.localPosition = new Vector3(-1f, 1.1f, 0f);
        fence.animationObject.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        Switch(fence, "Jump", "");
        // The panel needs only the skill, while the router below also needs the hacking laptop.
        // Both list the same camera as connected.
        var panel = Box(t, "AlarmPanel", -5.2f, 1.5f, -4f, 0.1f, 0.4f, 0.3f).AddComponent<HackableHintedObject>();
        panel.requiredSkill = Data.alarmSkill;
        panel.text = Label(panel.transform, "Screen", "");
        panel.connectedObjects.Add(cam.gameObject);
        Switch(panel, "HackManuallyCables", "");
        var router = Box(m, "Router", -4f, 1f, -9.8f, 0.4f, 0.3f, 0.3f).AddComponent<HackableHintedObject>();
        router.requiredItem = Data.hackingLaptop;
        router.requiredSkill = Data.alarmSkill;
        router.connectedObjects.Add(cam.gameObject);
        Switch(router, "HackManually", "");
        foreach (var w in new[] { ("Bedroom", -3f, 3f), ("Kitchen", -3f, -2f), ("Saloon", 3f, -2f), ("Garden", 6.5f, 2f), ("Outside", 0f, -9f) })
        {
            // The five waypoints are named after rooms, and HumanAIObject targets are matched
            // against these names below. Only Outside's sub-waypoint is named Outside; the rest
            // are named Spot.
            var wp = Add<HouseWaypoint>(go, w.Item1);
            wp.transform.localPosition = new Vector3(w.Item2, 0f, w.Item3);
            Add<HouseSubWaypoint>(wp.gameObject, w.Item1 == "Outside" ? "Outside" : "Spot");
        }
        foreach (HumanRoutineAsset routine in asset.routines)
        {
            var tenant = Human(go, routine.name);
            tenant.routineAsset = routine;
            // Its path target starts where its routine sends it at this hour, as HumanAIObject.Start does, not at the house's origin.
            int h = WeatherController.hours;
            foreach (HumanRoutineAsset.RoutineElement e in routine.routines)
                if (e.hourStart <= e.hourEnd ? e.hourStart <= h && h < e.hourEnd : e.hourStart <= h || h < e.hourEnd)
                    tenant.target.position = System.Array.Find(go.GetComponentsInChildren<HouseWaypoint>(), w => w.name == e.waypointName).transform.position;
            // The hint component goes on the tenant's HumanObject body box, not on the AI root.
            tenant.GetComponentInChildren<HumanObject>().gameObject.AddComponent<HintedObject>().temporaryHint = true;
        }
    }

    // A switch on the object: the interact key sends it that message.
    static void Switch(Component target, string message, string text)
    {
        var s = target.gameObject.AddComponent<vp_Switch>();
        s.Target = target.gameObject;
        s.TargetMessage = message;
        // Most callers pass an empty text; only the bell and the lamp switch name themselves.
        s.InteractText = text;
    }

    // A sound that tenants hear as far as its strength carries.
    static GameObject LoudSound(string name, float strength)
    {
        var go = Engine.Prefab(name);
        var s = Sound(go);
        s.canAlertHumans = true;
        // Every loud sound alerts with the same 9000, and only its strength differs: 50 for the
        // door sound, 100 for the bell.
        s.alertAmount = 9000f;
        s.soundStrength = strength;
        go.AddComponent<AutodestructParticleSystem>().counter = 200f;
        return go;
    }

    // An AudioSourceController, as on the game's sound objects.
    static AudioSourceController Sound(GameObject go)
    {
        // The AudioSource is added before the controller, so the controller finds it already
        // there.
        go.AddComponent<AudioSource>();
        return go.AddComponent<AudioSourceController>();
    }

    // A lamp with its light, which a switch on the lamp toggles; a porch lamp lights by night only.
    static void Lamp(Transform parent, string name, float x, float y, float z, bool nightOnly)
    {
        var lamp = Box(parent, name, x, y, z, 0.3f, 0.2f, 0.3f).AddComponent<LightToggleObject>();
        lamp.glowMesh = lamp.gameObject.AddComponent<MeshRenderer>();
        // Each lamp gets a new Material of its own, so changing one lamp's glow leaves the others
        // alone.
        lamp.glowMesh.sharedMaterial = new Material(Shader.Find("Standard"));
        Switch(lamp, "Toggle", "Light switch");
        var light = Add<LightDynamicController>(lamp.gameObject, "Light");
        light.isNightOnly = nightOnly;
        // A night-only lamp starts off and any other lamp starts on.
        light.isLightOn = !nightOnly;
        light.farLight = Add<Light>(light.gameObject, "Far").gameObject;
        light.closeLight = Add<Light>(light.gameObject, "Close").gameObject;
        light.closeLight.GetComponent<Light>().range = 5f;
    }

    // A person: the body the player marks, the eyes that see, the animated model; walked by the A* agent.
    static HumanAIObject Human(GameObject parent, string name)
    {
        var go = Child(parent.transform, name);
        var body = go.AddComponent<CharacterController>();
        body.center = new Vector3(0f, 1f, 0f);
        body.radius = 0.3f;
        go.AddComponent<Pathfinding.Seeker>();
        var ai = go.AddComponent<HumanAIObject>();
        ai.target = Child(go.transform, name + "Target").transform;
        Box(go.transform, "Body", 0f, 1f, 0f, 1.2f, 2f, 1.2f).AddComponent<HumanObject>();
        // Person must run before the next line, because the Animator that GetComponentInChildren
        // finds is on the Model that Person creates.
        Person(go).humanAiObject = ai;
        ai.animator = go.GetComponentInChildren<Animator>();
        Sounds(ai);
        ai.walkingParticle = sound;
        return ai;
    }

    // A person's animated model and the eyes that see the player.
    static ThiefDetectorObject Person(GameObject go)
    {
        var model = Child(go.transform, "Model");
        model.AddComponent<Animator>();
        model.AddComponent<InverseKinematicsController>();
        model.AddComponent<SkinnedMeshRenderer>();
        var eyes = Add<ThiefDetectorObject>(go, "Eyes");
        eyes.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        return eyes;
    }

    // The police: a car at the station west of the street with the street's waypoints, the policeman, the helicopter.
    static void Police(PlayerController pc)
    {
        var police = new GameObject("Police");
        // last always holds the previous waypoint, so each new one can be joined to it.
        PoliceWaypoint last = null;
        var car = Box(police.transform, "PoliceCar", -150f, 0.75f, 5f, 2f, 1.5f, 4.5f).AddComponent<PoliceCarController>();
        // x takes 15 values, from −140 to 140 in steps of 20; 160 is above 150 and ends the loop.
        // The car starts 10 west of the first waypoint.
        for (float x = -140f; x <= 150f; x += 20f)
        {
            var wp = Add<PoliceWaypoint>(police, "Waypoint");
            wp.transform.position = new Vector3(x, 0.75f, 5f);
            if (last != null) { last.joinedWaypoints.Add(wp); wp.joinedWaypoints.Add(last); }
            // Joining happens before last is reassigned. Each waypoint is linked both ways to its
            // neighbour only, so they form one chain, and every waypoint also goes into both route
            // lists.
            car.waypoints.Add(last = wp);
            car.patrolWaypoints.Add(wp);
        }
        // The trigger box sits on the final waypoint, at x 140.
        Box(last.transform, "LastWaypoint", 0f, 0f, 0f, 6f, 4f, 6f, 2, true).AddComponent<LastWaypoint>();
        // The Rigidbody is kinematic, so physics forces and gravity don't move the car.
        car.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var smart = car.gameObject.AddComponent<ISMART>();
        smart.PoliceLights = Child(car.transform, "Lights");
        Sounds(car);
        pc.policeCars.Add(car);
        var policeman = Human(police, "Policeman");
        policeman.isPolice = true;
        // The policeman is a Human placed under the Police root, flagged as police, with a
        // maxSpeed of 3.
        policeman.maxSpeed = 3f;
        Add<HelicopterController>(police, "Helicopter");
    }
}
