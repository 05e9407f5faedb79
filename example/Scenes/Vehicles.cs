using UnityEngine;

public static partial class Scenes
{
    // The cars the GameController lists: the player's vehicles and the cars to steal.
    static void CarAssets(GameController gc)
    {
        gc.vehicleAssets.AddRange(new[] { Data.van, Data.pickupForSale });
        gc.stealableCarsList.AddRange(Data.stealableCars);
        gc.itemsForCheat.AddRange(new[] { Data.laserKey, Data.carStealer });
        // A car that already has a disassemble prefab keeps it; every other car gets its own
        // CarOnLift.
        foreach (StealableCarAsset car in Data.stealableCars) car.disassemblePrefab = car.disassemblePrefab ?? CarOnLift();
    }

    // What every gameplay scene holds for cars: the PlayerController's driver, drift smoke and skid trail, the car
    // stealer in the player's hand, the detaching HUD and the minigames of a car's alarm and wires.
    static void Cars(PlayerController pc)
    {
        pc.driverPrefab = Engine.Prefab("Driver");
        Add<MeshRenderer>(pc.driverPrefab, "Body").gameObject.AddComponent<DollController>();
        pc.smokeDriftParticle = Engine.Prefab("DriftSmoke");
        pc.smokeDriftParticle.AddComponent<ParticleSystem>();
        pc.smokeDriftParticle.AddComponent<AudioSourceController>();
        pc.skidDriftParticle = Engine.Prefab("SkidTrail");
        // The camera is found by path, so Player must already be built.
        var stealer = Add<CarStealerTool>(GameObject.Find("ThiefPlayer/FPSCamera"), "4CarStealer");
        stealer.gameObject.AddComponent<vp_FPWeapon>();
        stealer.gameObject.SetActive(false);
        // sound is already built by now, because Gameplay runs Sounds for the PlayerController
        // before Cars.
        stealer.successSound = sound;
        // Each light is set by field name on CarStealerTool, as a label showing that name. A name
        // with no public field makes GetField return null, and SetValue then throws.
        foreach (string light in new[] { "greenFar", "greenMid", "greenClose", "greenReady", "redLight" })
            typeof(CarStealerTool).GetField(light).SetValue(stealer, Label(stealer.transform, light, light).gameObject);
        // The GUI must be built first; DetachingPartHud goes under PlayerHud with the other HUD
        // parts.
        var hud = Object.FindObjectOfType<GameGuiController>().playerHundController.transform;
        Hud<DetachingPartHud>(hud);
        var hotwire = Minigame<HotwireMinigameController>(MinigamesContainer.MinigameTypes.Hotwire);
        hotwire.sparksPrefab = sound;
        hotwire.cableStart = Child(hotwire.transform, "CableStart", 0f, -50f, 0f);
        hotwire.cableMiddle = Child(hotwire.transform, "CableMiddle", 0f, -50f, 0f);
        hotwire.cableEnd = Child(hotwire.transform, "CableEnd", 0f, -50f, 0f);
        var inputs = new System.Collections.Generic.List<MetalObjectInput>();
        for (int i = 0; i < 6; i++)
        {
            // The wires form a 3 by 2 grid. Along a row x is 0, 0.2 and 0.4; z is 0 for wires 0 to
            // 2 and -0.2 for wires 3 to 5, since i / 3 is integer division.
            var wire = Child(hotwire.transform, "Wire" + i, i % 3 * 0.2f, -50f, i / 3 * -0.2f);
            wire.layer = LayerMask.NameToLayer("Minigames");
            wire.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
            wire.AddComponent<MeshRenderer>();
            inputs.Add(wire.AddComponent<MetalObjectInput>());
        }
        Data.Set(hotwire, "metalObjectsInputs", inputs);
        // The rows match the grid: wires 0 to 2, then wires 3 to 5.
        hotwire.metalObjectsArrayRow0 = inputs.GetRange(0, 3).ToArray();
        hotwire.metalObjectsArrayRow1 = inputs.GetRange(3, 3).ToArray();
        // The camera spot sits over the grid's middle (x 0.2, z -0.1), one unit above the wires at
        // -50.
        hotwire.cameraSpot.localPosition = new Vector3(0.2f, -49f, -0.1f);
        var alarm = Minigame<AlarmRemoveMinigameController>(MinigamesContainer.MinigameTypes.AlarmRemoval);
        alarm.gameObject.AddComponent<AudioSource>();
        // A moves from -0.3 to -0.1 and B from 0.3 to 0.1, each 0.2 toward the middle.
        alarm.pointA = Child(alarm.transform, "A", -0.3f, -50f, 0f);
        alarm.pointAMoved = Child(alarm.transform, "AMoved", -0.1f, -50f, 0f);
        alarm.pointB = Child(alarm.transform, "B", 0.3f, -50f, 0f);
        alarm.pointBMoved = Child(alarm.transform, "BMoved", 0.1f, -50f, 0f);
        alarm.movablePart = Child(alarm.transform, "Marker", 0f, -50f, 0f);
        Data.Set(alarm, "hotSpot", Child(alarm.transform, "HotSpot", 0f, -50f, 0f));
        alarm.minigameUiPrefab = Engine.Prefab("AlarmRemovalUi");
        alarm.minigameUiPrefab.AddComponent<RectTransform>();
        var power = Wire(alarm.minigameUiPrefab.AddComponent<AlarmPowerMinigameHud>());
        // The label's parent is the mark itself, so each mark starts hidden with its "OK" inside.
        foreach (GameObject mark in new[] { power.checkMark1, power.checkMark2, power.checkMark3 }) Label(mark.transform, "Text", "OK").transform.parent.gameObject.SetActive(false);
    }

