using UnityEngine;

public static partial class Scenes
{
    // The cars the GameController lists: the player's vehicles and the cars to steal.
    static void CarAssets(GameController gc)
    {
        gc.vehicleAssets.Add(Data.vanAsset);
        gc.stealableCarsList.AddRange(Data.stealableCars);
        foreach (StealableCarAsset car in Data.stealableCars) car.disassemblePrefab = car.disassemblePrefab ?? CarOnLift();
    }

    // What a gameplay scene's PlayerController holds for cars: the driver's body, the drift smoke and the skid trail.
    static void VehiclePrefabs(PlayerController pc)
    {
        pc.driverPrefab = Engine.Prefab("Driver");
        Add<MeshRenderer>(pc.driverPrefab, "Body").gameObject.AddComponent<DollController>();
        pc.smokeDriftParticle = Engine.Prefab("DriftSmoke");
        pc.smokeDriftParticle.AddComponent<ParticleSystem>();
        pc.smokeDriftParticle.AddComponent<AudioSourceController>();
        pc.skidDriftParticle = Engine.Prefab("SkidTrail");
    }

    // A car as the game's vehicle prefabs hold it: the ControllableVehicle, its body (MainVehicle with the Rigidbody)
    // carrying four wheels (front ones steer, rear ones drive and take the handbrake), the engine, the cockpit (driver,
    // steering wheel and its grips, speedometer and rev counter, first-person camera), the third-person camera, lights,
    // radio and the exit zone on the driver's side.
    static ControllableVehicle Car(GameObject parent, string name, float x, float z)
    {
        var car = Add<ControllableVehicle>(parent, name);
        car.transform.position = new Vector3(x, 0f, z);
        car.mainVehicle = Add<MainVehicle>(car.gameObject, "Body");
        var body = car.mainVehicle.gameObject;
        body.AddComponent<Rigidbody>().mass = 1500f;
        var box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1.1f, 0f);
        box.size = new Vector3(2f, 1.6f, 4.6f);
        Child(body, "CenterOfMass", 0f, 0.6f, 0f).AddComponent<VehicleCenterOfMass>();
        foreach (float wz in new[] { 1.5f, -1.5f })
            foreach (float wx in new[] { -0.9f, 0.9f })
            {
                var go = Child(body, (wz > 0f ? "Front" : "Rear") + (wx < 0f ? "Left" : "Right") + "Wheel", wx, 0.4f, wz);
                go.AddComponent<WheelCollider>().radius = 0.4f;
                var wheel = Part<WheelVehiclePart>(go, wz > 0f ? PartControl.ControlAxis.Horizontal : PartControl.ControlAxis.SpecialRepeat);
                wheel.rotationAngle = wz > 0f ? 30f : 0f;
                wheel.handBrakeAxis1 = wz < 0f;
                wheel.motorTorque = wz < 0f ? 900f : 0f;
                wheel.reverseTorque = wz < 0f ? 600f : 0f;
                wheel.m_BrakeTorque = 3000f;
                wheel.noInputXBreakTorque = 1000f;
                wheel.m_Topspeed = 50f;
            }
        var engine = Part<GearedEngineVehiclePart>(Child(body, "Engine", 0f, 0.8f, 1.8f));
        engine.lowAccelClip = engine.lowDecelClip = engine.highAccelClip = engine.highDecelClip = engine.idleClip = AudioClip.Create("engine", 44100, 1, 44100, false);
        var cockpit = Child(body, "Cockpit", -0.45f, 1.2f, 1.2f);
        Child(cockpit, "DriverSpot", 0f, -0.2f, -0.6f).AddComponent<DriverSpot>();
        var steering = Part<SteeringWheelVehiclePart>(Child(cockpit, "SteeringWheel", 0f, 0f, 0f), PartControl.ControlAxis.Horizontal);
        foreach (bool right in new[] { false, true }) Add<SteeringWheelSlot>(steering.gameObject, right ? "RightGrip" : "LeftGrip").isRightHand = right;
        Add<SpeedometerVehiclePart>(cockpit, "Speedometer");
        Add<SpeedometerVehiclePart>(cockpit, "RevCounter").isRevs = true;
        var fpp = Child(cockpit, "DriverCamera", 0f, 0.3f, -0.6f).AddComponent<VehicleFPPCamera>();
        fpp.activeOnDefault = true;
        var tpp = Add<VehicleTPPCamera>(Child(body, "ThirdPersonPivot", 0f, 1.5f, 0f), "ThirdPersonCamera");
        tpp.target = body.transform;
        foreach (VehicleCamera cam in new VehicleCamera[] { fpp, tpp })
        {
            cam.gameObject.AddComponent<Camera>().enabled = false;
            cam.gameObject.AddComponent<AudioListener>().enabled = false;
        }
        Lights(body, "Headlights", 2.3f).isHeadLight = true;
        Lights(body, "InteriorLight", 0f).isInteriorLight = true;
        Lights(body, "ReverseLights", -2.3f).isReverse = true;
        var brake = Lights(body, "BrakeLights", -2.3f);
        brake.isBrake = true;
        brake.gameObject.AddComponent<Halo>();
        Part<LightVehiclePart>(brake.gameObject);
        car.radio = Add<RadioController>(cockpit, "Radio");
        car.radio.audioSource = car.radio.gameObject.AddComponent<AudioSource>();
        car.radio.audioSource.clip = AudioClip.Create("station", 441000, 1, 44100, false);
        car.radio.audioSource.loop = true;
        var exit = Child(body, "ExitZone", -1.7f, 1.2f, 0.6f);
        exit.AddComponent<VehicleExitZone>();
        var zone = exit.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(1f, 1.6f, 1.2f);
        return car;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, float z)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A vehicle part with the control that feeds it the driver's input (the second axis: Accelerate/Reverse).
    static T Part<T>(GameObject go, PartControl.ControlAxis axis = PartControl.ControlAxis.None) where T : VehiclePart
    {
        var control = go.AddComponent<PartControl>();
        control.controlAxis = axis;
        control.controlAxis2 = PartControl.ControlAxis.VerticalKey;
        return go.AddComponent<T>();
    }

    // A light group: the far and close lights that CarLightController switches.
    static CarLightController Lights(GameObject body, string name, float z)
    {
        var lights = Child(body, name, 0f, 1f, z).AddComponent<CarLightController>();
        lights.farLight = Add<Light>(lights.gameObject, "Far").gameObject;
        lights.closeLight = Add<Light>(lights.gameObject, "Close").gameObject;
        lights.farLight.SetActive(false);
        lights.closeLight.SetActive(false);
        return lights;
    }

    // The driver's door: pressing E there seats the player (the car-steal minigame, its own camera looking around the
    // inside); what is clicked inside (the key, the wires) starts the car. Returns the inside, to put those in.
    static CarStealMinigameController Seat(ControllableVehicle car)
    {
        var door = Child(car.mainVehicle.gameObject, "DriverDoor", -1.05f, 1.1f, 0.6f);
        door.AddComponent<BoxCollider>().size = new Vector3(0.1f, 1.2f, 1.2f);
        var use = door.AddComponent<vp_Switch>();
        use.Target = door;
        use.TargetMessage = "StartMinigame";
        door.AddComponent<CarMinigameSwitch>();
        var seat = door.AddComponent<CarStealMinigameController>();
        seat.doneMessageObject = car.gameObject;
        seat.hasOwnCamera = true;
        seat.minigameContentContainer = Child(door, "Inside", 1.05f, -1.1f, -0.6f);
        seat.minigameContentContainer.SetActive(false);
        var look = Child(seat.minigameContentContainer, "SeatCamera", -0.45f, 1.5f, 0.6f).AddComponent<MinigameMouseLook>();
        seat.camera = look.gameObject.AddComponent<Camera>();
        return seat;
    }

    // A thing inside the car to look at and press E on, on the minigames' layer.
    static T Inside<T>(CarStealMinigameController seat, string name, float x, float y, float z) where T : HighlightedObject
    {
        var go = Child(seat.minigameContentContainer, name, x, y, z);
        go.layer = LayerMask.NameToLayer("Minigames");
        go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.8f, 0.6f);
        return go.AddComponent<T>();
    }

    // The player's van beside the house: its key in the ignition starts it.
    static ControllableVehicle Van(GameObject parent, float x, float z)
    {
        var van = Car(parent, "Van", x, z);
        van.thiefsVehicle = true;
        van.vehicleAsset = Data.vanAsset;
        var seat = Seat(van);
        Data.Set(Inside<ObjectPuzzle>(seat, "Key", 0.3f, 1.5f, 0.6f), "miniGameController", seat);
        var trunk = Child(van.mainVehicle.gameObject, "Trunk", 0f, 1.1f, -1.5f);
        trunk.AddComponent<BoxCollider>().isTrigger = true;
        trunk.AddComponent<CarBigItemSpot>();
        Add<CarBigItemSubSpot>(trunk, "Slot");
        return van;
    }

    // The garage's lift: a stolen car parked beside it is put on it (E on the car, or the console's cheats) and taken
    // apart there, its parts going to the storage beside it; a wall ahead of the van.
    static void Garage(GameObject room)
    {
        var wall = Child(room, "GarageWall", 6.3f, 1.5f, 9f).AddComponent<BoxCollider>();
        wall.size = new Vector3(0.6f, 3f, 6f);
        var lift = Child(room, "Lift", -10f, 0f, 0f).AddComponent<CarsDisassembleController>();
        lift.carSpot = Child(lift.gameObject, "CarSpot", 0f, 0.5f, 0f);
        lift.storageForParts = Child(lift.gameObject, "PartsStorage", 3f, 0.5f, -4f).AddComponent<StorageObject>();
        lift.storageForParts.gameObject.AddComponent<UniqueId>().uniqueId = "carParts";
        var loading = Child(lift.gameObject, "Loading", 0f, 3f, 8f);
        loading.AddComponent<CarMinigameSwitch>();
        var load = loading.AddComponent<LoadCarOnLiftMinigame>();
        load.hasOwnCamera = true;
        load.camera = loading.AddComponent<Camera>();
        load.camera.enabled = false;
        for (int i = 0; i < Data.stealableCars.Count; i++)
        {
            var parked = Child(room, Data.stealableCars[i].name, -16f, 0f, i * 6f);
            Child(parked, "Body", 0f, 0f, 0f).AddComponent<MeshRenderer>();
            var box = parked.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.8f, 0f);
            box.size = new Vector3(2f, 1.6f, 4.6f);
            parked.AddComponent<DisassembleCarDeactivated>().stealableCarAsset = Data.stealableCars[i];
            var use = parked.AddComponent<vp_Switch>();
            use.Target = parked;
            use.TargetMessage = "PrepareForDisassembly";
        }
        Hud<DetachingPartHud>(Object.FindObjectOfType<GameGuiController>().hudCanvas.transform);
    }

    // A stolen car as it stands on the lift: E on it starts taking it apart (a minigame with its own camera, turned
    // with the arrows); its battery, held by two screws, comes out with the tongs.
    static GameObject CarOnLift()
    {
        var car = Engine.Prefab("CarOnLift");
        var box = car.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.8f, 0f);
        box.size = new Vector3(2f, 1.6f, 4.6f);
        var m = Child(car, "Disassembly", 0f, 1f, 3f).AddComponent<CarDisasembleMiniGameController>();
        m.hasOwnCamera = m.exitOnInteract = true;
        m.camera = Child(m.gameObject, "Camera", 0f, 0f, 1.2f).AddComponent<Camera>();
        m.camera.enabled = false;
        var use = car.AddComponent<vp_Switch>();
        use.Target = m.gameObject;
        use.TargetMessage = "StartMinigame";
        var battery = Removable(m, "Battery", 0f);
        battery.carPartAsset = Data.battery;
        battery.gotScrews = battery.gotTongs = true;
        Data.Set(battery, "animationTongs", Anim(battery.gameObject, "Tongs"));
        battery.tongsAnimationClip = battery.GetComponent<Animation>().clip;
        for (int i = 0; i < 2; i++)
        {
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
        var part = Child(minigame.gameObject, name, 0f, 0f, z);
        part.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.05f);
        part.AddComponent<UniqueId>().uniqueId = name;
        return part.AddComponent<CarPart>();
    }
}
