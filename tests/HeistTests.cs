/*
 * Plays the neighborhood1 heist map at 9 Cedar Road with Play's text commands, checking live
 * objects and the screen text Run returns. It covers the tutorial, scouting, the tenant's routine,
 * noise, sight and detection, the police, the power switch, breaking things, and lockpick, safe,
 * alarm, pipe, laser-key and glass-cutting minigames. Most tests go through the local Start, which
 * writes a profile-0 save with the wanted time of day into a new temp folder and loads the map;
 * SaveAndReturn saves and reloads to show what persists. Several helpers play a minigame from its
 * live state: PickLock times each pin, Route searches pipe turns by backtracking and ConnectPipes
 * presses them in, and the safe test computes each dial turn.
 */
using System;
using System.Globalization;
using System.IO;
using BayatGames.SaveGameFree;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// The heist map neighborhood1: scouting, tenants' routines, being heard and seen, the police, the power switch; each
// run with no exception.
public class HeistTests : NoExceptions
{
    /// <summary>
    /// Path prefix of the heist house; the scene objects under it are found by appending their
    /// names.
    /// </summary>
    const string House = "9 Cedar Road/";

    // A new run of neighborhood1 with profile 0 saved at that time of day (hours), past the tutorial; then the player's commands.
    static string Start(float time, params string[] commands)
    {
        // A fresh folder per call, set before the saves below and before Play.Start, which is
        // handed Application.persistentDataPath.
        Engine.SetDataPath(Path.Combine(Path.GetTempPath(), "rhr-" + Guid.NewGuid().ToString("N")));
        SaveGame.Save("Profile_0/name_", "Al");
        // The time is given in hours with a fraction: the whole part is the hour and the rest is
        // scaled to minutes, so 9.5 would save 9:30 and 12 saves 12:00.
        SaveGame.Save("Profile_0/playerdata", new SaveController.SavePlayerData { hour = (int)time, minutes = (int)(time % 1f * 60f), level = 1, isDoingTutorial = false });
        Play.Start("neighborhood1", Application.persistentDataPath);
        // The commands run right after the load, and their text comes back to the caller.
        return Play.Run(commands);
    }