    // A car as the game's vehicle prefabs hold it: the ControllableVehicle, its body (MainVehicle with the Rigidbody)
    // carrying four wheels (front ones steer, rear ones drive and take the handbrake), the engine, the cockpit (driver,
    // steering wheel and its grips, speedometer and rev counter, first-person camera), the third-person camera, lights,
    // radio and the exit zone on the driver's side.
    static ControllableVehicle Car(GameObject parent, string name, float x, float z)
    {
        var car = new GameObject(name).AddComponent<ControllableVehicle>();
        if (parent != null) car.transform.SetParent(parent.transform, false);
        // The position is set after parenting and in world space, so the parent's place does not
        // move the car.
        car.transform.position = new Vector3(x, 0f, z);
        car.mainVehicle = Add<MainVehicle>(car.gameObject, "Body");
        var body = car.mainVehicle.gameObject;
        body.AddComponent<Rigidbody>().mass = 1500f;
        var box = body.AddComponent<BoxCollider>();
        // The box spans y 0.3 to 1.9 and is 2 wide and 4.6 long.
        box.center = new Vector3(0f, 1.1f, 0f);
        box.size = new Vector3(2f, 1.6f, 4.6f);
        Child(body.transform, "CenterOfMass", 0f, 0.6f, 0f).AddComponent<VehicleCenterOfMass>();
        // Wheels go front left, front right, rear left, rear right, at z ±1.5 and x ±0.9. A y of
        // 0.4 equals the radius, so each wheel touches the ground at the body's origin.
        foreach (float wz in new[] { 1.5f, -1.5f })
            foreach (float wx in new[] { -0.9f, 0.9f })
            {
                var go = Child(body.transform, (wz > 0f ? "Front" : "Rear") + (wx < 0f ? "Left" : "Right") + "Wheel", wx, 0.4f, wz);
                go.AddComponent<WheelCollider>().radius = 0.4f;
                // Front wheels steer up to 30 degrees on the Horizontal axis and have no torque.
                // Rear wheels drive with 900 forward and 600 in reverse, and take the handbrake.
                var wheel = Part<WheelVehiclePart>(go, wz > 0f ? PartControl.ControlAxis.Horizontal : PartControl.ControlAxis.SpecialRepeat);
                wheel.rotationAngle = wz > 0f ? 30f : 0f;
                wheel.handBrakeAxis1 = wz < 0f;
                wheel.motorTorque = wz < 0f ? 900f : 0f;
                wheel.reverseTorque = wz < 0f ? 600f : 0f;
                wheel.m_BrakeTorque = 3000f;
                wheel.noInputXBreakTorque = 1000f;
                wheel.m_Topspeed = 50f;
            }
        var engine = Part<GearedEngineVehiclePart>(Child(body.transform, "Engine", 0f, 0.8f, 1.8f));
        // One silent clip serves every engine sound: 44100 samples at 44100 Hz, one second.
        engine.lowAccelClip = engine.lowDecelClip = engine.highAccelClip = engine.highDecelClip = engine.idleClip = AudioClip.Create("engine", 44100, 1, 44100, false);
        var cockpit = Child(body.transform, "Cockpit", -0.45f, 1.2f, 1.2f);
        Child(cockpit.transform, "DriverSpot", 0f, -0.2f, -0.6f).AddComponent<DriverSpot>();
        var steering = Part<SteeringWheelVehiclePart>(Child(cockpit.transform, "SteeringWheel"), PartControl.ControlAxis.Horizontal);
        foreach (bool right in new[] { false, true }) Add<SteeringWheelSlot>(steering.gameObject, right ? "RightGrip" : "LeftGrip").isRightHand = right;
        Add<SpeedometerVehiclePart>(cockpit, "Speedometer");
        Add<SpeedometerVehiclePart>(cockpit, "RevCounter").isRevs = true;
        var fpp = Child(cockpit.transform, "DriverCamera", 0f, 0.3f, -0.6f).AddComponent<VehicleFPPCamera>();
        fpp.activeOnDefault = true;
        var tpp = Add<VehicleTPPCamera>(Child(body.transform, "ThirdPersonPivot", 0f, 1.5f, 0f), "ThirdPersonCamera");
        // The third-person camera follows its pivot, 1.5 above the body.
        tpp.target = tpp.transform.parent;
        // Both cameras and their listeners start disabled, so the player's AudioListener stays the
        // only one on.
        foreach (VehicleCamera cam in new VehicleCamera[] { fpp, tpp })
        {
            cam.gameObject.AddComponent<Camera>().enabled = false;
            cam.gameObject.AddComponent<AudioListener>().enabled = false;
        }
        // Headlights are at the front (z 2.3), reverse and brake lights at the back (z -2.3), and
        // the interior light in the middle.
        Lights(body, "Headlights", 2.3f).isHeadLight = true;
        Lights(body, "InteriorLight", 0f).isInteriorLight = true;
        Lights(body, "ReverseLights", -2.3f).isReverse = true;
        var brake = Lights(body, "BrakeLights", -2.3f);
        brake.isBrake = true;
        brake.gameObject.AddComponent<Halo>();
        Part<LightVehiclePart>(brake.gameObject);
        // The brake lights' control takes Vertical as its second axis, in place of Part's
        // VerticalKey.
        brake.GetComponent<PartControl>().controlAxis2 = PartControl.ControlAxis.Vertical;
        car.radio = Add<RadioController>(cockpit, "Radio");
        car.radio.audioSource = car.radio.gameObject.AddComponent<AudioSource>();
        // 441000 samples at 44100 Hz make ten seconds, looped.
        car.radio.audioSource.clip = AudioClip.Create("station", 441000, 1, 44100, false);
        car.radio.audioSource.loop = true;
        // The zone spans x -2.2 to -1.2, on the driver's side just outside the 2 m wide body.
        var exit = Child(body.transform, "ExitZone", -1.7f, 1.2f, 0.6f);
        exit.AddComponent<VehicleExitZone>();
        var zone = exit.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(1f, 1.6f, 1.2f);
        return car;
    }

