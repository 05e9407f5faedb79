/*
 * Drives the game with Play's text commands and checks live objects and the screen text that Run
 * returns, for vehicles. In the house scene it covers the van: getting in and out, driving, its
 * gauges and its cameras, and stripping a car on the lift and selling the part. Heist maps cover
 * stealing the neighborhood1 pickup (key memory, alarm, hotwiring), breaking a bin with the van
 * and the factory's bulldozer; the pawn shop covers a car for sale. Heist seeds a save in a fresh
 * temp folder before loading a map, Console types a command into the HUD console, and EnterVan and
 * CutAlarm replay shared command sequences.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

// Cars: the van at home, driving it, the lift in the garage; stealing a car in neighborhood1; the factory's bulldozer;
// a car for sale at the pawn shop.
public class CarsTests : NoExceptions
{
    /// <summary>
    /// Path of the stealable pickup's body in neighborhood1; names such as DriverDoor, DriverSeat
    /// or AlarmBox are appended to it for look commands.
    /// </summary>
    const string Car = "Street/Pickup old car/Body/";

    // A heist map at night (3 am), with profile 0 past the tutorial: in neighborhood1 the car to steal in the street.
    static void Heist(string scene = "neighborhood1")
    {
        // A new GUID-named folder under the temp path on every call, so saves from earlier tests
        // cannot reach this run; it must be set before the SaveGame writes and before Start, which
        // is handed Application.persistentDataPath.
        Engine.SetDataPath(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N")));
        BayatGames.SaveGameFree.SaveGame.Save("Profile_0/name_", "Al");
        BayatGames.SaveGameFree.SaveGame.Save("Profile_0/playerdata", new SaveController.SavePlayerData { hour = 3, level = 1, isDoingTutorial = false });
        Start(scene, Application.persistentDataPath);
        // Lets the map finish loading before the caller's commands run.
        Run("wait 1.5");
    }

    /// <summary>
    /// BackQuote opens the console, the command goes into its input field and Return submits it;
    /// the screen text Run returns is passed back.
    /// </summary>
    static string Console(string command) => Run("key BackQuote", "set Canvas/Hud/PlayerHud/ConsoleHud/Input " + command, "key Return");

    static ControllableVehicle EnterVan()
    {
        // From the house start: walk to the van, aim at the driver seat and press E twice with
        // waits, the same entry sequence the stolen car and the bulldozer use below.
        Run("wait 1.5", "walk 7.4 0 -5.4", "look Van/Body/DriverSeat", "press FunctionE", "wait 1.5", "press FunctionE", "wait 1");
        // Null when entry failed; the exit test below shows that this field is null while the
        // player is on foot.
        return PlayerController.currentControllableVehicle;
    }

    // At the alarm box under the bonnet: the alarm-removal minigame, its button pressed now and then until it is done.
    static string CutAlarm()
    {
        // Stands at x 32 in front of the pickup and opens the alarm box with E.
        string screen = Run("walk 32 0 4", "look " + Car + "AlarmBox", "press FunctionE", "wait 1.5");
        // Twenty rounds of a press and a 0.2 s wait, about 4 s in all; each round's screen text is
        // appended, so callers can search all of it for the final check mark.
        for (int i = 0; i < 20; i++) screen += Run("press Function1", "wait 0.2", "screen");
        return screen;
    }

    /// <summary>
    /// Exit is refused twice: once while the van still rolls after 1.5 s of throttle, and once
    /// after 3 s more, when it has stopped but the way out is blocked; reversing 2.5 s frees it.
    /// </summary>
    [Fact]
    public void TheVanIsEnteredByItsKeyAndLeftWhereTheWayIsFree()
    {
        Start("house");
        Assert.Contains("interactKeysText: [Get in]", Run("wait 1.5", "walk 7.4 0 -5.4", "look Van/Body/DriverSeat", "screen"));
        Assert.Equal("Van", EnterVan().name);
        Assert.Contains("You need to stop the car to exit!", Run("hold Accelerate 1.5", "press FunctionE", "screen"));
        Assert.Contains("Exit is blocked!", Run("wait 3", "press FunctionE", "screen"));
        Run("hold Reverse 2.5", "wait 3", "press FunctionE", "wait 1");
        Assert.Null(PlayerController.currentControllableVehicle);
        // Leaving puts the player beside the van, at x between 8 and 8.5.
        Assert.InRange(PlayerController.instance.GetPlayerPosition().x, 8f, 8.5f);
    }

    /// <summary>
    /// Throttle, gauges, the brake lights, a full stop with SpecialFunction, the steering wheel and
    /// reverse, all in one drive.
    /// </summary>
    [Fact]
    public void TheVanAcceleratesSteersBrakesAndReversesWithItsGauges()
    {
        Start("house");
        var van = EnterVan();
        Transform needle = GameObject.Find("Speedometer").transform, wheel = GameObject.Find("SteeringWheel").transform;
        Run("hold Accelerate 2");
        Assert.True(van.speed > 1f);
        // The needle's z angle is 360 minus the speed, compared to one decimal place; for example,
        // a speed of 12 puts the needle at 348.
        Assert.Equal(360f - van.speed, needle.localEulerAngles.z, 1);
        // The van starts facing +z, so driving forward raises its z beyond -3.
        Assert.True(van.mainVehicle.transform.position.z > -3f);
        Input.PressKey(KeyCode.S, 10);  // S held: Reverse and Move Vertical down, as the keyboard map binds them
        Run("wait 0.1");
        Assert.True(GameObject.Find("BrakeLights").GetComponent<CarLightController>().closeLight.activeSelf);
        Run("hold SpecialFunction 0.5");
        // Half a second of SpecialFunction must bring the speed to exactly 0.
        Assert.Equal(0f, van.speed);
        // Throttle down with full right steering for one second; a wheel z between 290 and 310
        // means it is turned 50 to 70 degrees.
        Run("down Accelerate", "axis Move Horizontal 1 1");
        Assert.InRange(wheel.localEulerAngles.z, 290f, 310f);
        Run("up Accelerate");
        Run("wait 0.6");
        // 0.6 s after the throttle is lifted, the speed reads 0 again.
        Assert.Equal(0f, van.speed);
        Run("wait 3", "down Reverse", "wait 1");
        // After a 3 s pause, one second of Reverse gives a local z speed below -1, with the
        // reverse lights on.
        Assert.True(van.localSpeed.z < -1f);
        Assert.True(GameObject.Find("ReverseLights").GetComponent<CarLightController>().closeLight.activeSelf);
    }

    /// <summary>
    /// C toggles the third-person camera: it zooms, orbits only while the mouse is held, and pulls
    /// in before walls; C again gives first person, which turns with the look axis.
    /// </summary>
    [Fact]
    public void TheCarCameraSwitchesBetweenFirstAndThirdPersonAndLooksAround()
    {
        Start("house");
        var van = EnterVan();
        Run("press FunctionC", "wait 0.5");
        Assert.IsType<VehicleTPPCamera>(van.currentCamera);
        Assert.True(PlayerController.instance.GetCurrentCamera().enabled);
        // The van faces +z, so this z difference is how far the camera trails behind it.
        System.Func<float> behind = () => van.mainVehicle.transform.position.z - van.currentCamera.transform.position.z;
        Assert.InRange(behind(), 6f, 7f);
        // Scrolling down for half a second moves the camera out from 6–7 units to 9–10 units
        // behind.
        Run("axis Mouse ScrollWheel -1 0.5");
        Assert.InRange(behind(), 9f, 10f);
        // The first-person setting stays off while the third-person camera is in use.
        Assert.False(GameController.instance.settingValues["camFppCar"].GetBool());
        float yaw = van.currentCamera.transform.eulerAngles.y;
        Run("axis Mouse X 1 0.5");
        // Mouse X alone leaves the yaw unchanged; with mouse button 1 held the camera turns 30 to
        // 150 degrees.
        Assert.Equal(yaw, van.currentCamera.transform.eulerAngles.y);
        Run("down mouse 1", "axis Mouse X 1 0.5", "up mouse 1");
        Assert.InRange(van.currentCamera.transform.eulerAngles.y - yaw, 30f, 150f);
        var camera = (VehicleTPPCamera)van.currentCamera;
        Vector3 from = camera.target.position, to = camera.transform.position;
        // Two box colliders on the line from the target to the camera, at 30% and 60% of its
        // length.
        foreach (float along in new[] { 0.3f, 0.6f }) new GameObject("Wall").AddComponent<BoxCollider>().transform.position = Vector3.Lerp(from, to, along);
        Run("wait 0.017");
        // Within one frame the camera must come closer than 45% of the old distance, which puts it
        // ahead of the farther wall.
        Assert.True(Vector3.Distance(camera.target.position, camera.transform.position) < 0.45f * Vector3.Distance(from, to));
        Run("press FunctionC", "axis Look Horizontal 1 0.5");
        Assert.IsType<VehicleFPPCamera>(van.currentCamera);
        // Back in first person, half a second of Look Horizontal turns the camera 30 to 120
        // degrees locally.
        Assert.InRange(van.currentCamera.transform.localEulerAngles.y, 30f, 120f);
    }

    [Fact]
    public void AStolenCarIsPutOnTheLift()
    {
        Start("house");
        Run("wait 1.5");
        // Two console steal commands; the pickup, taken last, becomes the car being disassembled,
        // and a disassembly minigame controller exists.
        Console("stealaisian");
        Console("stealpickupold");
        Assert.Equal("Pickup old car", PlayerInventory.currentDisassembledCar.name);
        Assert.NotNull(Object.FindObjectOfType<CarDisasembleMiniGameController>());
        // E on the Asian car, which was stolen first, puts it on the lift instead, and it becomes
        // the current car.
        string screen = Run("walk -16 0 9", "look House/Asian car 1", "press FunctionE", "screen");
        Assert.Contains("RequestDoneHud/messageText: Asian car 1 is on the lift", screen);
        Assert.Equal("Asian car 1", PlayerInventory.currentDisassembledCar.name);
    }

    [Fact]
    public void TheCarOnTheLiftIsStrippedItsPartKeptAndSoldAtTheJunkyard()
    {
        // A fresh folder reused by all three Start calls, so each later scene loads what the
        // earlier one saved.
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        Start("mainmenu", folder);
        // The profile is created through the main menu rather than seeded by hand as in Heist.
        Run("wait 2", "click Canvas/MainMenu/ProfileSelect/Profile0/Select", "set Canvas/MainMenu/NewProfile/Name Alice", "click Canvas/MainMenu/NewProfile/OK");
        Start("house", folder);
        Run("wait 2");
        Console("stealpickupold");
        // At the lift car, looking up and pressing Function1 opens the bonnet.
        Run("walk -12 0 0", "look House/Lift/CarSpot/CarOnLift(Clone)", "press FunctionE", "wait 0.5", "axis Mouse Y 1 0.5", "press Function1");
        Assert.True(GameObject.Find("Bonnet").GetComponent<Animation>().IsPlaying("openAnimation"));
        // Looking back down and tapping Function1 only shows the Unscrew prompt; holding it
        // detaches the part.
        Run("axis Mouse Y -1 0.5", "hold Function1 0.1");
        Assert.Contains("infoText2: [Unscrew]", Run("screen"));
        string screen = Run("down Function1", "wait 1", "screen");
        Assert.Contains("DetachingPartHud/nameText: Detaching: ", screen);
        // One second into the hold, the progress is two digits with a non-zero first digit, that
        // is 10% to 99%.
        Assert.Matches(@"DetachingPartHud/amountText: [1-9]\d%", screen);
        Assert.Contains("infoText2: [Put in storage]", Run("wait 4", "screen"));
        // Once the part is stored, E closes the lift view; sleeping and leaving the sleep window
        // ends the session, and the next Start shows what was kept.
        Run("wait 2", "up Function1", "press FunctionE", "wait 1", "walk -3 0 0", "look House/Bed", "press FunctionE", "wait 0.5", "click Canvas/Hud/SleepWindow(Clone)/Exit");
        Start("house", folder);
        Run("wait 2");
        Assert.Null(GameObject.Find("Battery"));
        // Single also fails if the storage holds anything other than exactly one item, so the
        // battery must be its only content.
        Assert.Equal("Car battery", Object.FindObjectOfType<CarsDisassembleController>().storageForParts.itemsList.Single().itemAsset.name);
        // The battery is taken from the parts storage into the inventory, and the van's map is
        // used to travel to the Junkyard.
        Run("walk -7 0 -2.5", "look House/Lift/PartsStorage", "press FunctionE", "click Canvas/Pause/Storage/Chest/StorageItem(Clone)", "click Canvas/Pause/Storage/Close");
        Run("walk 12.5 0 -7.5", "look Van/Body/Map", "press FunctionE", "click Canvas/Pause/Travel/Junkyard", "wait 4");
        // The shop row shows the part's name followed by the car it came from.
        Assert.Contains("Shop/itemsSpot/ShopItem(Clone)/itemName: Car battery Pickup old car", Run("walk 0 0 1.5", "look Counter", "press FunctionE", "screen"));
        Run("click Canvas/Pause/Shop/sellButton");
        // Selling the only item leaves 40 cash and an empty inventory.
        Assert.Equal(40, PlayerInventory.cash);
        Assert.Empty(PlayerInventory.itemsList);
    }

    [Fact]
    public void TheCarStealerRemembersACarsKeyWhichThenOpensAndStartsTheCar()
    {
        Heist();
        Console("thieftools");
        // Thief tools come from the console; through the pause menu they are put on a quick slot,
        // picked on the tool wheel and drawn with ScrollUp.
        Run("press FunctionESC", "press Right", "press Down", "click Canvas/Pause/Menu/Items/quickslotButton", "click Canvas/Hud/ToolWheel/Slot1", "press FunctionESC", "wait 0.5", "press ScrollUp");
        // Near the car the device shows green; Function1 records the car's key and turns it red.
        Assert.Contains("4CarStealer/greenReady", Run("walk 6.5 0 21", "wait 0.5", "screen"));
        Assert.Contains("4CarStealer/redLight", Run("press Function1", "screen"));
        Assert.Equal("Pickup old car key", PlayerController.carStealKeyRemembered.name);
        // With the key remembered, the door opens and the car starts without an alarm or
        // hotwiring.
        Run("walk 30.4 0 0.6", "look " + Car + "DriverDoor", "press FunctionE", "wait 1", "look " + Car + "DriverSeat", "press FunctionE", "wait 1.5", "press FunctionE", "wait 1");
        Assert.Equal("Pickup old car", PlayerController.currentControllableVehicle.name);
    }

    [Fact]
    public void ACarsAlarmGoesOffAtItsDoorAndIsCutAtItsAlarmBox()
    {
        Heist();
        var alarm = Object.FindObjectOfType<CarAlarmController>();
        // Opening the driver door with the alarm still in place sets it off: its visuals and every
        // car light's alarm flag turn on.
        Run("walk 30.4 0 0.6", "look " + Car + "DriverDoor", "press FunctionE");
        Assert.True(alarm.alarmVisuals.activeSelf);
        Assert.All(alarm.carLights, light => Assert.True(light.isAlarmOn));
        // A finished removal shows OK on check mark 2 and switches off the visuals, every light's
        // alarm flag and the minigame's switch.
        Assert.Contains("AlarmRemovalUi(Clone)/checkMark2/Text: OK", CutAlarm());
        Assert.False(alarm.alarmVisuals.activeSelf);
        Assert.All(alarm.carLights, light => Assert.False(light.isAlarmOn));
        Assert.False(alarm.disableAlarmMinigameSwitch.activeSelf);
    }

    [Fact]
    public void ACarIsBrokenIntoSearchedHotwiredAndDrivenAway()
    {
        Heist();
        Console("thieftools");
        var door = Object.FindObjectOfType<CarAlarmController>().doorObject;
        // The alarm is cut first, so breaking into the door sets nothing off.
        CutAlarm();
        // Function1 is held on the door for 8 s, then E; the door must end up open.
        Run("walk 30.4 0 0.6", "look " + Car + "DriverDoor", "press FunctionE", "wait 0.5", "hold Function1 8", "wait 1", "press FunctionE", "wait 1");
        Assert.True(door.opened);
        // Seated, the player looks left and up and presses E to search, which must find the key of
        // the first stealable car asset.
        Run("look " + Car + "DriverSeat", "press FunctionE", "wait 1", "axis Look Horizontal -1 0.6", "axis Look Vertical 1 0.3", "wait 0.3", "press FunctionE");
        Assert.Contains(PlayerInventory.itemsList, i => i.itemAsset == Data.stealableCars[0].keyAsset);
        // Looking back down, E starts the hotwire minigame.
        Run("axis Look Vertical -1 0.3", "wait 0.5", "press FunctionE", "wait 1");
        var hotwire = (HotwireMinigameController)MinigamesContainer.instance.currentMinigame;
        // Row 0's wires come first, so index 0 to 2 is row 0 and 3 upwards is row 1; the Up/Down
        // choice and the i % 3 steps below rely on three wires per row.
        var wires = hotwire.metalObjectsArrayRow0.Concat(hotwire.metalObjectsArrayRow1).ToList();
        // For each electric wire: pick its row with Up or Down, go to the row's left end with two
        // Lefts, step Right i % 3 times and press Function1. For example, wire 4 gets Down, two
        // Lefts, one Right.
        foreach (int i in wires.Where(w => w.GetIsElectric()).Select(w => wires.IndexOf(w)))
        {
            Run(i < 3 ? "press Up" : "press Down", "press Left", "press Left");
            for (int c = 0; c < i % 3; c++) Run("press Right");
            Run("press Function1");
        }
        Run("wait 2", "hold Accelerate 1");
        Assert.Equal("Pickup old car", PlayerController.currentControllableVehicle.name);
        // Once hotwired, one second of throttle carries the player beyond z 1.
        Assert.True(PlayerController.instance.GetPlayerPosition().z > 1f);
        Assert.True(GameController.lastStolenCarAsset.wasStolen);
        // The stolen-car flag is set on the very asset the driven car carries.
        Assert.Same(PlayerController.currentControllableVehicle.stealableCarAsset, GameController.lastStolenCarAsset);
    }

    [Fact]
    public void TheVanDrivenIntoABinByTheStreetBreaksIt()
    {
        // In neighborhood1 the van faces the bin by the street; two seconds of throttle must
        // remove the bin and spawn shards.
        Heist();
        Assert.NotNull(GameObject.Find("9 Cedar Road/Bin"));
        EnterVan();
        Run("hold Accelerate 2");
        Assert.Null(GameObject.Find("9 Cedar Road/Bin"));
        Assert.NotNull(GameObject.Find("Shards(Clone)"));
    }

    [Fact]
    public void TheFactorysBulldozerDrivesAndTurnsOnItsTracks()
    {
        Heist("factory");
        // Entered like the van, from x 22.4; two seconds of throttle move it to between 4 and 8
        // along z.
        Run("walk 22.4 0 0.6", "look Bulldozer/Body/DriverSeat", "press FunctionE", "wait 1.5", "press FunctionE", "wait 1", "hold Accelerate 2");
        Assert.Equal("Bulldozer", PlayerController.currentControllableVehicle.name);
        Assert.InRange(PlayerController.currentControllableVehicle.mainVehicle.transform.position.z, 4f, 8f);
        Run("axis Move Horizontal 1 1");
        // One second of full right steering turns it 10 to 180 degrees of yaw.
        Assert.InRange(PlayerController.currentControllableVehicle.mainVehicle.transform.eulerAngles.y, 10f, 180f);
    }

    [Fact]
    public void ACarForSaleAtThePawnShopShowsItsPriceAndCannotBeEnteredUnbought()
    {
        Start("pawn");
        // Aiming at the car's body shows its price.
        Assert.Contains("InfoCursorHud/infoText: $5000", Run("wait 1.5", "walk -8 0 3.8", "look Lot/PickupForSale/Body", "screen"));
        Run("walk -9.6 0 0.6", "look Lot/PickupForSale/Body/DriverSeat", "press FunctionE", "wait 1");
        // E on the unbought car's seat starts no minigame and gives no vehicle to drive.
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.Null(PlayerController.currentControllableVehicle);
    }
}
