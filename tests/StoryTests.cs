/*
 * Checks story progress in the house scene: phone calls and their paging, story steps finished by
 * taking an item, reaching a spot or gaining a level, the goal and hint HUDs, the houses journal
 * in the pause menu and the garage cutscene. Home writes each starting save by hand into a fresh
 * data folder. Each test therefore states exactly which stories are done, whether the next call
 * was taken, and whether a house and its hint are known. Assertions read screen dumps and the
 * static storyline, house and settings data that the game fills in.
 */
using System;
using System.IO;
using BayatGames.SaveGameFree;
using UnityEngine;
using Xunit;

// The story at home: phone calls, story checkers, goals and hints, the houses journal and a cutscene.
public class StoryTests : NoExceptions
{
    static string Run(params string[] commands) => Play.Run(commands);

    // Starts "house" with profile 0 saved: its first stories done, maybe the next one's call taken, maybe 12 Birch Lane known.
    static void Home(int storiesDone, bool called = false, bool knowsBirch = false, bool favourite = false)
    {
        // A fresh temporary folder is set before anything is saved. The saves below go into it,
        // and Play.Start then reuses it through persistentDataPath.
        Engine.SetDataPath(Path.Combine(Path.GetTempPath(), "rhr-" + Guid.NewGuid().ToString("N")));
        // Noon and level 1 give every test the same clock and level to start from.
        var data = new SaveController.SavePlayerData { hour = 12, level = 1 };
        string[] stories = { "Vinny's call", "Front door", "The plan", "Boom" };
        // Adds one entry for each finished story. When called is true it adds one more, for the
        // next story, marked not done but with its dialog shown. Example: storiesDone 2 with
        // called true gives entries for the first three stories, the third one not done. With
        // called true, storiesDone must stay below four, because there are only four names.
        for (int i = 0; i < storiesDone || (called && i == storiesDone); i++) data.savedStory.Add(new SaveController.SaveStory { id = stories[i], isDone = i < storiesDone, dialogWasShown = true });
        if (knowsBirch)
        {
            // The house is saved with its first routine section known, and as a favourite if
            // asked. The hint id is the house name, a colon and the hint text.
            data.savedHouses.Add(new SaveController.SaveHouse { id = "12 Birch Lane", isFav = favourite, firstRoutineSectionKnown = true });
            data.savedHouseHints.Add(new SaveController.SaveHouseHint { id = "12 Birch Lane: A big TV in the saloon", isKnown = true });
        }
        SaveGame.Save("Profile_0/name_", "Al");
        SaveGame.Save("Profile_0/playerdata", data);
        Play.Start("house", Application.persistentDataPath);
    }

    [Fact]
    public void ACallIsAnsweredPagedAndClosedAndAnAutoShownDialogToo()
    {
        Home(0);
        // Four seconds let the first story's call arrive before it is checked.
        Run("wait 4");
        Assert.Equal("Vinny's call", PhoneNotifyHud.instance.currentDialog.name);
        // SpecialFunction answers the call, which pauses the game; a second press moves to the
        // next page.
        Assert.Contains("Phone/dialogDesc: Hey kid, it's Vinny.", Run("press SpecialFunction", "wait 0.3", "screen"));
        Assert.True(GameStatesController.isPaused);
        Assert.Contains("Phone/dialogDesc: I hear you need cash.", Run("press SpecialFunction", "wait 0.3", "screen"));
        // The two Next clicks page to the end and close the call, which marks the dialog done and
        // unpauses the game.
        Run("click Canvas/Pause/Phone/Next", "click Canvas/Pause/Phone/Next");
        Assert.True(Data.storyline[0].phoneDialog.isDone);
        Assert.False(GameStatesController.isPaused);
        Assert.Contains("QuestHintHud/storyQuestText: Story: Pick up the watch", Run("wait 2", "screen"));

        // A second Home starts over on a new folder with two stories done. The third story's
        // dialog then shows by itself, without being answered.
        Home(2);
        Assert.Contains("Phone/dialogDesc: Good. Now learn the trade.", Run("wait 3.5", "screen"));
        Assert.Contains("Phone/dialogDesc: Come back at level 2.", Run("press SpecialFunction", "wait 0.3", "screen"));
        // FunctionC is expected to leave exactly the HUD and pause windows open and the dialog
        // done; FunctionESC then unpauses.
        Assert.Contains("windows: Hud, Pause\n", Run("press FunctionC", "screen"));
        Assert.True(Data.storyline[2].phoneDialog.isDone);
        Run("press FunctionESC");
        Assert.False(GameStatesController.isPaused);
    }