    // A vehicle part with the control that feeds it the driver's input (the second axis: Accelerate/Reverse).
    static T Part<T>(GameObject go, PartControl.ControlAxis axis = PartControl.ControlAxis.None) where T : VehiclePart
    {
        // PartControl goes on before T.
        var control = go.AddComponent<PartControl>();
        control.controlAxis = axis;
        control.controlAxis2 = PartControl.ControlAxis.VerticalKey;
        return go.AddComponent<T>();
    }

    // A light group: the far and close lights that CarLightController switches.
    static CarLightController Lights(GameObject body, string name, float z)
    {
        var lights = Child(body.transform, name, 0f, 1f, z).AddComponent<CarLightController>();
        lights.farLight = Add<Light>(lights.gameObject, "Far").gameObject;
        lights.closeLight = Add<Light>(lights.gameObject, "Close").gameObject;
        // Both lights start off.
        lights.farLight.SetActive(false);
        lights.closeLight.SetActive(false);
        return lights;
    }

    // The driver's seat, by the door: pressing E there seats the player (the car-steal minigame, its own camera looking
    // around the inside); what is clicked inside (the key, the wires) starts the car.
    static CarStealMinigameController Seat(ControllableVehicle car)
    {
        // The seat sits at x -1.15, just outside the body's left side at -1. A car's door, when it
        // has one, sits between them at -1.05.
        var door = Child(car.mainVehicle.transform, "DriverSeat", -1.15f, 1.1f, 0.6f);
        door.AddComponent<BoxCollider>().size = new Vector3(0.1f, 1.2f, 1.2f);
        var use = door.AddComponent<vp_Switch>();
        use.Target = door;
        // E sends StartMinigame to this object, which holds the seat's controller.
        use.TargetMessage = "StartMinigame";
        door.AddComponent<CarMinigameSwitch>();
        var seat = door.AddComponent<CarStealMinigameController>();
        seat.doneMessageObject = car.gameObject;
        seat.hasOwnCamera = true;
        // The offset (1.15, -1.1, -0.6) cancels the seat's own, which puts the inside at the
        // body's origin. Everything in it is therefore placed in body coordinates: SeatCamera's x
        // of -0.45 matches the cockpit's.
        seat.minigameContentContainer = Child(door.transform, "Inside", 1.15f, -1.1f, -0.6f);
        // The inside starts hidden.
        seat.minigameContentContainer.SetActive(false);
        var look = Child(seat.minigameContentContainer.transform, "SeatCamera", -0.45f, 1.5f, 0.6f).AddComponent<MinigameMouseLook>();
        seat.camera = look.gameObject.AddComponent<Camera>();
        return seat;
    }

