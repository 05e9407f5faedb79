/*
 * Drives the game's splash and main menu by sending text commands to the host, then checks screen
 * dumps, saved profile values and static game state. Start gives each test a fresh temporary data
 * folder by default, so saves and preferences begin empty. Passing Application.persistentDataPath
 * instead restarts a scene on the folder already in use, so earlier saves and settings survive the
 * restart. Run joins the text every command returns, so assertions on its result see whatever the
 * commands printed, such as the screen dump. The base class fails any test whose run logged an
 * exception.
 */
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start and the main menu, driven through the host's scene setups and input commands.
public class MainMenuTests : NoExceptions
{
    /// <summary>
    /// Prefix of the main menu's object paths, used to build the names that click, set and screen
    /// refer to.
    /// </summary>
    const string Menu = "Canvas/MainMenu/";

    static void Start(string scene, string dataFolder = null) => Play.Start(scene, dataFolder);

    static string Run(params string[] commands) => Play.Run(commands);

    /// <summary>
    /// Waits two seconds for the menu, then creates a profile in slot 0. The name must be long
    /// enough for the OK button to appear, because the next test shows that a two-letter name hides
    /// it.
    /// </summary>
    static void CreateProfile(string name) =>
        Run("wait 2", "click " + Menu + "ProfileSelect/Profile0/Select", "set " + Menu + "NewProfile/Name " + name, "click " + Menu + "NewProfile/OK");

    [Fact]
    public void SplashPassesToTheMainMenuAndChoosesTheLanguage()
    {
        // The splash runs on a fresh data folder, so the language preference checked below did not
        // exist before this run.
        Start("logo");
        Run("wait 4");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        // With -1 as the fallback for a missing key, a result of 0 proves that a value was stored
        // during the run.
        Assert.Equal(0, PlayerPrefs.GetInt("gameLanguageNewJp", -1));
        Assert.Contains(Menu + "ProfileSelect/Profile0/Name: new profile", Run("screen"));
    }

    [Fact]
    public void ShortNameHasNoOkButtonAndNewGamePlusNeedsUnlocking()
    {
        Start("mainmenu");
        string screen = Run("wait 2", "click " + Menu + "ProfileSelect/Profile0/Select", "set " + Menu + "NewProfile/Name Al", "screen");
        Assert.DoesNotContain("NewProfile/OK", screen);
        // The New Game Plus row is absent because the fresh folder holds no ngPlusUnlocked
        // preference; the next test sets one.
        Assert.DoesNotContain("NgPlus", screen);
        Assert.Contains("NewProfile/OK", Run("set " + Menu + "NewProfile/Name Alice", "screen"));
        // OK opens the game-mode window, saves the name in slot 0 and sets the next scene to the
        // normal starting neighborhood.
        Assert.Contains("windows: MainMenu, GameMode", Run("click " + Menu + "NewProfile/OK", "screen"));
        Assert.Equal("Alice", SaveController.GetProfileName(0));
        Assert.Equal("neighborhood1", SaveController.nextLoadedSceneName);
    }

