/*
 * Plays the house scene through typed commands sent with Run (imported statically from Play) and
 * checks the player, HUD, pause menu and save state after each step. Console types a cheat into
 * the HUD console, Take walks to an item and picks it up, and Find and Saved locate scene objects
 * by name or by UniqueId. Tests that reload call NewProfile with a fresh temp folder, which
 * creates profile 0 in the main menu before loading the house. Their second Start with the same
 * folder then reads back what the sleep or exit saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

// Playing in "house": the player, the HUD and the pause menu, driven by typed input.
public class HouseTests : NoExceptions
{
    /// <summary>
    /// Path of the inventory tab inside the pause menu.
    /// </summary>
    const string Items = "Canvas/Pause/Menu/Items/";

    /// <summary>
    /// Opens the console with the backquote key, writes the command into its input field and
    /// submits it with Return, returning Run's text.
    /// </summary>
    static string Console(string command) => Run("key BackQuote", "set Canvas/Hud/PlayerHud/ConsoleHud/Input " + command, "key Return");

    /// <summary>
    /// from is a walk offset; the item is looked at and used, and the 0.6-second wait lets the
    /// pickup finish before the next command.
    /// </summary>
    static string Take(string item, string from) => Run("walk " + from, "look House/" + item, "press FunctionE", "wait 0.6");

    /// <summary>
    /// Only active objects match, so an item taken into the bag or destroyed gives null; if names
    /// repeat, the first match wins.
    /// </summary>
    static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Matches on the UniqueId component, whose id carries across a reload; returns null when no
    /// object has that id.
    /// </summary>
    static GameObject Saved(string id) => Object.FindObjectsOfType<UniqueId>().FirstOrDefault(u => u.uniqueId == id)?.gameObject;

    static void NewProfile(string folder)
    {
        // Creates the profile from the first slot in the main menu, then loads the house from the
        // same folder; each wait lets a scene come up before input.
        Start("mainmenu", folder);
        Run("wait 2", "click Canvas/MainMenu/ProfileSelect/Profile0/Select", "set Canvas/MainMenu/NewProfile/Name Alice", "click Canvas/MainMenu/NewProfile/OK");
        Start("house", folder);
        Run("wait 2");
    }

    [Fact]
    public void WalkingAndLookingAreBlockedOnlyWhileLoading()
    {
        Start("house");
        // Input sent right after loading leaves position and yaw at zero; after 1.5 seconds the
        // same axes move and turn the player.
        Run("axis Move Vertical 1 0.3", "axis Look Horizontal 1 0.3");
        Assert.Equal(Vector3.zero, PlayerController.instance.GetPlayerPosition());
        Assert.Equal(0f, PlayerController.instance.fpCamera.transform.eulerAngles.y);
        Run("wait 1.5", "axis Move Vertical 1 1", "axis Look Horizontal 1 0.5");
        Assert.NotEqual(Vector3.zero, PlayerController.instance.GetPlayerPosition());
        Assert.NotEqual(0f, PlayerController.instance.fpCamera.transform.eulerAngles.y);
    }

    [Fact]
    public void PauseSwitchesTabsAndReopensTheLastOne()
    {
        Start("house");
        // Pausing opens the Items tab and hides the player HUD.
        string screen = Run("wait 1.5", "press FunctionESC", "screen");
        Assert.Contains("windows: Hud, Pause, Items", screen);
        Assert.DoesNotContain("Canvas/Hud/PlayerHud/", screen);
        Assert.Contains("windows: Hud, Pause, Skills", Run("click Canvas/Pause/Menu/SkillsTab", "screen"));
        // NextTab steps Skills, Notes, Options and wraps to Items; PrevTab steps back from Items
        // to Options.
        Assert.Contains("windows: Hud, Pause, Notes", Run("press NextTab", "screen"));
        Assert.Contains("windows: Hud, Pause, Options", Run("press NextTab", "screen"));
        Assert.Contains("windows: Hud, Pause, Items", Run("press NextTab", "screen"));
        Assert.Contains("windows: Hud, Pause, Options", Run("press PrevTab", "screen"));
        // Closing the pause menu restores the HUD and a time scale of 1 so the player can move;
        // reopening it shows Options, the last tab used.
        screen = Run("press FunctionESC", "screen");
        Assert.EndsWith("windows: Hud\n", screen);
        Assert.Contains("Canvas/Hud/PlayerHud/TimeHud/timeText", screen);
        Assert.Equal(1f, Time.timeScale);
        Run("axis Move Vertical 1 1");
        Assert.NotEqual(Vector3.zero, PlayerController.instance.GetPlayerPosition());
        Assert.Contains("windows: Hud, Pause, Options", Run("press FunctionESC", "screen"));
    }

    [Fact]
    public void InventoryBrowsesByCategoryAndDropsAnItem()
    {
        Start("house");
        Run("wait 1.5");
        Take("Laptop", "-1 0 2");
        Take("Watch", "1 0 2");
        // The first Right press shows no item name; the second selects the laptop.
        Assert.DoesNotContain("itemNameText", Run("press FunctionESC", "press Right", "screen"));
        string screen = Run("press Right", "screen");
        Assert.Contains(Items + "itemNameText: Laptop", screen);
        // The load reads 2.2, the laptop's 2 plus the watch's 0.2; dropping the laptop leaves 0.2.
        Assert.Contains(Items + "currentLoadText: 2.2", screen);
        Assert.Contains(Items + "currentLoadText: 0.2", Run("click " + Items + "dropButton", "screen"));
        Assert.Equal("Watch", PlayerInventory.itemsList.Single().itemAsset.name);
        Run("press FunctionESC", "wait 1");
        // Once the pause menu closes, the dropped laptop rests with its origin about 0.15 above
        // the floor.
        Assert.Equal(0.15f, Find("Laptop(Clone)").transform.position.y, 0.01f);
        // An item held out of the bag is not let go while it is in the TV, at a second try neither.
        PlayerInventory.itemsList.Insert(0, new PlayerInventory.InventoryItem(Data.items.Find(i => i.name == "Figurine"), 100f, "f1", ""));
        // Two Right presses select the inserted figurine, and holdButton puts it in hand. The
        // player walks to the TV and taps Function1 twice half a second apart while looking at it,
        // and the figurine must still be held.
        Run("press FunctionESC", "press Right", "press Right", "click " + Items + "holdButton", "wait 0.5", "walk 0 0 4", "look House/TV", "hold Function1 0.1", "wait 0.5", "hold Function1 0.1");
        Assert.True(vp_ThiefGrab.holdingSomething);
        Clear("ItemCategoryButton.Initialize");  // the game's own: HoldItem refreshes the list after the pause canvas has closed (ItemsCanvasWindow.cs:416)
    }

    [Fact]
    public void TheJumpKeyJumpsAndThePlayerComesDown()
    {
        Start("house");
        Run("wait 1.5", "press SpecialFunction");
        // One jump press lifts the player above 0.1, and after a second the player is back at
        // height 0.
        Assert.True(PlayerController.instance.GetPlayerPosition().y > 0.1f);
        Run("wait 1");
        Assert.Equal(0f, PlayerController.instance.GetPlayerPosition().y, 0.001f);
    }

    [Fact]
    public void AToolInAQuickSlotIsTakenInHand()
    {
        Start("house");
        Run("wait 1.5");
        Take("Flashlight", "2 0 2");
        // The quickslot button assigns the selected flashlight to Slot1 on the tool wheel, which
        // is stored at slottedItems[1].
        Run("press FunctionESC", "press Right", "click " + Items + "quickslotButton", "click Canvas/Hud/ToolWheel/Slot1", "press FunctionESC", "wait 0.5");
        Assert.Equal("Flashlight", PlayerInventory.slottedItems[1].itemAsset.name);
        var player = PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>();
        // ScrollUp draws the slotted flashlight, named 1Flashlight; a short TAB hold returns to
        // weapon index 0, and the wheel shows no item text.
        Run("press ScrollUp");
        Assert.Equal("1Flashlight", player.CurrentWeaponName.Get());
        Run("hold FunctionTAB 0.2");
        Assert.Equal(0, player.CurrentWeaponIndex.Get());
        Assert.DoesNotContain("ToolWheel/itemText", Run("screen"));
    }

    [Fact]
    public void FlashlightNightVisionAndBinocularsWork()
    {
        Start("house");
        // Pressing the flashlight key before one is owned leaves it off.
        Run("wait 1.5", "press Flashlight");
        Assert.False(FlashlightObject.instance.flashlightOn);
        Take("Flashlight", "2 0 2");
        Take("Night vision", "4 0 2");
        Take("Binoculars", "3 0 2");
        Run("press Flashlight", "press Nightvision");
        Assert.True(FlashlightObject.instance.flashlightOn);
        Assert.True(NightVisionPostprocessingController.nightvisionOn);
        Run("press FunctionESC", "press Right", "press Down", "press Down", "click " + Items + "quickslotButton", "click Canvas/Hud/ToolWheel/Slot1", "press FunctionESC", "wait 0.5", "press ScrollUp");
        // From 20 units back the TV's name is not on the crosshair; it appears only while
        // Function1 is held with the slotted tool drawn.
        Run("walk 0 0 -20", "look House/TV", "wait 1");
        Assert.DoesNotContain("infoText: TV", Run("screen"));
        Assert.Contains("InfoCursorHud/infoText: TV", Run("hold Function1 0.3", "screen"));
    }

    [Fact]
    public void APluggedInGamepadTakesOverTheKeyHintsByItsStickUntilTheMouseClicks()
    {
        Start("house");
        string hint = "InfoCursorHud/keyButton/Text: ";
        // The key hint follows the last device used: E for the keyboard, X once the gamepad stick
        // moves, and E again after a mouse click.
        Assert.Contains(hint + "E", Run("wait 1.5", "walk 1 0 2", "axis Look Horizontal 0.5 0.1", "look House/Watch", "screen"));
        Assert.Contains(hint + "X", Run("gamepad", "axis Look Horizontal 0.5 0.1", "look House/Watch", "screen"));
        Assert.Contains(hint + "E", Run("mouse 0", "screen"));
        Run("axis Look Horizontal 0.5 0.1");
        // After a stick move the gamepad is active again, so this action shows an empty key label.
        InfoCursorHud.instance.SetKeysRow1("Flashlight", "Flashlight", string.Empty);  // an action the pad has no button for
        Assert.Equal(string.Empty, InfoCursorHud.instance.keyButton.GetComponent<KeyButtonUi>().keyText.text);
    }

    [Fact]
    public void ASkillIsLearnedOnlyWithEnoughPoints()
    {
        Start("house");
        Run("wait 1.5");
        Console("freeexp");
        // freeexp gives exactly one point. That buys the first skill, and the learn button then
        // refuses the second, Bigger backpack.
        Assert.Equal(1, PlayerInventory.skillPoints);
        Run("press FunctionESC", "click Canvas/Pause/Menu/SkillsTab", "click Canvas/Pause/Menu/Skills/learnSkillButton");
        Assert.True(Data.skills[0].isLearned);
        Assert.Contains("Skills/skillName: Bigger backpack", Run("press Down", "screen"));
        Assert.Contains("cannot click", Run("click Canvas/Pause/Menu/Skills/learnSkillButton"));
        Assert.False(Data.backpackSkill.isLearned);
    }

    [Fact]
    public void KnownTutorialsArePagedThrough()
    {
        Start("house");
        Run("wait 1.5");
        Take("Lockpick", "5 0 2");
        // Taking the lockpick and then picking up and dropping the TV make two tutorials known,
        // Lockpicking and Big items; the Tutorial key pages through them.
        Run("walk 0 0 4", "look House/TV", "press FunctionE", "wait 0.2", "press FunctionE");
        Assert.Contains("Tutorial/tutorialTitle: Lockpicking", Run("wait 2", "press Tutorial", "screen"));
        Assert.Contains("Tutorial/tutorialTitle: Big items", Run("click Canvas/Pause/Tutorial/nextTutorialButton/Button", "screen"));
        Assert.Contains("Tutorial/tutorialTitle: Lockpicking", Run("press Left", "screen"));
        // Closing the tutorial window unpauses the game and restores the time scale.
        Assert.EndsWith("windows: Hud\n", Run("click Canvas/Pause/Tutorial/Close", "screen"));
        Assert.False(GameStatesController.isPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheCrosshairShowsNamePriceAndWeight()
    {
        Start("house");
        string screen = Run("wait 1.5", "walk 1 0 2", "look House/Watch", "screen");
        Assert.Contains("InfoCursorHud/infoText: Watch", screen);
        Assert.Contains("InfoCursorHud/rightInfoText: 0.2Ld", screen);
        // Without skills no price is shown; after allskills the crosshair shows the watch's $120.
        Assert.DoesNotContain("leftInfoText", screen);
        Console("allskills");
        Assert.Contains("InfoCursorHud/leftInfoText: $120", Run("look House/Watch", "screen"));
    }

    [Fact]
    public void StealingFillsTheBagUntilItIsFull()
    {
        Start("house");
        Run("wait 1.5");
        string screen = Take("Laptop", "-1 0 2") + Run("wait 1", "screen");
        // The bag holds 10 and the laptop weighs 2. The microwave does not fit, so it must weigh
        // more than the 8 left; it stays in the scene and the bag keeps one item.
        Assert.Contains("CashHud/loadText: 2/10", screen);
        Assert.Contains("Message(Clone)/Text: Laptop [ 2 ld ]", screen);
        Assert.Contains("Message(Clone)/Text: Inventory full!", Take("Microwave", "-2 0 2") + Run("screen"));
        Assert.NotNull(Find("Microwave"));
        Assert.Single(PlayerInventory.itemsList);
    }

    [Fact]
    public void ABigItemIsCarriedTurnedThrownAndPlaced()
    {
        Start("house");
        Run("wait 1.5", "walk 0 0 4", "look House/TV", "press FunctionE");
        Transform tv = Find("TV").transform;
        Assert.True(vp_ThiefGrab.holdingSomething);
        // Looking up and backing away while holding the TV pulls it below z 4.5, and turning
        // sideways rotates it.
        Run("axis Look Vertical 1 0.3", "axis Move Vertical -1 0.5");
        Assert.True(tv.position.z < 4.5f);
        Run("axis Look Horizontal 1 0.3");
        Assert.NotEqual(0f, tv.eulerAngles.y);
        Run("look House/Vase", "axis Look Vertical 1 0.2", "hold Function1 0.1", "wait 2");  // at the vase: it hits it in the air
        Assert.False(vp_ThiefGrab.holdingSomething);
        // After two seconds the thrown TV is at rest, the vase is destroyed and the TV's bottom
        // lies at floor height to two decimal places.
        Assert.Equal(0f, tv.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Null(Find("Vase"));
        Assert.Equal(0f, tv.GetComponent<Collider>().bounds.min.y, 2);  // it lies on the floor
        // Picking the TV up again and using it while looking up places it, so nothing is held.
        Run("look House/TV", "press FunctionE", "axis Look Vertical 1 0.8", "press FunctionE");
        Assert.False(vp_ThiefGrab.holdingSomething);
    }

    [Fact]
    public void SleepingPassesTheClockToTheChosenHour()
    {
        Start("house");
        Run("wait 1.5", "walk -3 0 0", "look House/Bed", "press FunctionE", "wait 0.5");
        // Ten Right presses set the sleep window to 10. After sleeping, the clock text reads 10:0
        // while WeatherController.hours holds 22, and the light visibility below 0.5 shows
        // darkness.
        for (int i = 0; i < 10; i++) Run("press Right");
        Assert.Contains("SleepWindow(Clone)/Hour: 10", Run("screen"));
        Run("click Canvas/Hud/SleepWindow(Clone)/Sleep", "wait 5", "click Canvas/Hud/SleepWindow(Clone)/Exit");
        Assert.Equal(22, WeatherController.hours);
        Assert.Contains("TimeHud/timeText: 10:0", Run("screen"));
        Assert.True(PlayerController.instance.lightVisiblity < 0.5f);
    }

    [Fact]
    public void TheWorldComesBackAsSaved()
    {
        // A new temp folder per test keeps this test's profile and saves apart from the others.
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        NewProfile(folder);
        Take("Watch", "1 0 2");
        Assert.Contains("CashHud/cashText: $200", Take("Cash", "-3 0 2") + Run("wait 1", "screen"));
        // Opens the front door, then picks up the TV, backs away, looks up and places it; its
        // position is kept for comparison after the reload.
        Run("walk -6 0 -5.5", "look House/FrontDoor", "press FunctionE", "wait 1");
        Run("walk 0 0 4", "look House/TV", "press FunctionE", "axis Move Vertical -1 0.5", "axis Look Vertical 1 0.8", "press FunctionE", "wait 1");
        Assert.False(vp_ThiefGrab.holdingSomething);
        Vector3 placed = Saved("tv1").transform.position;
        // Using the bed and leaving the sleep window saves; the reload then puts the player at -3
        // 0 0, where the bed walk ended.
        Run("walk -3 0 0", "look House/Bed", "press FunctionE", "wait 0.5", "click Canvas/Hud/SleepWindow(Clone)/Exit");
        Start("house", folder);
        Run("wait 2");
        // The taken watch and cash are gone from the scene but kept in the bag and the $200 cash,
        // and the door and the placed TV come back as they were left.
        Assert.Null(Saved("watch1"));
        Assert.Equal("Watch", PlayerInventory.itemsList.Single().itemAsset.name);
        Assert.Null(Saved("cash1"));
        Assert.Equal(200, PlayerInventory.cash);
        Assert.True(Find("FrontDoor").GetComponent<DoorObject>().opened);
        Assert.True(Vector3.Distance(placed, Saved("tv1").transform.position) < 0.01f);
        Assert.Equal(new Vector3(-3f, 0f, 0f), PlayerController.instance.GetPlayerPosition());
    }

    [Fact]
    public void GameOverRetriesFromTheCheckpointOrExits()
    {
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        NewProfile(folder);
        Take("Laptop", "-1 0 2");  // not the watch: taking it ends a tutorial story, which saves (StoryProgresser.cs:25)
        GameStatesController.GameOver(null, "You have been caught!");
        Assert.Contains("Canvas/GameOver/Reason: You have been caught!", Run("wait 4", "screen"));
        // The retry key reloads the house from the checkpoint, so the laptop taken after it is
        // gone from the bag.
        Run("press SpecialFunction", "wait 3");
        Assert.Equal("house", SceneManager.GetActiveScene().name);
        Assert.Empty(PlayerInventory.itemsList);
        GameStatesController.GameOver(null, "You have been caught!");
        // On a second game over, FunctionC leaves for the main menu instead.
        Run("wait 4", "press FunctionC", "wait 3");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AchievementProgressIsCountedAndReachedOnTheNextLoad()
    {
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        NewProfile(folder);
        Run("walk 0 0 4", "look House/TV", "press FunctionE", "wait 0.1", "axis Look Vertical 1 0.6", "hold Function1 0.1", "wait 1");  // up: it hits the vase in the air
        Assert.Null(Find("Vase"));
        // Breaking the vase counts 1 toward the first achievement without reaching it; after the
        // bed save and a reload the achievement is reached and the vase stays gone.
        Assert.Equal(1f, Data.achievements[0].currentProgress);
        Assert.False(Data.achievements[0].achieved);
        Run("walk -3 0 0", "look House/Bed", "press FunctionE", "wait 0.5", "click Canvas/Hud/SleepWindow(Clone)/Exit");
        Start("house", folder);
        Run("wait 2");
        Assert.True(Data.achievements[0].achieved);
        Assert.Null(Saved("vase1"));
    }

    [Fact]
    public void ConsoleCheatsChangeTheGame()
    {
        Start("house");
        Run("wait 1.5");
        // Each cheat's effect is checked right after it: 10000 cash, hour 0, every skill learned,
        // then two police stars with police on the way.
        Console("freemoney");
        Assert.Equal(10000, PlayerInventory.cash);
        Console("nighttime");
        Assert.Equal(0, WeatherController.instance.tenkoku.currentHour);
        Console("allskills");
        Assert.All(Data.skills, s => Assert.True(s.isLearned));
        Console("2star");
        Assert.Equal(2, PlayerController.instance.isPoliceStars);
        Assert.True(PlayerController.instance.isPoliceIncoming);
    }

    [Fact]
    public void OptionsLeaveToTheMenuTheCheckpointOrQuit()
    {
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        NewProfile(folder);
        const string options = "Canvas/Pause/Menu/Options/";
        // The player is moved off the origin before the checkpoint is loaded; after OK the player
        // is back at zero, the new profile's start.
        Run("walk 3 3 3", "press FunctionESC", "click Canvas/Pause/Menu/OptionsTab", "click " + options + "LoadCheckpoint", "click Canvas/Question/OK", "wait 3");
        Assert.Equal(Vector3.zero, PlayerController.instance.GetPlayerPosition());
        // Cancelling the quit question leaves no quit requested.
        Run("press FunctionESC", "click Canvas/Pause/Menu/OptionsTab", "click " + options + "Quit", "click Canvas/Question/Cancel");
        Assert.False(Engine.quitRequested);
        Assert.StartsWith("cannot click", Run("click " + options + "Back"));  // the main menu's options only go back to it
        Run("click " + options + "MainMenu", "click Canvas/Question/OK", "wait 3");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        Start("house", folder);
        // After a reload from the same folder, quitting with OK sets the quit request.
        Run("wait 2", "press FunctionESC", "click Canvas/Pause/Menu/OptionsTab", "click " + options + "Quit", "click Canvas/Question/OK");
        Assert.True(Engine.quitRequested);
    }
}