    // A thing inside the car to look at and press E on, on the minigames' layer.
    static T Inside<T>(CarStealMinigameController seat, string name, float x, float y, float z) where T : HighlightedObject
    {
        var go = Child(seat.minigameContentContainer.transform, name, x, y, z);
        // The minigames' layer, as the hotwire's wires use.
        go.layer = LayerMask.NameToLayer("Minigames");
        go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.8f, 0.6f);
        return go.AddComponent<T>();
    }

    // A car for sale at the pawn shop: a vehicle of the player's not bought yet (shown only there, its seat refused);
    // looking at it shows its price.
    static void CarForSale(GameObject parent, float x, float z)
    {
        var car = Car(parent, "PickupForSale", x, z);
        car.thiefsVehicle = true;
        car.vehicleAsset = Data.pickupForSale;
        Seat(car);
        car.mainVehicle.gameObject.AddComponent<VehiclePurchaseContainer>().vehicleAsset = car.vehicleAsset;
        car.mainVehicle.gameObject.AddComponent<vp_Switch>();
    }

    // The car to steal on a heist map, in the street before the first house, where its key lies by the east wall.
    static void CarToSteal(string scene)
    {
        // Only neighborhood1 has a car to steal; other scenes get nothing here.
        if (scene != "neighborhood1") return;
        var street = new GameObject("Street");
        StealCar(street, Data.stealableCars[0], 32f, 0f);
        Place(street, "Pickup old car key", "carkey1", 4f, 0.8f, 22f);
    }

    // A bulldozer in the factory's yard: a car whose wheels are two tracks, left and right, that the accelerator drives
    // and the steering turns against each other; its key in the ignition.
    static void Bulldozer(float x, float z)
    {
        var dozer = Car(null, "Bulldozer", x, z);
        // DestroyImmediate removes the wheels at once, before the tracks are added.
        foreach (WheelVehiclePart wheel in dozer.GetComponentsInChildren<WheelVehiclePart>()) Object.DestroyImmediate(wheel.gameObject);
        foreach (var side in new[] { (CaterpillarTrackVehiclePart.TrackSides.Left, -0.9f), (CaterpillarTrackVehiclePart.TrackSides.Right, 0.9f) })
        {
            // The tracks are named LeftTrack and RightTrack, from the enum's names, at x -0.9 and
            // 0.9.
            var track = Child(dozer.mainVehicle.transform, side.Item1 + "Track", side.Item2, 0.4f, 0f);
            track.AddComponent<WheelCollider>().radius = 0.4f;
            var part = Part<CaterpillarTrackVehiclePart>(track, PartControl.ControlAxis.Horizontal);
            part.trackSide = side.Item1;
            // Forward and reverse torque are equal; the top speed of 20 compares with a car's 50.
            part.motorTorque = part.reverseTorque = 900f;
            part.m_BrakeTorque = 3000f;
            part.m_Topspeed = 20f;
        }
        var seat = Seat(dozer);
        // The bulldozer's key asks for no item.
        Data.Set(Inside<ObjectPuzzle>(seat, "Key", 0.3f, 1.5f, 0.6f), "miniGameController", seat);
    }

    // A car to steal: its driver's door is locked (the laser-track key opens it) and wired to the alarm, which a radio key
    // nearby disarms, or the alarm box under the bonnet; inside, the key in the ignition or the wires under the wheel start
    // it, and a spare key is behind the sun visor.
    static ControllableVehicle StealCar(GameObject parent, StealableCarAsset asset, float x, float z)
    {
        var car = Car(parent, asset.name, x, z);
        car.stealableCarAsset = asset;
        // The door sits at x -1.05, just outside the body's side at -1.
        var door = Child(car.mainVehicle.transform, "DriverDoor", -1.05f, 1.1f, 0.6f).AddComponent<DoorObject>();
        door.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.1f, 1.2f, 1.2f);
        door.doorLockType = DoorObject.DoorLockTypes.CarLockKey;
        door.requiredItem = Data.laserKey;
        door.locked = true;
        door.particleSpot = door.gameObject;
        var anim = door.gameObject.AddComponent<Animation>();
        // Each clip is stored in the door's field and added under its own name.
        foreach (var clip in new[] { door.openAnimation = new AnimationClip { name = "Open", legacy = true }, door.closeAnimation = new AnimationClip { name = "Close", legacy = true } }) anim.AddClip(clip, clip.name);
        var use = door.gameObject.AddComponent<vp_Switch>();
        use.Target = door.gameObject;
        use.TargetMessage = "ToggleOpen";
        var alarm = door.carAlarm = Child(car.mainVehicle.transform, "Alarm", 0f, 1f, 1.8f).AddComponent<CarAlarmController>();
        alarm.isEnabled = true;
        alarm.doorObject = door;
        alarm.alarmVisuals = Child(alarm.transform, "Siren");
        alarm.alarmVisuals.AddComponent<AudioSourceController>().canAlertHumans = true;
        alarm.alarmVisuals.SetActive(false);
        alarm.playerAnimationScript = alarm.gameObject.AddComponent<PlayerAnimationScript>();
        // The alarm box sits at z 2.35, just past the body's front at 2.3.
        var box = alarm.disableAlarmMinigameSwitch = Child(car.mainVehicle.transform, "AlarmBox", 0f, 1.1f, 2.35f);
        box.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.4f, 0.1f);
        var cut = box.AddComponent<vp_Switch>();
        cut.Target = alarm.gameObject;
        cut.TargetMessage = "StartAlarmRemoveMinigame";
        var seat = Seat(car);
        var sw = seat.GetComponent<CarMinigameSwitch>();
        sw.requiredDoorObject = door;
        // The seat is refused until the door is open.
        sw.requiredOpen = true;
        var key = Inside<ObjectPuzzle>(seat, "Ignition", 0.3f, 1.5f, 0.6f);
        Data.Set(key, "miniGameController", seat);
        // The ignition asks for the car's key asset, the same asset the sun visor gives.
        Data.Set(key, "requiredItemPuzzleAsset", asset.keyAsset);
        Inside<SubMinigameObject>(seat, "Wires", -0.45f, 1.5f, 1.4f);
        var visor = Inside<ItemPuzzle>(seat, "SunVisor", -0.45f, 1.85f, 0.95f);
        visor.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.3f);
        Data.Set(visor, "itemPuzzleAsset", asset.keyAsset);
        return car;
    }

    // The garage's lift: a stolen car parked beside it is put on it (E on the car, or the console's cheats) and taken
    // apart there, its parts going to the storage beside it, opened with E; a wall ahead of the van.
    static void Garage(GameObject room)
    {
        var wall = Child(room.transform, "GarageWall", 8.3f, 1.5f, 3f).AddComponent<BoxCollider>();
        wall.size = new Vector3(0.6f, 3f, 6f);
        var lift = Child(room.transform, "Lift", -10f, 0f, 0f).AddComponent<CarsDisassembleController>();
        lift.carSpot = Child(lift.transform, "CarSpot", 0f, 0.5f, 0f);
        lift.storageForParts = Thing(lift.gameObject, "PartsStorage", -7f, 0.5f, -4f, "OnOpenStorage").AddComponent<StorageObject>();
        lift.storageForParts.gameObject.AddComponent<UniqueId>().uniqueId = "carParts";
        var loading = Child(lift.transform, "Loading", 0f, 3f, 8f);
        loading.AddComponent<CarMinigameSwitch>();
        var load = loading.AddComponent<LoadCarOnLiftMinigame>();
        load.hasOwnCamera = true;
        load.camera = loading.AddComponent<Camera>();
        load.camera.enabled = false;
        for (int i = 0; i < Data.stealableCars.Count; i++)
        {
            // There is one parked car per stealable car asset, named after it, at z 0, 6, 12 and
            // so on along x -16.
            var parked = Child(room.transform, Data.stealableCars[i].name, -16f, 0f, i * 6f);
            Child(parked.transform, "Body").AddComponent<MeshRenderer>();
            var box = parked.AddComponent<BoxCollider>();
            // This box rests on the ground, from y 0 to 1.6.
            box.center = new Vector3(0f, 0.8f, 0f);
            box.size = new Vector3(2f, 1.6f, 4.6f);
            parked.AddComponent<DisassembleCarDeactivated>().stealableCarAsset = Data.stealableCars[i];
            var use = parked.AddComponent<vp_Switch>();
            use.Target = parked;
            use.TargetMessage = "PrepareForDisassembly";
        }
    }

    // A stolen car as it stands on the lift: E on it starts taking it apart (a minigame with its own camera, turned
    // with the arrows); its battery, held by two screws, comes out with the tongs; its bonnet, above, opens and closes
    // on a click.
    static GameObject CarOnLift()
    {
        var car = Engine.Prefab("CarOnLift");
        var box = car.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.8f, 0f);
        box.size = new Vector3(2f, 1.6f, 4.6f);
        var m = Child(car.transform, "Disassembly", 0f, 1f, 3f).AddComponent<CarDisasembleMiniGameController>();
        m.hasOwnCamera = m.exitOnInteract = true;
        m.camera = Child(m.transform, "Camera", 0f, 0f, 1.2f).AddComponent<Camera>();
        m.camera.enabled = false;
        var use = car.AddComponent<vp_Switch>();
        use.Target = m.gameObject;
        use.TargetMessage = "StartMinigame";
        var bonnet = Child(m.transform, "Bonnet", 0f, 0.45f, 0.5f).AddComponent<CarPartInterior>();
        bonnet.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.6f, 0.05f);
        var hinge = bonnet.gameObject.AddComponent<Animation>();
        // The clip names are the names of the CarPartInterior fields they are set to.
        foreach (string clip in new[] { "openAnimation", "closeAnimation" })
        {
            var c = new AnimationClip { name = clip, legacy = true };
            c.SetCurve("", typeof(Transform), "x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            hinge.AddClip(c, clip);
            Data.Set(bonnet, clip, c);
        }
        var battery = Removable(m, "Battery", 0f);
        battery.carPartAsset = Data.battery;
        battery.gotScrews = battery.gotTongs = true;
        Data.Set(battery, "animationTongs", Anim(battery.gameObject, "Tongs"));
        battery.tongsAnimationClip = battery.GetComponent<Animation>().clip;
        for (int i = 0; i < 2; i++)
        {
            // The screws sit at z 0.3 and 0.2, the battery at 0.
            var screw = Removable(m, "Screw" + i, 0.3f - i * 0.1f);
            screw.isScrew = true;
            screw.carPartAsset = Data.screw;
            Data.Set(screw, "animationSruba", Anim(screw.gameObject, "Unscrew"));
            battery.screws.Add(screw);
        }
        return car;
    }

    static CarPart Removable(Component minigame, string name, float z)
    {
        var part = Child(minigame.transform, name, 0f, 0f, z);
        part.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.05f);
        // The part's name is its id, so here Battery, Screw0 and Screw1 each get their own.
        part.AddComponent<UniqueId>().uniqueId = name;
        return part.AddComponent<CarPart>();
    }
}
