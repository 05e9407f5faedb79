/*
 * Developer console toggled with the backquote key: Update shows or hides an InputField, and Enter
 * passes its text to ConsoleCommand. ConsoleCommand compares the text against fixed command
 * strings and applies the matching change directly to game singletons such as PlayerInventory,
 * GameController, PlayerController, WeatherController and the platform achievement services. The
 * static isConsoleVisible mirrors whether the field is shown. Pausing the game or entering a
 * minigame force-closes and clears the console.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class ConsoleHud : MonoBehaviour
{
    
    /// <summary>
    /// Static so other scripts can test console visibility; Update writes it every frame and Start
    /// resets it to false.
    /// </summary>
    public static bool isConsoleVisible = false;
    public InputField iField;


    public StoryAsset industrialStory;


    void Start()
    {
        iField.gameObject.SetActive(false);
        isConsoleVisible = false;

        SteamController.instance.RaportAchievement("ACHEQUIPMENT");
    }

    private void Update()
    {

        // While the game is paused or in a minigame, the console is cleared and hidden, and the
        // early return blocks both toggling and submitting.
        if (GameStatesController.isPaused || MinigamesContainer.instance.currentMinigame != null)
        {
            if (iField.gameObject.activeSelf)
            {
                iField.text = string.Empty;
                iField.gameObject.SetActive(false);
                isConsoleVisible = false;
            }
            return;
        }

        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            // Backquote toggles the field: closing discards typed text, and opening focuses the
            // field so typing goes straight into it.
            if (iField.gameObject.activeSelf)
            {
                iField.text = string.Empty;
                iField.gameObject.SetActive(false);
            }
            else
            {
                iField.gameObject.SetActive(true);
                iField.ActivateInputField();
            }
        }



        if (iField.gameObject.activeSelf)
        {
            // Enter runs the command, then clears and hides the field and locks the cursor again,
            // so each command needs a fresh open.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                ConsoleCommand(iField.text);
                iField.text = string.Empty;
                iField.gameObject.SetActive(false);

                PlayerController.instance.LockCursor();
            }

        }

        // Synced after all toggles this frame, so it reflects the final state.
        isConsoleVisible = iField.gameObject.activeSelf;

    }

    public void OnEnter ()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
        }

    }

    /// <summary>
    /// Each command is an exact, case-sensitive string match tested in its own if. Text matching
    /// none of them does nothing, and since the strings all differ, at most one block runs per
    /// call.
    /// </summary>
    void ConsoleCommand(string command)
    {



        if (command == "industrial")
        {
            // Sets level 28, then marks story assets done in list order up to and including
            // industrialStory; if that asset is not in the list, every story is marked done.
            PlayerInventory.level = 28;
            foreach (StoryAsset sa in GameController.instance.storyAssets)
            {
                sa.isDone = true;
                if (sa == industrialStory)
                {
                    break;
                }
            }
        }

        if (command == "thieftools")
        {
            // Adds every cheat item with 100 and an id of "cheatitem" plus a random number from
            // 111111 to 999998, since Random.Range excludes its int maximum.
            foreach (ItemAsset ia in GameController.instance.itemsForCheat)
            {
                PlayerInventory.instance.AddItem(ia, 100, "cheatitem" + UnityEngine.Random.Range(111111, 999999), string.Empty);
            }

        }
        if (command == "carach")
        {
            SteamController.instance.ClearAchievement("ACHCAR1");
            SteamController.instance.ClearAchievement("ACHCAR2");
            SteamController.instance.ClearAchievement("ACHCAR3");
            SteamController.instance.ClearAchievement("ACHCAR4");
            SteamController.instance.ClearAchievement("ACHCAR5");
        }
        if (command == "iknowall")
        {
            foreach (HouseAsset ha in GameController.instance.housesAssets)
            {
                ha.SetTimeSectionKnown(1);
                ha.SetTimeSectionKnown(7);
                ha.SetTimeSectionKnown(13);
                ha.SetTimeSectionKnown(19);
            }
        }

        if (command == "loadhideout")
        {

            // Reports a fixed list of achievements through SteamController whatever platformType
            // is, unlike clearach, which branches on it.
            SteamController.instance.RaportAchievement("ACHCAR1");
            SteamController.instance.RaportAchievement("ACHCAR2");
            SteamController.instance.RaportAchievement("ACHCAR3");
            SteamController.instance.RaportAchievement("ACHCAR4");
            SteamController.instance.RaportAchievement("ACHCAR5");

            SteamController.instance.RaportAchievement("ACHCASH1");
            SteamController.instance.RaportAchievement("ACHCASH2");
            SteamController.instance.RaportAchievement("ACHCASH3");
            SteamController.instance.RaportAchievement("ACHCASH4");
            SteamController.instance.RaportAchievement("ACHCLOAK");
            SteamController.instance.RaportAchievement("ACHCONSOLES");
            SteamController.instance.RaportAchievement("ACHDISHES");
            SteamController.instance.RaportAchievement("ACHEGG");
            SteamController.instance.RaportAchievement("ACHEQUIPMENT");
            SteamController.instance.RaportAchievement("ACHFREEMAN");
            SteamController.instance.RaportAchievement("ACHSNEAK");
            SteamController.instance.RaportAchievement("ACHTOAST");
            SteamController.instance.RaportAchievement("ACHTOILETS");
            SteamController.instance.RaportAchievement("ACHTV");
            SteamController.instance.RaportAchievement("ACHWINDOWS");
            SteamController.instance.RaportAchievement("ACHXMAS");
            SteamController.instance.RaportAchievement("ACHXMASSLEIGH");

            SteamController.instance.RaportAchievement("ACHBRICK");
            SteamController.instance.RaportAchievement("ACHBIGTOYS");
            SteamController.instance.RaportAchievement("ACHART1");
            SteamController.instance.RaportAchievement("ACHALLCARS");
            SteamController.instance.RaportAchievement("ACHALARMS");
            SteamController.instance.RaportAchievement("ACHCARFORKLIFT");
            SteamController.instance.RaportAchievement("ACHCARSKIDLOADER");
            SteamController.instance.RaportAchievement("ACHHALLOWEENCANDY");
            SteamController.instance.RaportAchievement("ACHHALLOWEENDOLLS");
            SteamController.instance.RaportAchievement("ACHHALLOWEENPUMPKINS");

        }
        
        if (command == "debugon")
        {
            GameController.instance.isDebug = true;
        }
        if (command == "debugoff")
        {
            GameController.instance.isDebug = false;
        }

        if (command == "clearach")
        {
            // Resets achievements through the service matching platformType; any other platform
            // type leaves them untouched.
            if (GameController.instance.platformType == GameController.PlatformTypes.Steam)
            {
                SteamController.instance.ClearAllAchievements();
            }
            if (GameController.instance.platformType == GameController.PlatformTypes.GOG)
            {
                GalaxyManager.Instance.StatsAndAchievements.ResetStatsAndAchievements();
            }


        }

        if (command == "ghost")
        {
            // Ghost mode retags the player object as "Untagged" and sets isGhostCheat; "human"
            // restores the "Player" tag and clears the flag, so the two undo each other.
            PlayerController.instance.fpsObject.tag = "Untagged";
            PlayerController.instance.isGhostCheat = true;
        }
        if (command == "1star")
        {
            PlayerController.instance.isPoliceStars = 1;
            PlayerController.instance.CallPolice();
        }
        if (command == "2star")
        {
            // Two stars first stores the player's current position as lastSeenPosition before
            // calling the police; one star leaves that position as it was.
            PlayerController.instance.lastSeenPosition = PlayerController.instance.GetPlayerPosition();
            PlayerController.instance.isPoliceStars = 2;
            PlayerController.instance.CallPolice();
        }
        if (command == "solazy")
        {
            GameController.instance.RaportStoryDone(GameController.instance.currentStory);
        }

        if (command == "human")
        {
            PlayerController.instance.fpsObject.tag = "Player";
            PlayerController.instance.isGhostCheat = false;
        }

		if (command == "allskills")
		{
			foreach (SkillAsset sa in GameController.instance.skillsList)
			{
				sa.isLearned = true;
			}
		}


        if (command == "stealpickupold")
        {
            // The car-loading commands act only in the scene named "house" and load the car by its
            // exact display name through the scene's CarsDisassembleController.
            if (SceneManager.GetActiveScene().name == "house")
            {
                FindObjectOfType<CarsDisassembleController>().LoadCarByName("Pickup old car");
            }
            

        }

        if (command == "stealpickupnew")
        {
            if (SceneManager.GetActiveScene().name == "house")
            {
                FindObjectOfType<CarsDisassembleController>().LoadCarByName("Pickup new car 1");
            }


        }

        if (command == "stealaisian")
        {
            if (SceneManager.GetActiveScene().name == "house")
            {

                FindObjectOfType<CarsDisassembleController>().LoadCarByName("Asian car 1");
            }


        }

        if (command == "clearitems")
        {
            // Removes the save entry of every ItemObject currently in the scene, keyed by its
            // UniqueId; this loop does not destroy the objects.
            ItemObject[] items = FindObjectsOfType<ItemObject>();



            foreach (ItemObject item in items)
            {
                SaveController.RemoveItemFromSave(item.GetComponent<UniqueId>().uniqueId);
                
            }


        }

        

        


        if (command == "nighttime")
        {
            // Each time command sets both setHour and currentHour on the tenkoku instance and
            // zeroes the minutes; night uses hour 24.
            WeatherController.instance.tenkoku.setHour = 24;
            WeatherController.instance.tenkoku.currentHour = 24;
            WeatherController.instance.tenkoku.currentMinute = 0;
        }
        if (command == "noontime")
        {
            WeatherController.instance.tenkoku.setHour = 12;
            WeatherController.instance.tenkoku.currentHour = 12;
            WeatherController.instance.tenkoku.currentMinute = 0;
        }
        if (command == "daytime")
        {
            WeatherController.instance.tenkoku.setHour = 8;
            WeatherController.instance.tenkoku.currentHour = 8;
            WeatherController.instance.tenkoku.currentMinute = 0;
        }
        if (command == "eveningtime")
        {
            WeatherController.instance.tenkoku.setHour = 18;
            WeatherController.instance.tenkoku.currentHour = 18;
            WeatherController.instance.tenkoku.currentMinute = 0;
        }


        if (command == "freemoney")
        {
            // Adds 10000 cash directly, while freeexp goes through AddExp with 100.
            PlayerInventory.cash += 10000;
        }
        if (command == "freeexp")
        {
            PlayerInventory.AddExp(100);
        }

        if (command == "notparanoid")
        {
            foreach (HouseAsset ha in GameController.instance.housesAssets)
            {
                // Zeroes paranoidPercent on every house asset.
                ha.paranoidPercent = 0;
            }
        }
    }

}