    [Fact]
    public void ANewGameLeavesTheTutorialWithItsStoriesAndIsStillPastItAfterARestart()
    {
        const string menu = "click Canvas/MainMenu/";
        Play.Start("mainmenu");
        // A new profile named through the main menu and a game started from its mode screen; the
        // tutorial flag is on.
        Play.Run("wait 2", menu + "ProfileSelect/Profile0/Select", "set Canvas/MainMenu/NewProfile/Name Alice", menu + "NewProfile/OK", menu + "GameMode/Start", "wait 4");
        Assert.True(GameController.isDoingTutorial);
        // A fixed run through the tutorial: SpecialFunction presses, taking the watch inside the
        // house, and walking out to x 40, z 14.
        Play.Run("press SpecialFunction", "wait 0.5", "press SpecialFunction", "press SpecialFunction", "press SpecialFunction", "walk -3 0 22", "look " + House + "Inside/Watch", "press FunctionE", "wait 1",
            "press SpecialFunction", "walk 40 0 14", "wait 1");
        Assert.False(GameController.isDoingTutorial);
        // The same profile is started again from the main menu without naming it, so only the save
        // can keep the tutorial finished.
        Play.Start("mainmenu", Application.persistentDataPath);
        // Function3 aimed at the tenant scouts him, which reveals his routine and the house's hint
        // panel.
        string screen = Play.Run("wait 2", menu + "ProfileSelect/Profile0/Select", menu + "GameMode/Start", "wait 4", "walk 12 0 22", "look " + House + "Mr Cedar/Body", "press Function3", "wait 1", "walk 0 0 12", "wait 3", "screen");
        Assert.Contains("Canvas/Hud/RequestDoneHud/messageText: TENANT ROUTINE DISCOVERED", screen);
        Assert.Contains("QuestHintHud/houseName: 9 Cedar Road", screen);
        // Standing in the tenant's sight for 3 s gets the police called; the detection test uses
        // the same spot.
        screen = Play.Run("walk 6.5 0 32.8", "wait 3", "walk 0 0 0", "wait 2", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/policeText: Police was called!", screen);
    }

    [Fact]
    public void ScoutingThroughBinocularsMarksATenantAndAHint()
    {
        Start(12);
        // Binoculars are built and put into the second of four quick slots directly; ScrollUp in
        // the commands brings them out.
        var binoculars = new PlayerInventory.InventoryItem(Data.items.Find(i => i.name == "Binoculars"), 100f, "b1", "");
        PlayerInventory.itemsList.Add(binoculars);
        PlayerInventory.slottedItems = new[] { null, binoculars, null, null };
        // A screen dump after Function3 alone, then after Function1 and Function3 held together on
        // the tenant and on the camera.
        string screen = Play.Run("wait 1", "walk 45 0 0", "press ScrollUp", "look " + House + "Mr Cedar/Body", "press Function3", "screen",
            "hold Function1+Function3 0.2", "look " + House + "Camera", "hold Function1+Function3 0.2", "wait 1", "screen");
        // The text before the first "windows" belongs to the first screen dump, so the discovery
        // must not appear at Function3 alone but only after the hold.
        Assert.DoesNotContain("TENANT ROUTINE DISCOVERED", screen.Split("windows")[0]);
        Assert.Contains("Canvas/Hud/RequestDoneHud/messageText: TENANT ROUTINE DISCOVERED", screen);
        Assert.Contains("Canvas/Hud/HintHud/hintText: A camera watches the garden", screen);
        // The camera hint is flagged known on the shared house data.
        Assert.True(Data.heistHouses[0].hintAssets[0].isKnown);
    }

    [Fact]
    public void TenantGoesWhereItsRoutineSaysAtEachHour()
    {
        // Started just before 11, after one second he stands within half a unit of the Kitchen
        // waypoint.
        Start(10.95f, "wait 1");
        var tenant = GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>();
        Assert.Equal("Kitchen", tenant.currentWaypoint.name);
        Assert.True(Vector3.Distance(tenant.transform.position, tenant.currentWaypoint.transform.position) < 0.5f);
        // Twelve seconds later he has moved on, and scouting him shows the same waypoint on the
        // HUD.
        string screen = Play.Run("wait 12", "walk 12 0 22", "look " + House + "Mr Cedar/Body", "press Function3", "wait 1", "screen");
        Assert.Equal("Garden", tenant.currentWaypoint.name);
        Assert.True(Vector3.Distance(tenant.transform.position, tenant.currentWaypoint.transform.position) < 0.5f);
        // "11:1" matches any time from 11:10 to 11:19.
        Assert.Contains("Canvas/Hud/PlayerHud/TimeHud/timeText: 11:1", screen);
        Assert.Contains("QuestHintHud/tenantRoutineSpot/Tenant(Clone)/currentWaypointText: Garden", screen);
        // At 240 frames a second he walks there with his walking pace too.
        Start(10.95f, "wait 4");
        tenant = GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>();
        // 240 steps of 1/240 s make one second; the animator's speed parameter must then read
        // exactly 1.
        for (int i = 0; i < 240; i++) Engine.Step(1f / 240f);
        Assert.Equal(1f, tenant.animator.GetFloat("speed"));
    }

    [Fact]
    public void NoiseNearATenantIsHeardAndBreakingGlassNearASensorCallsThePolice()
    {
        // Holding E on the side door makes no sound he notices: he is not alerted and no "Heard"
        // appears.
        string screen = Start(9, "wait 1", "walk -6.5 0 21", "look " + House + "Middle/SideDoor", "hold FunctionE 1", "screen");
        var tenant = GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>();
        Assert.False(tenant.isAlerted);
        Assert.DoesNotContain("Heard", screen);
        // Three seconds later, E pressed at the door is heard, and he heads for the noise, his
        // target's x rounding to -5.0.
        screen = Play.Run("wait 3", "walk -5.6 0 21", "look " + House + "Middle/SideDoor", "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/SuspiciousnessInfoHud/Message(Clone)/Text: Heard", screen);
        Assert.True(tenant.isAlerted);
        Assert.Equal(-5f, tenant.target.position.x, 1);
        // A new run: a brick picked up behind the house is thrown at the back window, which breaks
        // and gets the police called with two stars.
        screen = Start(9, "wait 1", "walk 0 0 36.5", "look " + House + "Brick", "press FunctionE", "wait 1", "walk 0 0 31", "look " + House + "Middle/BackWindow", "press FunctionE", "wait 1", "screen");
        Assert.True(GameObject.Find(House + "Middle/BackWindow").GetComponent<DoorObject>().broken);
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/policeText: Police was called!", screen);
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/twoStars/Text: **", screen);
    }

    [Fact]
    public void DetectionRisesInSightOfACameraAPedestrianOrATenantAndFallsOutOfIt()
    {
        // At noon in the garden, the Trespassing message appears and detection rises above 10
        // within half a second.
        string screen = Start(12, "wait 1", "walk 7.5 0 19", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/SuspiciousnessInfoHud/Message(Clone)/Text: Trespassing", screen);
        float seen = PlayerController.instance.detectionPercent;
        Assert.True(seen > 10f);
        // One second back at z 0, away from every watcher, lowers the value read before.
        Play.Run("walk 7.5 0 0", "wait 1");
        Assert.True(PlayerController.instance.detectionPercent < seen);
        // x 7.5, z 16 is in the house camera's view; a brief stay there gives more than 20.
        Assert.Contains("Canvas/Hud/PlayerHud/SuspiciousnessInfoHud/Message(Clone)/Text: Seen by a camera!", Play.Run("walk 7.5 0 16", "wait 0.3", "screen"));
        seen = PlayerController.instance.detectionPercent;
        Assert.True(seen > 20f);
        Play.Run("walk 7.5 0 0", "wait 1");
        Assert.True(PlayerController.instance.detectionPercent < seen);
        var tenant = GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>();
        // z 32.8 is in the tenant's sight; his own alert amount rises above 20 and falls once the
        // player is at z 40.
        Play.Run("wait 3", "walk 6.5 0 32.8", "wait 0.5");
        seen = tenant.alertAmount;
        Assert.True(seen > 20f);
        Play.Run("walk 6.5 0 40", "wait 1");
        Assert.True(tenant.alertAmount < seen);
        // Once he has slept and woken, he sees as far as before.
        tenant.animator.Play("Sleeping");
        Play.Run("walk 6.5 0 32.8", "wait 0.2");
        tenant.animator.Play("Idle");
        seen = tenant.alertAmount;
        // Awake again, half a second in his sight must add more than 10, as it did before he
        // slept.
        Play.Run("wait 0.5");
        Assert.True(tenant.alertAmount > seen + 10f);
    }

    [Fact]
    public void PoliceComeAtFullDetectionCatchThePlayerOrLeaveWhenHeStaysAway()
    {
        // The camera spot used above; 1.5 s there calls the police with two stars.
        const string seen = "walk 7.5 0 16";
        string screen = Start(12, "wait 1", seen, "wait 1.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/policeText: Police was called!", screen);
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/twoStars/Text: **", screen);
        // The first police car is kept so its position can be read after the chase.
        var car = PlayerController.instance.policeCars[0];
        // He waits behind the house: the policeman goes round its walls to him.
        Play.Run("walk 3 0 28", "wait 15");
        // After 15 s the car stands exactly at (0, 0.75, 5).
        Assert.Equal(new Vector3(0f, 0.75f, 5f), car.transform.position);
        // Ten more seconds there and the game is over.
        Assert.Contains("windows: GameOver", Play.Run("wait 10", "screen"));
        // A second run: the player moves far off; 20 s later the policeman is still out, and 40 s
        // more clears the stars, the police HUD and any window but the HUD.
        Start(12, "wait 1", seen, "wait 1.5", "walk 0 0 45", "wait 1.5", "walk 100 0 -100", "wait 20");
        Assert.True(PlayerController.instance.policeman.gameObject.activeSelf);
        screen = Play.Run("wait 40", "screen");
        Assert.Equal(0, PlayerController.instance.isPoliceStars);
        Assert.DoesNotContain("PoliceArrivesHud", screen);
        Assert.Contains("windows: Hud", screen);
        // Seen by the policeman for a moment, twice: he tasers him only at a long enough look.
        Start(12, "wait 1", seen, "wait 1.5", "walk 100 0 -100", "wait 20");
        var cop = PlayerController.instance.policeman.transform;
        // A walk command to 2 units east of the policeman's current position, written with the
        // invariant culture so decimals use a dot.
        string near() => "walk " + (cop.position.x + 2f).ToString(CultureInfo.InvariantCulture) + " 0 " + cop.position.z.ToString(CultureInfo.InvariantCulture);
        Play.Run(near(), "wait 0.3", "walk 100 0 -100", "wait 1");
        Play.Run(near(), "wait 0.3");
        // Two 0.3 s glimpses with an escape in between must not end the game.
        Assert.NotEqual(GameStatesController.States.GameOver, GameStatesController.state);
        // Where no policeman is, police that arrive while the player is seen break no frame.
        Play.Start("house");
        PlayerController.instance.isPoliceStars = 2;
        PlayerController.instance.CallPolice(0.5f);
        // Two stars, police called and the player seen for 5 s more, in the house scene; the
        // one-second run that follows must go through.
        PlayerController.instance.visibleByOthersTime = Time.time + 5f;
        Play.Run("wait 1");
    }

    [Fact]
    public void CuttingThePowerTurnsLightsAndCamerasOffUntilTheElectriciansFixIt()
    {
        // At 22:00 the porch lamp is lit before the switch is touched.
        Start(22, "wait 1");
        var porch = GameObject.Find(House + "Middle/PorchLamp/Light").GetComponent<LightDynamicController>();
        var camera = GameObject.Find(House + "Camera").GetComponent<CCTVCameraObject>();
        Assert.True(porch.isLightOn);
        string screen = Play.Run("walk -6.5 0 17.5", "look " + House + "PowerSwitch", "press FunctionE", "wait 1", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/policeText: Electricity will be fixed in:", screen);
        // One second after the cut, the countdown reads 239, so the repair takes 240 s in all.
        Assert.Contains("Canvas/Hud/PlayerHud/PoliceArrivesHud/countText: 239", screen);
        Assert.False(porch.isLightOn);
        // The camera spot gives no camera sighting while the power is off.
        Assert.DoesNotContain("Seen by a camera!", Play.Run("walk 7.5 0 16", "wait 1", "screen"));
        Assert.False(camera.cctvOn);
        // After 240 s the countdown is gone, and the lamp and the camera are on again.
        screen = Play.Run("walk 0 0 0", "wait 240", "screen");
        Assert.DoesNotContain("Electricity will be fixed in", screen);
        Assert.True(porch.isLightOn);
        Assert.True(camera.cctvOn);
    }

    [Fact]
    public void UnpluggingTheRadioFlippingALightAndRingingTheDoorbell()
    {
        Start(9, "wait 1");
        var radio = GameObject.Find(House + "Inside/Radio").GetComponent<RadioController>();
        Assert.True(radio.audioSource.isPlaying);
        // E on the playing radio unplugs it and stops its audio source.
        Play.Run("walk -4.5 0 15.8", "look " + House + "Inside/Radio", "press FunctionE", "wait 1");
        Assert.True(radio.unplugged);
        Assert.False(radio.audioSource.isPlaying);
        Start(12, "wait 1");
        var light = GameObject.Find(House + "Middle/CeilingLamp/Light").GetComponent<LightDynamicController>();
        // A new run at noon: the ceiling lamp shows the light switch prompt, and E turns the light
        // off.
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/infoText: Light switch", Play.Run("walk 2 0 20", "look " + House + "Middle/CeilingLamp", "screen"));
        Play.Run("press FunctionE");
        Assert.False(light.isLightOn);
        // Walking off and back to the doorbell at x 0.9 and pressing it is heard, and the tenant's
        // target rounds to that x.
        string screen = Play.Run("walk 2 0 0", "wait 0.5", "walk 0.9 0 13.5", "look " + House + "Middle/DoorBell", "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/SuspiciousnessInfoHud/Message(Clone)/Text: Heard", screen);
        var tenant = GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>();
        Assert.True(tenant.isAlerted);
        Assert.Equal(0.9f, tenant.target.position.x, 1);
    }

    [Fact]
    public void AfterASaveTheTenantStillTurnsTheHousesTvOn()
    {
        Start(15, "wait 1");
        // The save and reload come before the tenant reaches the TV, which is a spawned clone in
        // the loaded house.
        SaveAndReturn();
        var tv = GameObject.Find(House + "Inside/TV(Clone)").GetComponent<TvItemObject>();
        Play.Run("walk 4 0 8", "wait 5");
        // Five seconds at (4, 8) later, the TV screen's emission red is at 1.
        Assert.Equal(1f, tv.meshRendererForTv.material.GetColor("_EmissionColor").r);
    }

    // Saves the game as the game does on leaving, and starts the map again from that save.
    static void SaveAndReturn()
    {
        // The save goes to the current data folder, and the map is loaded from that same folder.
        SaveController.Save();
        Play.Start("neighborhood1", Application.persistentDataPath);
        Play.Run("wait 1");
    }

    [Fact]
    public void AnUnlockedDoorOpensQuietlyWhenTheKeyIsHeld()
    {
        string door = House + "Middle/SideDoor";
        // The screen dump comes before the hold, so it shows the prompt while aiming; holding E
        // for 1 s then opens the door.
        string screen = Start(9, "wait 1", "walk -6.5 0 21", "look " + door, "screen", "hold FunctionE 1", "wait 0.5");
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/infoText2: [Open Slowly]", screen);
        Assert.True(GameObject.Find(door).GetComponent<DoorObject>().opened);
        Assert.False(GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>().isAlerted);
    }

    [Fact]
    public void AThrownBrickBreaksAFlowerpotAWoodenGateAndAWindowWhichStayBroken()
    {
        string window = House + "Middle/SideWindow", gate = House + "WoodenGate";
        Start(12, "wait 1", "walk 0 0 36.5", "look " + House + "Brick", "press FunctionE", "wait 1", "walk -2 0 31.5", "look " + House + "Flowerpot", "axis Look Vertical 1 0.15", "press FunctionE", "wait 2");  // lands on it
        // The fallen brick lies as Brick(Clone); it is picked up and thrown at the wooden gate,
        // then picked up again and thrown at the side window.
        Play.Run("walk -1.7 0 26.2", "look Brick(Clone)", "press FunctionE", "wait 1", "walk 11 0 21", "look " + gate, "press FunctionE", "wait 2");
        Play.Run("walk 9.2 0 21", "look Brick(Clone)", "press FunctionE", "wait 1", "walk -9.5 0 23.5", "wait 0.5", "look " + window, "press FunctionE", "wait 1");
        Assert.Null(GameObject.Find(House + "Flowerpot"));
        Assert.True(GameObject.Find(gate).GetComponent<DoorObject>().broken);
        Assert.True(GameObject.Find(window).GetComponent<DoorObject>().broken);
        // Breaking these three calls no police.
        Assert.False(PlayerController.instance.isPoliceIncoming);
        // Both stay broken after a save and reload.
        SaveAndReturn();
        Assert.True(GameObject.Find(gate).GetComponent<DoorObject>().broken);
        Assert.True(GameObject.Find(window).GetComponent<DoorObject>().broken);
    }

    [Fact]
    public void DeliveringTheRequestedItemAtItsDropBoxDoesTheRequestAndPays()
    {
        Start(12, "wait 1");
        var request = Data.heistHouses[0].hintAssets[1];
        // The request hint is made known by hand rather than scouted; the watch taken inside is
        // the item the drop box takes.
        request.isKnown = true;
        string screen = Play.Run("walk -3 0 22", "look " + House + "Inside/Watch", "press FunctionE", "wait 1", "walk 6 0 9", "look " + House + "Middle/DropBox", "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/RequestDoneHud/messageText: REQUEST DONE", screen);
        Assert.True(request.isDone);
        Assert.Equal(150, PlayerInventory.cash);
        // The delivery pays 150 and uses up the only item.
        Assert.Empty(PlayerInventory.itemsList);
    }

    // Opens the house's alarm panel (the skill learned) and chooses its pins with the keys: the second one first.
    static AlarmCablesPin[] AlarmPanel()
    {
        Start(12, "wait 1");
        // The skill is set on the shared data, so the panel opens its minigame.
        Data.alarmSkill.isLearned = true;
        Play.Run("walk -6.5 0 16", "look " + House + "AlarmPanel", "press FunctionE", "wait 0.5", "press Down");
        // The pins in child order; callers index them with the cursor on pin 1 after the Down.
        return MinigamesContainer.instance.currentMinigame.GetComponentsInChildren<AlarmCablesPin>();
    }

    [Fact]
    public void PullingTheAlarmPanelsPowerCablesTurnsItsCameraOffAndAWrongOneCallsThePolice()
    {
        var pins = AlarmPanel();
        Assert.Contains(House + "AlarmPanel/Screen: ENABLED", Play.Run("screen"));
        // The cursor starts on pin 1, so step i sits on pin i % n: with 4 pins the order is 1, 2,
        // 3, 0. Function1 pulls only power pins, and Down always moves on.
        for (int i = 1; i <= pins.Length; i++) Play.Run(pins[i % pins.Length].isPower ? "press Function1" : "wait 0", "press Down");
        Play.Run("wait 3");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        // With every power cable pulled, the minigame closes and the house camera is hacked, so
        // the camera spot sees nothing.
        Assert.True(GameObject.Find(House + "Camera").GetComponent<CCTVCameraObject>().isHacked);
        string screen = Play.Run("walk 7.5 0 16", "wait 0.5", "screen");
        Assert.DoesNotContain("Seen by a camera!", screen);
        Assert.Contains(House + "AlarmPanel/Screen: DISABLED", screen);
        // A fresh run of the panel, this time to pull a wrong cable.
        pins = AlarmPanel();
        // The first non-power pin at index 1 or later; with the cursor on pin 1, wrong - 1 Downs
        // reach it, for example two for pin 3. If there is none, FindIndex gives -1 and no Down is
        // pressed.
        int wrong = System.Array.FindIndex(pins, 1, p => !p.isPower);
        for (int i = 1; i < wrong; i++) Play.Run("press Down");
        Assert.Contains("Alarmed: Alarm notified the police!", Play.Run("press Function1", "screen"));
        Assert.True(PlayerController.instance.isPoliceIncoming);
    }

    // Picks the running lock: each pin pushed up and set as it falls through its sweet spot, then the next one.
    static void PickLock()
    {
        // The current minigame is cast to the lockpick type; its sweet spots are read live.
        var pick = (LockpickObvController)MinigamesContainer.instance.currentMinigame;
        // For each pin: Down pushes it up, and after waiting 1 minus its spot minus 4/60 s,
        // Function1 sets it and Right moves on. For example, spot 0.3 waits about 0.633 s.
        foreach (float spot in pick.sweetSpots)
            Play.Run("press Down", "wait " + (1f - spot - 4f / 60f).ToString(CultureInfo.InvariantCulture), "press Function1", "press Right");
        // Gives the picked lock time to open before the next command.
        Play.Run("wait 1.5");
    }

    [Fact]
    public void PickingTheSimpleStandardAndAdvancedLocksOpensTheirDoors()
    {
        string door = "look " + House + "Middle/";
        // With no tool the cellar door names the simple lockpick it needs and starts nothing; the
        // alarm panel, by contrast, asks for no item.
        string screen = Start(12, "wait 1", "walk -7 0 19", door + "CellarDoor", "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/reqItemContainer/reqItemText: Simple lockpick", screen);
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.DoesNotContain("reqItemText", Play.Run("walk -6.5 0 16", "look " + House + "AlarmPanel", "screen"));
        // All three tools are given at once; each door still starts its own lock type.
        foreach (string tool in new[] { "Simple lockpick", "Lockpick", "Autolockpick" }) PlayerInventory.instance.AddItem(Data.items.Find(i => i.name == tool), 100f, tool, "", false, true);
        Play.Run("walk -7 0 19", door + "CellarDoor", "press FunctionE", "wait 0.5");
        Assert.NotNull(MinigamesContainer.instance.currentMinigame.spawnedMinigameUi.GetComponent<SimpleLockpickHud>());
        PickLock();
        Play.Run("press FunctionE", "wait 0.3", "walk -3 0 26.5", door + "BackDoor", "press FunctionE", "wait 0.5");
        Assert.NotNull(MinigamesContainer.instance.currentMinigame.spawnedMinigameUi.GetComponent<StandardLockpickHud>());
        PickLock();
        Play.Run("press FunctionE", "wait 0.3", "walk 3 0 26.5", door + "ShedDoor", "press FunctionE", "wait 0.5");
        Assert.IsType<PicklockMinigame>(MinigamesContainer.instance.currentMinigame);
        // The shed's lock is a PicklockMinigame, solved by holding Right for 2.5 s.
        Play.Run("hold Right 2.5", "wait 0.5", "press FunctionE", "wait 0.3");
        foreach (string d in new[] { "CellarDoor", "BackDoor", "ShedDoor" }) Assert.True(GameObject.Find(House + "Middle/" + d).GetComponent<DoorObject>().opened);
    }

    [Fact]
    public void CrackingTheSafesCodeOpensIt()
    {
        Start(12, "wait 1", "walk -3.5 0 23.5", "look " + House + "Middle/Safe", "press FunctionE", "wait 0.5");
        var safe = (SafeMinigameController)MinigamesContainer.instance.currentMinigame;
        Assert.NotNull(safe.spawnedMinigameUi.GetComponent<SafeMinigameHud>());
        // The code comes from the controller's static combination; the dial starts at the safe's
        // current number.
        int[] code = SafeMinigameController.staticCombinationNumbers;
        float dial = safe.dialNumber;
        // Turns alternate right and left. Even steps turn right by (code[i] - dial) mod 100, odd
        // steps left by (dial - code[i]) mod 100, each held a tenth of that many seconds;
        // afterwards dial becomes the number just reached. For example, from 0 with code 30, 70:
        // right 3 s, then left 60, so 6 s.
        for (int i = 0; i < code.Length; i++, dial = code[i - 1])
            Play.Run("hold " + (i % 2 == 0 ? "Right " : "Left ") + (Mathf.Repeat(i % 2 == 0 ? code[i] - dial : dial - code[i], 100f) / 10f).ToString(CultureInfo.InvariantCulture));
        // A final Left press, then E, takes the player out; the safe door must be open.
        Play.Run("press Left", "wait 1", "press FunctionE", "wait 0.3");
        Assert.True(GameObject.Find(House + "Middle/Safe").GetComponent<DoorObject>().opened);
    }

    [Fact]
    public void ABigItemCarriedToTheVanGoesInItsTrunkShowsOnTheHudAndIsSaved()
    {
        // The van's back door is opened first, then the TV is grabbed from inside the house.
        Start(12, "wait 1", "walk 10 0 -10", "look Van/Body/BackDoor", "press FunctionE", "walk 3 0 18", "look " + House + "Inside/TV", "press FunctionE", "wait 1");
        Assert.True(vp_ThiefGrab.holdingSomething);
        // Aiming at the trunk with the TV held puts it into the trunk's first slot, and the car's
        // cash HUD shows its image.
        Play.Run("walk 10 0 -9.7", "look Van/Body/Trunk", "wait 1");
        var trunk = Object.FindObjectOfType<CarBigItemSpot>();
        Assert.Equal("TV", trunk.slotsList[0].itemObject.name);
        Assert.True(Object.FindObjectOfType<CashHudCar>().spawnedList[0].GetComponent<UnityEngine.UI.Image>().enabled);
        // Checked before the reload, so the error cleared after it is the only one expected.
        Assert.Empty(errors);
        SaveAndReturn();
        Clear("vp_ThiefGrab.StopGrab");  // the game's own: loading the saved TV into the trunk sends StopGrab to an item never grabbed (vp_ThiefGrab.cs:435)
        Assert.Equal("TV", Object.FindObjectOfType<CarBigItemSpot>().slotsList[0].itemObject.itemAsset.name);
    }

    [Fact]
    public void ClimbingADrainpipeAndJumpingOverAFenceWhichAWitnessReports()
    {
        // Holding Move Vertical for 2 s on the drainpipe climbs to a height of 3.
        Start(9, "wait 1", "walk 4.5 0 26", "look " + House + "DrainPipe", "press FunctionE", "hold Move Vertical 2");
        Assert.Equal(3f, PlayerController.instance.GetPlayerPosition().y, 1);
        // The player steps away to z 40 and comes back to the fence to see its prompt.
        string screen = Play.Run("walk 4.5 0 40", "wait 0.5", "walk 9.3 0 18", "look " + House + "Fence", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/interactKeysText: [Jump over]", screen);
        screen = Play.Run("press FunctionE", "wait 2", "screen");
        // Jumping lands at x 7 on the far side; a witness sees it and the police are on their way.
        Assert.Equal(7f, PlayerController.instance.GetPlayerPosition().x, 1);
        Assert.Contains("Canvas/Hud/PlayerHud/SuspiciousnessInfoHud/Message(Clone)/Text: Doing something illegal!", screen);
        Assert.True(PlayerController.instance.isPoliceIncoming);
    }

    [Fact]
    public void TenantsDoNotHearWhatHappensWhileThePlayerHidesInABush()
    {
        // At 22:00 a thrown brick breaks the side window, and E on the bush right after hides the
        // player.
        Start(22, "wait 1", "walk 0 0 36.5", "look " + House + "Brick", "press FunctionE", "wait 1", "walk -9.5 0 23.5", "wait 0.5", "look " + House + "Middle/SideWindow", "press FunctionE");
        Play.Run("look " + House + "Bush", "press FunctionE", "wait 1");
        Assert.True(GameObject.Find(House + "Middle/SideWindow").GetComponent<DoorObject>().broken);
        // The window broke, yet the tenant is not alerted while the player hides.
        Assert.False(GameObject.Find(House + "Mr Cedar").GetComponent<HumanAIObject>().isAlerted);
        // The bush counts as a safe spot while its minigame runs; E leaves it.
        Assert.True(MinigamesContainer.instance.currentMinigame.isSafeSpot);
        Play.Run("press FunctionE", "wait 1");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
    }

    [Fact]
    public void AMicroCameraAtTheMailboxFindsItsHintTheNextDay()
    {
        string mailbox = "look " + House + "Middle/Mailbox";
        Start(12, "wait 1");
        PlayerInventory.instance.AddItem(Data.microCamera, 100f, "mc1", "", false, true);
        // E on the mailbox with the micro camera places it and asks the player to come back a day
        // later; the inventory is then empty.
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/infoText:  Come back after 24 hours", Play.Run("walk -6 0 9", mailbox, "press FunctionE", "wait 2", "screen"));
        Assert.Empty(PlayerInventory.itemsList);
        SaveController.Save();
        // The day counter in the saved player data is advanced by one, so the reloaded map is a
        // day later.
        var data = SaveGame.Load<SaveController.SavePlayerData>("Profile_0/playerdata");
        data.turnDay++;  // a day later
        SaveGame.Save("Profile_0/playerdata", data);
        Play.Start("neighborhood1", Application.persistentDataPath);
        string screen = Play.Run("wait 1", "walk -6 0 9", mailbox, "press FunctionE", "wait 1", "screen");
        // Coming back to the mailbox gives the routine hint and marks the house's second routine
        // section known.
        Assert.Contains("Canvas/Hud/HintHud/hintText: Mr Cedar is in the kitchen in the morning", screen);
        Assert.True(Data.heistHouses[0].secondRoutineSectionKnown);
        // The camera returns as the inventory's single item.
        Assert.Equal("Micro camera", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
    }

    /// <summary>
    /// Turns a four-bit pipe, whose bits are the open sides (up, right, down, left), a quarter
    /// clockwise per turn; bit 3 wraps to bit 0. For example, 3 (up and right) turned once is 6
    /// (right and down).
    /// </summary>
    static int Turned(int pipe, int turns) => turns == 0 ? pipe : Turned(((pipe << 1) | (pipe >> 3)) & 15, turns - 1);

    // The turns of the cells on a pipe run entering cell c from side "from" (0 up, 1 right, 2 down, 3 left) to the right edge.
    static bool Route(PipeMiniGameController g, int c, int from, int[] turns)
    {
        // A cell already on the path holds its trial turn (0 or more) and is never entered twice;
        // -1 marks a free cell.
        if (turns[c] >= 0) return false;
        // Each of the four turns is tried in place; on success turns[c] keeps the one that worked.
        for (turns[c] = 0; turns[c] < 4; turns[c]++)
        {
            int v = Turned(g.pipes[c], turns[c]), x = c % g.width, y = c / g.width;
            // The turned pipe must be open toward the side it is entered from.
            if ((v & 1 << from) == 0) continue;
            // In the last column, an opening to the right (bit 1) reaches the edge and ends the
            // search.
            if (x == g.width - 1 && (v & 2) != 0) return true;
            // Offsets per side; up is y - 1 because rows count downwards. Every other opening that
            // stays inside the grid is followed, and the neighbour is entered from the opposite
            // side, (d + 2) % 4.
            int[] dx = { 0, 1, 0, -1 }, dy = { -1, 0, 1, 0 };
            for (int d = 0; d < 4; d++)
                if (d != from && (v & 1 << d) != 0 && x + dx[d] >= 0 && x + dx[d] < g.width && y + dy[d] >= 0 && y + dy[d] < g.height && Route(g, (y + dy[d]) * g.width + x + dx[d], (d + 2) % 4, turns)) return true;
        }
        // No turn works here, so the cell is freed for other paths.
        turns[c] = -1;
        return false;
    }

    // Plays the running pipe puzzle: the cursor moved to each cell of a run from the left edge to the right one, turned.
    static void ConnectPipes()
    {
        var g = (PipeMiniGameController)MinigamesContainer.instance.currentMinigame;
        // -1 marks every cell as not on the run.
        int[] turns = new int[g.pipes.Length];
        for (int i = 0; i < turns.Length; i++) turns[i] = -1;
        // The search starts at the left cell of the start row, entered from the left (side 3).
        Assert.True(Route(g, g.startRow * g.width, 3, turns));
        // Cells off the run keep -1 and cells needing 0 turns get no presses; every other cell
        // gets turns[c] presses of Function1, with the cursor moved there first by column, then by
        // row.
        for (int c = 0; c < turns.Length; c++)
            for (int i = 0; i < turns[c]; i++)
            {
                while (g.cursorX != c % g.width) Play.Run(g.cursorX < c % g.width ? "press Right" : "press Left");
                while (g.cursorY != c / g.width) Play.Run(g.cursorY < c / g.width ? "press Down" : "press Up");
                Play.Run("press Function1");
            }
        // Gives the finished puzzle time to close.
        Play.Run("wait 1.5");
    }

    [Fact]
    public void HackingTheElectricDoorAndTheRouterWithTheLaptop()
    {
        // The garage door starts the pipe puzzle without any item in hand.
        Start(12, "wait 1", "walk 3 0 13.5", "look " + House + "Middle/GarageDoor", "press FunctionE", "wait 0.5");
        ConnectPipes();
        Play.Run("press FunctionE", "wait 0.3");
        Assert.True(GameObject.Find(House + "Middle/GarageDoor").GetComponent<DoorObject>().opened);
        Data.alarmSkill.isLearned = true;
        PlayerInventory.instance.AddItem(Data.hackingLaptop, 100f, "laptop1", "", false, true);
        ItemAsset fridge = Data.items.Find(i => i.name == "Fridge");  // a reward heavier than the bag holds: still given
        GameObject.Find(House + "Middle/Router").GetComponent<HackableHintedObject>().giveItemOnHacked = fridge;
        Play.Run("walk -4 0 9", "look " + House + "Middle/Router", "press FunctionE", "wait 0.5");
        ConnectPipes();
        Assert.True(GameObject.Find(House + "Camera").GetComponent<CCTVCameraObject>().isHacked);
        // Exactly one fridge is added to the inventory.
        Assert.Equal(1, PlayerInventory.instance.GetAmountOf(fridge));
    }

    [Fact]
    public void TurningACarLockWithTheLaserTrackKey()
    {
        // Without the key the car door names the laser-track key it needs and starts nothing.
        string screen = Start(12, "wait 1", "walk 20 0 -0.5", "look ParkedCar/Door", "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/reqItemContainer/reqItemText: Laser-track key", screen);
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        PlayerInventory.instance.AddItem(Data.laserKey, 100f, "key1", "", false, true);
        Play.Run("press FunctionE", "wait 0.5");
        Assert.IsType<CarLaserTrackKeyMinigameController>(MinigamesContainer.instance.currentMinigame);
        // Function1 held for 7.5 s finishes the track; E then leaves, and the door must be open.
        Play.Run("hold Function1 7.5", "wait 0.5", "press FunctionE", "wait 0.3");
        Assert.True(GameObject.Find("ParkedCar/Door").GetComponent<DoorObject>().opened);
    }

    // One turn of the mouse around the screen's middle, from its right: up, left, down, right and up again.
    static readonly string[] MouseTurn = { "axis Mouse Y 2 0.25", "axis Mouse X -2 0.5", "axis Mouse Y -2 0.5", "axis Mouse X 2 0.5", "axis Mouse Y 2 0.25" };

    [Fact]
    public void CuttingAWindowWithTheGlassKnife()
    {
        string window = House + "Middle/SideWindow";
        // Without the glass knife the window names it and starts nothing.
        string screen = Start(12, "wait 1", "walk -6.5 0 23.5", "look " + window, "press FunctionE", "wait 0.5", "screen");
        Assert.Contains("Canvas/Hud/PlayerHud/InfoCursorHud/reqItemContainer/reqItemText: Glass knife", screen);
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        PlayerInventory.instance.AddItem(Data.glassKnife, 100f, "knife1", "", false, true);
        Play.Run("press FunctionE", "wait 0.5", "press FunctionE", "wait 0.5");
        Assert.Null(MinigamesContainer.instance.currentMinigame);  // E leaves the minigame, and only that
        // The mouse is moved right first, so the turn below starts at the screen's right, as
        // MouseTurn expects.
        Play.Run("press FunctionE", "wait 0.5", "axis Mouse X 2 0.25");
        var cut = Assert.IsType<CuttingGlassMinigameController>(MinigamesContainer.instance.currentMinigame).GetComponentInChildren<LineRenderer>().material;
        Play.Run(MouseTurn);
        // A turn without Function1 held cuts nothing: the line's tint alpha stays 0.
        Assert.Equal(0f, cut.GetColor("_TintColor").a);
        Play.Run("down Function1");
        Play.Run(MouseTurn);
        // With Function1 held, one turn raises the tint alpha to 0.005.
        Assert.Equal(0.005f, cut.GetColor("_TintColor").a, 4);
        // Three more turns and the release end the minigame and unlock the window; E then opens
        // it.
        for (int i = 0; i < 3; i++) Play.Run(MouseTurn);
        Play.Run("wait 1", "up Function1");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.False(GameObject.Find(window).GetComponent<DoorObject>().locked);
        Play.Run("look " + window, "press FunctionE", "wait 1");
        Assert.True(GameObject.Find(window).GetComponent<DoorObject>().opened);
    }
}