    [Fact]
    public void StartingANewGamePlusProfileShowsATipAndLoadsItsScene()
    {
        Start("mainmenu");
        // The flag is written after a first Start, so it lands in that run's folder. The second
        // Start reuses the same folder, so the menu sees the flag.
        PlayerPrefs.SetInt("ngPlusUnlocked", 1);
        Start("mainmenu", Application.persistentDataPath);
        Run("wait 2", "click " + Menu + "ProfileSelect/Profile0/Select", "set " + Menu + "NewProfile/NgPlus/Row/Toggle on");
        // The profile is created with the toggle on, so the assertions expect the New Game Plus
        // start: the house scene and level 50.
        CreateProfile("Bob");
        Assert.Equal("house", SaveController.nextLoadedSceneName);
        Assert.Equal(50, PlayerInventory.level);
        // The screen is dumped 0.3 seconds after Start, while the loading tip still shows; the
        // later two-second wait lets the load finish.
        string screen = Run("click " + Menu + "GameMode/Start", "wait 0.3", "screen");
        Assert.Contains("Canvas/Loading/Background/TipTitle: ", screen);
        Run("wait 2");
        Assert.Equal("house", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadingASavedProfileRestoresItsValues()
    {
        Start("mainmenu");
        // Slot 1 is filled directly through the save library under keys prefixed Profile_1/, which
        // the menu reads when that slot is selected.
        SaveGame.Save("Profile_1/name_", "Carol");
        SaveGame.Save("Profile_1/scene_", "pawn");
        SaveGame.Save("Profile_1/playerdata", new SaveController.SavePlayerData { cash = 750, level = 4, hour = 21, minutes = 30, day = 3 });
        var items = new SaveController.SaveItems();
        items.savedItems.Add(new SaveController.SaveItem("pick1", Vector3.zero, Vector3.zero, true, 1f, "Lockpick", "inventory", "", ""));
        SaveGame.Save("Profile_1/items", items);
        // Selecting the slot is enough to load its cash, level, hour, next scene and items into
        // static state; no game mode is started.
        Run("wait 2", "click " + Menu + "ProfileSelect/Profile1/Select");
        Assert.Equal(750, PlayerInventory.cash);
        Assert.Equal(4, PlayerInventory.level);
        Assert.Equal(21, WeatherController.hours);
        Assert.Equal("pawn", SaveController.nextLoadedSceneName);
        Assert.Equal("Lockpick", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
        Assert.Contains(Menu + "Profile/LoggedIn/Name: Carol", Run("screen"));
    }

    [Fact]
    public void DeletingAProfileAsksFirst()
    {
        Start("mainmenu");
        CreateProfile("Dave");
        // Back returns to profile selection, where Remove only asks; the name must stay saved
        // until OK is clicked.
        Run("click " + Menu + "GameMode/Back", "click " + Menu + "ProfileSelect/Profile0/Remove");
        Assert.Contains("Canvas/Question/Title: Are you sure you want to remove this profile", Run("screen"));
        Assert.Equal("Dave", SaveController.GetProfileName(0));
        Run("click Canvas/Question/OK", "wait 1");
        // After removal the slot's name reads back as an empty string, and the menu shows the
        // placeholder again.
        Assert.Equal("", SaveController.GetProfileName(0));
        Assert.Contains(Menu + "ProfileSelect/Profile0/Name: new profile", Run("screen"));
    }

    [Fact]
    public void SettingsAreAppliedAndKeptAcrossARestart()
    {
        Start("mainmenu");
        CreateProfile("Eve");
        Run("click " + Menu + "GameMode/Options", "click " + Menu + "Options/SoundTab", "set " + Menu + "Options/Sound/Sound 0.3",
            "click " + Menu + "Options/GraphicsTab", "set " + Menu + "Options/Graphics/Quality Low");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // Restarting on the same data folder checks persistence: the values must come back from
        // storage, not from the scene that set them.
        Start("mainmenu", Application.persistentDataPath);
        Run("wait 1");
        // Compared to three decimal places because a float slider value may not round-trip
        // exactly.
        Assert.Equal(0.3f, GameController.instance.settingValues["soundVolume"].GetFloat(), 3);
        Assert.Equal(0, GameController.instance.settingValues["quality"].GetInt());
    }

    [Fact]
    public void ChangingTheLanguageChangesTheTexts()
    {
        Start("mainmenu");
        CreateProfile("Fay");
        Run("click " + Menu + "GameMode/Options", "click " + Menu + "Options/GameTab", "set " + Menu + "Options/Game/Language pl", "wait 1");
        Assert.Contains(Menu + "Options/Back/Text: Wstecz", Run("screen"));
        // A key with no translation comes back wrapped in brackets.
        Assert.Equal("[No such text]", TranslationController.Gt("No such text"));
    }

    [Fact]
    public void MenuMovesWithTheKeysAndShowsEachActionsKey()
    {
        Start("mainmenu");
        // Down moves the selection from slot 0 to slot 1, and SpecialFunction confirms it, opening
        // the new-profile window for that empty slot.
        Run("wait 2", "press Down", "press SpecialFunction");
        Assert.Equal(1, SaveController.currentProfileId);
        Assert.Contains("windows: MainMenu, NewProfile", Run("screen"));
        // Back closes that window, so CreateProfile starts again from profile selection.
        Run("click " + Menu + "NewProfile/Back");
        CreateProfile("Gus");
        string screen = Run("click " + Menu + "GameMode/Options", "click " + Menu + "Options/KeysTab", "screen");
        // The pattern only needs some word text on the key label, so the test does not depend on
        // which key is bound.
        Assert.Matches(Menu + @"Options/Keys/SpecialFunction/Key/Text: \w+", screen);
    }

    [Fact]
    public void CreditsOpenAndCloseAndExitQuitsAfterTheQuestion()
    {
        Start("mainmenu");
        Assert.Contains("Credits/Text: Real House Robbery", Run("wait 2", "click " + Menu + "OpenCredits", "screen"));
        string screen = Run("click " + Menu + "Credits/Close", "screen");
        Assert.DoesNotContain("Credits/Text: Real House Robbery", screen);
        Assert.Contains(Menu + "ProfileSelect/Profile0/Name: new profile", screen);
        Run("click " + Menu + "ExitGame", "click Canvas/Question/Cancel");
        // The flag is raised while the menu is open, and the next check expects the New Game Plus
        // question to appear within 0.1 seconds.
        GameController.ngPlusMessagePending = true;  // as the story's last cutscene leaves it
        Assert.Contains("Canvas/Question/Title: New Game Plus", Run("wait 0.1", "screen"));
        Run("click Canvas/Question/OK");
        // Confirming the New Game Plus message must not quit, and an earlier Cancel left the game
        // running. Quitting happens once the exit question's OK is clicked.
        Assert.False(Engine.quitRequested);
        Run("click " + Menu + "ExitGame");
        Assert.False(Engine.quitRequested);
        Run("click Canvas/Question/OK");
        Assert.True(Engine.quitRequested);
    }
}