    [Fact]
    public void ATakenItemAReachedPlaceAndALevelAdvanceTheStory()
    {
        Home(0, true);
        // Taking the watch finishes the first story and makes the second current.
        Run("wait 1", "walk 1 0 2", "look House/Watch", "press FunctionE", "wait 1.5");
        Assert.True(Data.storyline[0].isDone);
        Assert.Equal("Front door", GameController.instance.currentStory.name);
        // Reaching this spot finishes the second story.
        Run("walk -3 0 -8", "wait 1");
        Assert.True(Data.storyline[1].isDone);
        Assert.Equal("The plan", GameController.instance.currentStory.name);
        // The console opened with BackQuote runs freeexp. The two seconds after it let the level
        // story finish and the HUD show the next goal.
        string screen = Run("press FunctionC", "press FunctionESC", "key BackQuote", "set Canvas/Hud/PlayerHud/ConsoleHud/Input freeexp", "key Return", "wait 2", "screen");
        Assert.True(Data.storyline[2].isDone);
        Assert.Contains("QuestHintHud/storyQuestText: Story: Check the garage", screen);
        // A hint progresser is built at run time for the current story, with one newly created
        // hint asset.
        var hints = new GameObject("Hints").AddComponent<HintDoneStoryProgresser>();
        hints.storyAsset = GameController.instance.currentStory;
        hints.hintAssets = new[] { ScriptableObject.CreateInstance<HouseHintAsset>() };
        // Asserts that a game over with that progresser present still leaves the story not done.
        GameStatesController.GameOver(PlayerController.instance.gameObject, "Caught");
        Run("wait 0.2");
        Assert.False(hints.storyAsset.isDone);
    }

    [Fact]
    public void GoalsShowTheStoryTheFavouriteOrNearestHouseAndADiscoveredHint()
    {
        // Every flag is on, so the known favourite house and its hint show in the goals even in
        // the house scene.
        Home(0, true, true, true);
        string screen = Run("wait 2", "screen");
        Assert.Contains("QuestHintHud/storyQuestText: Story: Pick up the watch", screen);
        Assert.Contains("QuestHintHud/houseName: 12 Birch Lane", screen);
        Assert.Contains("Goal(Clone)/hintText: A big TV in the saloon ( Loot )", screen);
        Assert.Contains("HintHud/hintTitleText: Hint Discovered", screen);
        Assert.Contains("HintHud/hintText: A spare key lies under the mat", screen);
        // neighborhood1 starts on a fresh folder with no favourite. The goal therefore shows the
        // nearest house: 9 Cedar Road at first, then 12 Birch Lane after moving 40 units along x.
        Play.Start("neighborhood1");
        Assert.Contains("QuestHintHud/houseName: 9 Cedar Road", Run("wait 3", "walk 0 0 12", "wait 3", "screen"));
        Assert.Contains("QuestHintHud/houseName: 12 Birch Lane", Run("walk 40 0 12", "wait 3", "screen"));
    }

    [Fact]
    public void TheJournalShowsAHouseItsTenantsAndLootAndMarksItFavourite()
    {
        Home(4, knowsBirch: true);
        string screen = Run("wait 1", "press FunctionESC", "click Canvas/Pause/Menu/NotesTab", "axis Look Horizontal 1 0.1", "screen");
        Assert.Contains("Notes/houseLocationSpot/Location(Clone)/houseLocationText: Green Hills", screen);
        Assert.Contains("Notes/houseButtonSpot/House(Clone)/houseName: 12 Birch Lane", screen);
        Assert.Contains("Notes/LootTab/Text: Loot (0/1)", screen);
        Assert.Contains("Tenant(Clone)/Hour1/Preview/Text: 1am - Bedroom", screen);
        // The photo shown must be the very sprite stored on the first house in the data.
        Assert.Equal(Data.houses[0].housePhoto, HousesWindow.instance.photoImage.sprite);
        Run("click Canvas/Pause/Menu/Notes/Favourite");
        Assert.True(Data.houses[0].isFav);
        // After favouriting, the goal HUD names that house once the pause menu is closed.
        Assert.Contains("QuestHintHud/houseName: 12 Birch Lane", Run("press FunctionESC", "wait 2", "screen"));
    }

    [Fact]
    public void TheJournalOpensOnAPlaceWithKnownHouses()
    {
        Home(4);
        // Only a hint of this other house is known, so the journal is expected to open on that
        // house's place.
        Data.houses.Find(h => h.name == "7 Mill Lane").hintAssets[0].isKnown = true;
        string screen = Run("wait 1", "press FunctionESC", "click Canvas/Pause/Menu/NotesTab", "screen");
        Assert.Contains("Notes/houseButtonSpot/House(Clone)/houseName: 7 Mill Lane", screen);
    }

    [Fact]
    public void TheGarageCutscenePlaysAndEndsWithTheStoryDoneAndNewGamePlusUnlocked()
    {
        Home(3);
        // Walking to the garage starts the cutscene minigame at once.
        Assert.Contains("Story/Garage/Cutscene/Caption: The garage blows up!", Run("wait 1", "walk 8 0 -2", "screen"));
        Assert.IsType<CutsceneMinigame>(MinigamesContainer.instance.currentMinigame);
        // After 1.5 seconds the cutscene has ended, finished the fourth story, unlocked New Game
        // Plus in the settings and made the next story current.
        Run("wait 1.5");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.True(Data.storyline[3].isDone);
        Assert.True(GameController.instance.settingValues["ngPlusUnlocked"].GetBool());
        Assert.Equal("House bought", GameController.instance.currentStory.name);
    }
}
