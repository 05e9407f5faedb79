/*
 * Holds the game's asset lists, player settings and global flags as a scene singleton, and drives
 * per-frame game state. Awake builds the settings dictionary from PlayerPrefs, first shuffling
 * routine waypoints when New Game Plus is on. Start then applies frame rate, vsync, main-menu
 * resets and the saved language. Update tracks gamepad use, recomputes auction availability,
 * mirrors post-processing toggles and calls UpdateStory to act on the first unfinished story.
 * Other code reads this state through the static instance and player properties and the static
 * flags, and settingValues must be built in Awake before Start or Update read it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
 using UnityEngine.PostProcessing;
using Rewired;
using ControlFreak2;
using UnityEngine.SceneManagement;
using System.Linq;

/// <summary>
/// The instance property caches the first GameController found in the scene, so only one of these
/// components is expected per scene.
/// </summary>
public class GameController : MonoBehaviour
{

    /// <summary>
    /// Filled on first read of rewiredPlayer and reused afterwards.
    /// </summary>
    private Rewired.Player _rewiredPlayer;

    public static int currentVehicleId = 0;

    /// <summary>
    /// Goes through the static instance, so reading it with no GameController in the scene throws a
    /// NullReferenceException instead of returning null.
    /// </summary>
    public static Rewired.Player player
    {
        get
        {
            return instance.rewiredPlayer;
        }
    }

    /// <summary>
    /// Asks the input library for player 0 only on first use; if that lookup returns null, it is
    /// repeated on the next read.
    /// </summary>
    public Rewired.Player rewiredPlayer
    {
        get
        {
            if (_rewiredPlayer == null)
            {
                _rewiredPlayer = ReInput.players.GetPlayer(0);
            }
            return _rewiredPlayer;
        }
    }

    public string vNumber = "v1.0";

    /// <summary>
    /// Compares the active scene's name with each location asset's sceneName and returns the first
    /// match, or null when no asset names the current scene.
    /// </summary>
    public HouseLocationAsset GetCurrentLocationAsset()
    {
        foreach (HouseLocationAsset item in housesLocationAssets)
        {
            if (SceneManager.GetActiveScene().name == item.sceneName)
            {
                return item;
            }   
        }
        return null;
    }

    /// <summary>
    /// Set by the language callback in Start: false only for English without the force24h setting.
    /// </summary>
    public static bool is24Clock = true;

    public GameController.PlatformTypes platformType;

    /// <summary>
    /// Grows by unscaled frame time in Update, so it keeps counting while Time.timeScale is 0;
    /// being static, it keeps its value across scene loads.
    /// </summary>
    public static float timeSinceOn;

    public static string mainMenuSceneName = "mainmenu";

    /// <summary>
    /// Cleared by UpdateStory once the current story is not a tutorial; nothing in this class sets
    /// it back to true.
    /// </summary>
    public static bool isDoingTutorial = true;

    /// <summary>
    /// Read in Awake to shuffle routine waypoints and in every Update to force all skills learned
    /// and all stories done.
    /// </summary>
    public static bool isNewGamePlus = false;

    /// <summary>
    /// While true, Update marks houseBoughtStory done on the next frame it is still open.
    /// </summary>
    public static bool isHousePurchased = false;

    public bool isDebug = false;

    public bool badabagabadababa = false;

    public List<LocalizedUIText> localizedText = new List<LocalizedUIText>();

    public GameObject defaultDoorOpenSound;
    public GameObject defaultDoorCloseSound;

    public GameObject defaultQuietSound;
    public GameObject defaultStealSound;

    /// <summary>
    /// Consumed in Update: the New Game Plus window opens once, on the main menu, after loading has
    /// finished.
    /// </summary>
    public static bool ngPlusMessagePending;
    public AchievementAsset windowsAchievementAsset;

    public GameObject defaultGuiClickSound;
    public GameObject hideIconPrefab;
    public GameObject phoneSound;


    public GameObject notifySound;
    public GameObject defaultPutToBagSound;
    public GameObject cashSound;
	public GameObject guiSound;
	public GameObject skillLeanSound;
    public GameObject windowCutAlarmSound;


    //Shops
    public ItemCategoryAsset lootCategoryForShops;

    public StoryAsset pawnShopSellStoryAsset;

    public StoryAsset sleepStoryAsset;
    public StoryAsset sleepStoryAsset2;
    public TutorialAsset carAlarmTutorial;
    public TutorialAsset bigItemTutorial;

    public DialogAsset secondNStoryDialog;

    public PostProcessingProfile mainPostProcessingProfile;

    public AnimationCurve expCurve;

    public AnimationCurve lightVisibilityCurve;


    //SKILLS
    public SkillAsset lockpickSimpleSkill;
    public SkillAsset lockpickAdvancedSkill;
    public SkillAsset lockpickStandardSkill;

    //testing
    public bool testingStory = false;

    //ITEMS
    public ItemAsset lockpickAsset;
    public ItemAsset lockpickSimpleAsset;
    public ItemAsset glassKnifeAsset;
    public ItemAsset flashlightAsset;
    public ItemAsset nightvisionAsset;
    public ItemAsset microcameraAsset;
    public ItemAsset advancedLockpickAsset;

    public List<VehicleAsset> vehicleAssets = new List<VehicleAsset>();
    public List<VehicleSkinAsset> vehicleSkinAssets = new List<VehicleSkinAsset>();
    public List<StoryAsset> storyAssets = new List<StoryAsset>();
    public List<TutorialAsset> tutorialAssets = new List<TutorialAsset>();
    public List<SkillAsset> skillsList = new List<SkillAsset>();
    public List<ItemAsset> toolsForShopAssets = new List<ItemAsset>();
    public List<ItemAsset> paintsForShopAssets = new List<ItemAsset>();
    public List<ItemAsset> furnitureForShopAssets = new List<ItemAsset>();
    public List<ItemAsset> itemAssets = new List<ItemAsset>();
    public List<ItemCategoryAsset> itemCategoryAssets = new List<ItemCategoryAsset>();
    public List<HouseAsset> housesAssets = new List<HouseAsset>();
    /// <summary>
    /// Searched by GetCurrentLocationAsset to find the entry for the active scene.
    /// </summary>
    public List<HouseLocationAsset> housesLocationAssets = new List<HouseLocationAsset>();
    /// <summary>
    /// Each auction's isFav flag is recomputed every frame in Update and read by CheckIfItemInFav.
    /// </summary>
    public List<AuctionAsset> auctionsList = new List<AuctionAsset>();
    public List<StealableCarAsset> stealableCarsList = new List<StealableCarAsset>();
    /// <summary>
    /// Instantiated once in Awake, but only outside the main menu scene.
    /// </summary>
    public List<GameObject> prefabsToSpawnOnAwake = new List<GameObject>();

    public List<ItemAsset> itemsForCheat = new List<ItemAsset>();
    public List<AchievementAsset> achievementsList = new List<AchievementAsset>();

    public static StealableCarAsset lastStolenCarAsset;

    public static float maxWarning = 0;
    public static int timesNoticed = 0;

    public Vector3 tutorialPosition;
    public Vector3 tutorialCarPosition;

    /// <summary>
    /// Runs after Awake, so every settingValues key read here already exists; a missing key would
    /// throw KeyNotFoundException.
    /// </summary>
    void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        // Wipes save data only when testingStory is set.
        ClearValues();
        Application.targetFrameRate = settingValues["fps"].GetInt();
        // Unity treats 0 as vsync off and 1 as sync on every vertical blank; the default setting
        // is 1.
        QualitySettings.vSyncCount = settingValues["vsync"].GetInt();
        // Time.timeScale is global, so this undoes a pause left over from a previous scene.
        Time.timeScale = 1;

		// Entering the main menu resets stolen-car counters and achievement progress on the shared
		// asset objects so a later profile load starts from scratch.
		if (SceneManager.GetActiveScene ().name == GameController.mainMenuSceneName) {
			foreach (StealableCarAsset stealable in stealableCarsList) {
				stealable.wasStolen = false;
				stealable.timesStolen = 0;
			}
			foreach (AchievementAsset ach in achievementsList) {
				ach.achieved = false;
				ach.currentProgress = 0;
			}
		}
        if (SceneManager.GetActiveScene ().name == GameController.mainMenuSceneName) {
			Cursor.lockState = CursorLockMode.Confined;
			Cursor.visible = true;
			// Makes the first Update repeat the cursor setup and, when no profile is loaded, the
			// achievement reset.
			lateStart = true;
		}

        // With a loaded profile (id 0 or more), each finished story flagged unlocksNewGamePlus
        // turns on ngPlusUnlocked and saves settings; two such stories save twice.
        if (SaveController.currentProfileId >= 0)
        {
            Debug.Log("NG PLUS UNLOCKED STORY)");
            foreach (StoryAsset st in GameController.instance.storyAssets)
            {
                if (st.isDone && st.unlocksNewGamePlus)
                {
                    GameController.instance.settingValues["ngPlusUnlocked"].SetBool(true);
                    GameController.instance.SaveSettings();
                    Debug.Log("NG PLUS UNLOCKED STORY " + Time.time);
                }
            }
        }

        // Taken before the languages load, so it keeps the stored index even if the callback below
        // resets that index to 0.
        currentLangIndex = GameController.instance.settingValues["gameLanguageNewJp"].GetInt();
        // The callback runs once languages are loaded; an out-of-range stored index falls back to
        // 0, e.g. with 3 languages a stored 5 becomes 0, and this reset is not saved here.
        SoLocalizationLoadAgent.LoadLanguagesAndCallBack(() =>
        {
            Debug.Log(SoLocalization.PreferredLanguage + " Load");
            GameController.languagesList = SoLocalizationText.AllLanguages;
            if (GameController.instance.settingValues["gameLanguageNewJp"].GetInt() >= GameController.languagesList.Length)
            {
                GameController.instance.settingValues["gameLanguageNewJp"].SetInt(0);
            }
            SoLocalization.PreferredLanguage = GameController.languagesList[GameController.instance.settingValues["gameLanguageNewJp"].GetInt()];

            // Only the combination of the chosen language "en" and force24h false gives a 12-hour
            // clock; every other case uses 24 hours.
            if (GameController.languagesList != null && GameController.languagesList[GameController.instance.settingValues["gameLanguageNewJp"].GetInt()] == "en" && !GameController.instance.settingValues["force24h"].GetBool())
            {
                is24Clock = false;
            }
            else
            {
                is24Clock = true;
            }
        });

	}

    public static string[] languagesList;
    public int currentLangIndex = 0;

    private float lastMouseX = 0f;

    public bool isGamepad = false;

    void ClearValues()
    {
        if (instance.testingStory)
        {
            SaveController.ClearValues();
        }
    }

    /// <summary>
    /// Holds the global random state during the New Game Plus shuffle in Awake so it can be put
    /// back afterwards.
    /// </summary>
    private UnityEngine.Random.State oldState;
    public DialogAsset firstDialog;
    public StoryAsset houseBoughtStory;
    private bool lateStart;

    /// <summary>
    /// Most of this runs every frame; the post-processing checks and UpdateStory come last so they
    /// see the flags set above.
    /// </summary>
    void Update()
    {
        if (player != null)
        {
            // With a joystick attached, a left click switches to mouse mode and right-stick
            // movement over 0.1 switches to gamepad; when both happen in one frame the stick check
            // runs second, so gamepad wins. With no joystick it is always false.
            if (player.controllers.joystickCount > 0)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isGamepad = false;
                }
                if (Mathf.Abs(player.GetAxis("Look Vertical")) > 0.1f ||
                    Mathf.Abs(player.GetAxis("Look Horizontal")) > 0.1f)
                {
                    isGamepad = true;
                }
            } else
            {
                isGamepad = false;
            }
        }

        // Under New Game Plus this repeats every frame, so UpdateStory never finds an unfinished
        // story.
        if (isNewGamePlus)
        {
            foreach (SkillAsset item in GameController.instance.skillsList)
            {
                item.isLearned = true;
            }
            foreach(StoryAsset story in instance.storyAssets)
            {
                story.isDone = true;
            }
        }
        // houseBoughtStory has to be assigned whenever isHousePurchased can become true, or this
        // line throws.
        if(isHousePurchased && !houseBoughtStory.isDone)
        {
            RaportStoryDone(houseBoughtStory);
        }

        // LoadingController.instance and QuestionCanvasWindow.instance are assumed to exist in the
        // main menu scene.
        if (SceneManager.GetActiveScene().name == mainMenuSceneName && !LoadingController.instance.isLoading && ngPlusMessagePending)
        {
            ngPlusMessagePending = false;
            QuestionCanvasWindow.instance.OpenConfirmWindow(TranslationController.Gt("New Game Plus"), TranslationController.Gt("New Game Plus Desc"));
        }

        {
            timeSinceOn += Time.unscaledDeltaTime;

            // An auction becomes available only when the player's level reaches unlocksOnLevel and
            // its optional unlock dialog and unlock story are done; IsEventUnlocked then overrides
            // to true. Example: unlocksOnLevel 5 at level 4 gives false unless the event check
            // passes.
            foreach (AuctionAsset asset in auctionsList)
            {
                if (asset.unlocksOnLevel <= PlayerInventory.level)
                {
                    if (asset.unlockAfterDialog == null || asset.unlockAfterDialog.isDone)
                    {
                        if (asset.unlockAfterStory == null || asset.unlockAfterStory.isDone)
                        {
                            asset.isFav = true;
                        } else
                        {
                            asset.isFav = false;
                        }
                    } else
                    {
                        asset.isFav = false;
                    }
                }
                else
                {
                    asset.isFav = false;
                }
                if (asset.IsEventUnlocked())
                {
                    asset.isFav = true;
                }
            }
            
            // Runs once per component, on the first frame outside the main menu; with a loaded
            // profile it calls ForceAchieveNow on every achievement except the five car-theft
            // ones.
            if (lateFirstUpdate)
            {
                if (SceneManager.GetActiveScene().name != mainMenuSceneName)
                {
                    lateFirstUpdate = false;
                    Debug.Log("LATE UPDATE ");
                    if (SaveController.currentProfileId >= 0)
                    {
 
                        foreach (AchievementAsset asset in achievementsList)
                        {
                            if (asset.achievementId == "ACHCAR1" || 			//nie sprawdzam achievementow w tym miejscu, jezeli to sa achievementy dotyczace kradziezy samochodow
                                asset.achievementId == "ACHCAR2" ||				//poniewaz czas wykonywania sie rowniez instrukjci w funkcji Update na to pozwala. Stad fix
                                asset.achievementId == "ACHCAR3" ||
                                asset.achievementId == "ACHCAR4" ||
                                asset.achievementId == "ACHCAR5")
                            {
                                continue;
                            }
                            asset.ForceAchieveNow();
                        }
                    }
                }
            }
            // Repeats the main menu setup one frame after Start, resetting achievements only when
            // no profile is loaded (id -1).
            if (lateStart)
            {
				if (SceneManager.GetActiveScene ().name == mainMenuSceneName && SaveController.currentProfileId == -1) {

					foreach (AchievementAsset ach in GameController.instance.achievementsList) {
						ach.currentProgress = 0;
						ach.achieved = false;
					}


					Cursor.lockState = CursorLockMode.Confined;
					Cursor.visible = true;
				}
                lateStart = false;
            }
            // Each setting is copied to the shared profile every frame, and the profile is written
            // to only when its value differs, so a toggle changed in the options menu takes effect
            // on the next frame.
            if (settingValues["ppSSR"].GetBool())
            {
                if (!mainPostProcessingProfile.screenSpaceReflection.enabled)
                {
                    mainPostProcessingProfile.screenSpaceReflection.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.screenSpaceReflection.enabled)
                {
                    mainPostProcessingProfile.screenSpaceReflection.enabled = false;
                }
            }
            if (settingValues["ppAA"].GetBool())
            {
                if (!mainPostProcessingProfile.antialiasing.enabled)
                {
                    mainPostProcessingProfile.antialiasing.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.antialiasing.enabled)
                {
                    mainPostProcessingProfile.antialiasing.enabled = false;
                }
            }
            if (settingValues["ppAO"].GetBool())
            {
                if (!mainPostProcessingProfile.ambientOcclusion.enabled)
                {
                    mainPostProcessingProfile.ambientOcclusion.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.ambientOcclusion.enabled)
                {
                    mainPostProcessingProfile.ambientOcclusion.enabled = false;
                }
            }
            if (settingValues["ppMB"].GetBool())
            {
                if (!mainPostProcessingProfile.motionBlur.enabled)
                {
                    mainPostProcessingProfile.motionBlur.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.motionBlur.enabled)
                {
                    mainPostProcessingProfile.motionBlur.enabled = false;
                }
            }
            if (settingValues["ppBM"].GetBool())
            {
                if (!mainPostProcessingProfile.bloom.enabled)
                {
                    mainPostProcessingProfile.bloom.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.bloom.enabled)
                {
                    mainPostProcessingProfile.bloom.enabled = false;
                }
            }
            if (settingValues["ppCA"].GetBool())
            {
                if (!mainPostProcessingProfile.chromaticAberration.enabled)
                {
                    mainPostProcessingProfile.chromaticAberration.enabled = true;
                }
            }
            else
            {
                if (mainPostProcessingProfile.chromaticAberration.enabled)
                {
                    mainPostProcessingProfile.chromaticAberration.enabled = false;
                }
            }
            // Called after the auction and settings steps, and on every frame.
            UpdateStory();
        }
    }

    /// <summary>
    /// Only sets the flag; UpdateStory moves on to the next story in list order on a later frame.
    /// </summary>
    public void RaportStoryDone(StoryAsset storyAsset)
    {
        storyAsset.isDone = true;
    }


    /// <summary>
    /// The first unfinished story in storyAssets order; once every story is done it keeps its last
    /// value.
    /// </summary>
    public StoryAsset currentStory;
    /// <summary>
    /// Remembers which story the quest hint list was last refreshed for, so RefreshList runs once
    /// per story change.
    /// </summary>
    private StoryAsset lastRefreshStory;
    private bool lateFirstUpdate = true;
    /// <summary>
    /// Returns early on the main menu and during any minigame other than car stealing. The first
    /// unfinished story in list order is handled and the loop breaks, so the order of storyAssets
    /// is the story order. With no loaded profile and testingStory off, no story is chosen and
    /// currentStory is left unchanged.
    /// </summary>
    private void UpdateStory()
    {
        if (SceneManager.GetActiveScene().name == mainMenuSceneName)
        {
            return;
        }
        if (MinigamesContainer.instance.currentMinigame != null)
        {
            if (MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() == null)
            {
                return;
            }
        }
        foreach (StoryAsset storyAsset in GameController.instance.storyAssets)
        {
            if (!storyAsset.isDone)
            {
                if (SaveController.currentProfileId >= 0 || GameController.instance.testingStory)
                {
                        // A story whose dialog is not auto-shown rings the phone: while carrying
                        // nothing with a mission dialog and no police incoming, always for
                        // tutorials, or more than 3 seconds after loading one of the four named
                        // hub scenes. It rings again on every frame these conditions hold.
                        if (!storyAsset.isAutoShowDialog)
                        {
                        if (SceneManager.GetActiveScene().name != mainMenuSceneName && !LoadingController.instance.isLoading && PlayerController.instance.ufpsController != null && storyAsset.phoneDialog != null && !storyAsset.phoneDialog.isDone && GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isPaused)
                            {
                                if ((!vp_ThiefGrab.holdingSomething && storyAsset.phoneDialog.showOnMission && !PlayerController.instance.isPoliceIncoming) || storyAsset.isTutorial || (Time.timeSinceLevelLoad > 3 && (SceneManager.GetActiveScene().name == "house" || SceneManager.GetActiveScene().name == "pawn" || SceneManager.GetActiveScene().name == "junkyard_done" || SceneManager.GetActiveScene().name == "hideout_scene")))
                                {
                                    PhoneNotifyHud.instance.RingPhone();
                                }
                            }
                        }
                        // Auto-shown stories open the phone window directly, under the same gate
                        // but without the mission branch.
                        if (storyAsset.isAutoShowDialog)
                        {
                            if (SceneManager.GetActiveScene().name != mainMenuSceneName && !LoadingController.instance.isLoading && PlayerController.instance.ufpsController != null && storyAsset.phoneDialog != null && !storyAsset.phoneDialog.isDone && GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isPaused)
                            {
                            if (storyAsset.isTutorial || (Time.timeSinceLevelLoad > 3 && (SceneManager.GetActiveScene().name == "house" || SceneManager.GetActiveScene().name == "pawn" || SceneManager.GetActiveScene().name == "junkyard_done" || SceneManager.GetActiveScene().name == "hideout_scene")))
                            {
                                GameGuiController.instance.OpenPhoneWindow(storyAsset.phoneDialog, false);
                            }
                        }
                        }
                    


                    if(storyAsset.unlockHint != null)
                    {
                        if(!storyAsset.unlockHint.isKnown)
                            storyAsset.unlockHint.Discover(true);
                    }
                    currentStory = storyAsset;
                    if (!currentStory.isTutorial)
                        isDoingTutorial = false;

                    // Only stories without a phone dialog refresh the hint list here; if the gate
                    // fails, for example while loading, lastRefreshStory stays the same and the
                    // refresh is retried on the next frame.
                    if (lastRefreshStory != currentStory)
                    {
                        if (SceneManager.GetActiveScene().name != mainMenuSceneName && !LoadingController.instance.isLoading && PlayerController.instance.ufpsController != null && storyAsset.phoneDialog == null && GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isPaused)
                        {
                            QuestHintHud.instance.RefreshList();
                            lastRefreshStory = currentStory;
                        }
                    }

                    // Makes the story's tutorial known as soon as the story becomes current.
                    if(currentStory.showTutorialAsset != null)
                    {
                        currentStory.showTutorialAsset.isKnown = true;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs before Start, so the settings dictionary built here is ready when Start reads it.
    /// </summary>
    void Awake()
    {
        // For each routine, the waypoint names are collected and each element then takes a random
        // remaining name, which is removed, giving a permutation. Example: names A, B, C; drawing
        // index 1 gives B and leaves A, C. Seeding with a fixed value gives the same permutation
        // on every Awake.
        if (isNewGamePlus)
        {
            oldState = UnityEngine.Random.state;
            UnityEngine.Random.InitState(123);
            foreach (HouseAsset ha in housesAssets)
            {
                foreach (HumanRoutineAsset hra in ha.routines)
                {
                    List<string> waypoints = new List<string>(); 
                    foreach (HumanRoutineAsset.RoutineElement re in hra.routines)
                    {
                        waypoints.Add(re.waypointName);
                    }
                    foreach (HumanRoutineAsset.RoutineElement re in hra.routines)
                    {
                        int waypointId = UnityEngine.Random.Range(0, waypoints.Count);
                        re.ngPlusWaypointName = waypoints[waypointId];
                        waypoints.RemoveAt(waypointId);
                    }
                }
            }
            // Restoring the saved state keeps the fixed seed from affecting random use elsewhere.
            UnityEngine.Random.state = oldState;
        }

        // The static list would otherwise keep entries from the previous scene.
        HackerComputerLaptopTool.hackables.Clear();
        // Rebuilt on each Awake; every default below is used only when PlayerPrefs has no value
        // under that key, and Dictionary.Add throws if a key is added twice.
        settingValues = new Dictionary<string, SettingsElement>();
        AddSetting("postProcessingAA", true);
        AddSetting("postProcessingFSAO", true);
        AddSetting("postProcessingVignette", true);
        AddSetting("postProcessingDOF", true);
        AddSetting("postProcessingSunshafts", true);
        AddSetting("postProcessingBloom", true);
        AddSetting("ppSSR", true);
        AddSetting("ppAA", true);
        AddSetting("ppAO", true);
        AddSetting("ppMB", true);
        AddSetting("ppBM", true);
        AddSetting("ppCA", true);
        AddSetting("force24h", false);
        AddSetting("ngPlusUnlocked", false);

        AddSetting("fov", 60f);
        AddSetting("gameMinimapRotate", true);
        AddSetting("gameModSupport", false);
        AddSetting("gameReverseYPlayer", false);
        AddSetting("gameReverseYVehicle", false);
        // Index into languagesList, checked against its length once languages load in Start.
        AddSetting("gameLanguageNewJp", 0);
        AddSetting("quality", 2);

        AddSetting("vsync", 1);
        AddSetting("fps", 60);
        AddSetting("displayNo", 0);
        AddSetting("waterReflections", false);
        AddSetting("resolutionIsFullscreen", true);
        // -1 keeps the current resolution; any other value indexes Screen.resolutions at the end
        // of Awake.
        AddSetting("resolution", -1);
        

        AddSetting("musicVolume", 1f);
        AddSetting("soundVolume", 1f);

        
        AddSetting("voiceVolume", 0.7f);
        AddSetting("camSpeed", 0.5f);
        AddSetting("camSpeedVehicle", 0.5f);
        AddSetting("camFppCar", true);
        
        if (SceneManager.GetActiveScene().name != mainMenuSceneName)
        {
            foreach (GameObject go in prefabsToSpawnOnAwake)
            {
                Instantiate(go);
            }
        }

        // Applies the stored quality index.
        QualitySettings.SetQualityLevel(GameController.instance.settingValues["quality"].GetInt());

        // Indexes are checked against the resolution count; the current Screen.fullScreen is kept
        // rather than the resolutionIsFullscreen setting.
        if (GameController.instance.settingValues["resolution"].GetInt() != -1 && GameController.instance.settingValues["resolution"].GetInt() < Screen.resolutions.Length)
        {
            Screen.SetResolution(Screen.resolutions[GameController.instance.settingValues["resolution"].GetInt()].width, Screen.resolutions[GameController.instance.settingValues["resolution"].GetInt()].height, Screen.fullScreen);
        }
    }

    /// <summary>
    /// Same search as the overload below, with an empty car name.
    /// </summary>
    public bool CheckIfItemInFav(ItemAsset itemAsset)
    {
        return CheckIfItemInFav(itemAsset, string.Empty);
    }

    /// <summary>
    /// True when any available, unfinished auction lists this item and the entry is either not tied
    /// to a car or tied to a car whose name equals stealableCarName; false when no auction matches.
    /// </summary>
    public bool CheckIfItemInFav(ItemAsset itemAsset, string stealableCarName)
    {
        foreach (AuctionAsset auction in auctionsList)
        {
            if (auction.isFav && !auction.isDone)
            {
                foreach (AuctionAsset.AuctionItem item in auction.items)
                {
                    if (item.itemAsset == itemAsset)
                    {
                        if (item.partFromCar == null || item.partFromCar.name == stealableCarName)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns the stored value, or the given default when the key is missing.
    /// </summary>
    void AddSetting(string key, int value)
    {
        settingValues.Add(key, new SettingsElement(key, PlayerPrefs.GetInt(key, value)));
    }

    void AddSetting(string key, bool value)
    {
        settingValues.Add(key, new SettingsElement(key, GetPlayerPrefsBool(key, value)));
    }

    void AddSetting(string key, float value)
    {
        settingValues.Add(key, new SettingsElement(key, PlayerPrefs.GetFloat(key, value)));
    }

    /// <summary>
    /// Bools are stored as ints: any stored non-zero reads as true, and the default is used only
    /// when the key is absent.
    /// </summary>
    bool GetPlayerPrefsBool(string key, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        if (PlayerPrefs.GetInt(key) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes 1 or 0, the form GetPlayerPrefsBool reads back.
    /// </summary>
    void SetPlayerPrefsBool(string key, bool newValue)
    {
        if (newValue)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    /// <summary>
    /// Each element fills just one nullable field, chosen by the constructor overload. Reading
    /// another type throws InvalidOperationException, e.g. GetInt on the bool setting "ppSSR". The
    /// setters do not clear the other fields.
    /// </summary>
    public class SettingsElement
    {
        public float? floatValue = null;
        public bool? boolValue = null;
        public int? intValue = null;
        public string stringValue = null;
        public string key = string.Empty;

        public SettingsElement(string newKey, bool newValue)
        {
            key = newKey;
            boolValue = newValue;
        }

        public SettingsElement(string newKey, int newValue)
        {
            key = newKey;
            intValue = newValue;
        }

        public SettingsElement(string newKey, float newValue)
        {
            key = newKey;
            floatValue = newValue;
        }

        public SettingsElement(string newKey, string newValue)
        {
            key = newKey;
            stringValue = newValue;
        }

        public bool GetBool()
        {
            return boolValue.Value;
        }

        public float GetFloat()
        {
            return floatValue.Value;
        }

        public string GetString()
        {
            return stringValue;
        }

        public int GetInt()
        {
            return intValue.Value;
        }

        public void SetBool(bool newValue)
        {
            boolValue = newValue;
        }
        public void SetFloat(float newValue)
        {
            floatValue = newValue;
        }
        public void SetString(string newValue)
        {
            stringValue = newValue;
        }
        public void SetInt(int newValue)
        {
            intValue = newValue;
        }
    }

    public Dictionary<string, SettingsElement> settingValues;

    /// <summary>
    /// Copies the values first, then writes each non-null bool, float or int under its key;
    /// stringValue is not written by this loop.
    /// </summary>
    public void SaveSettings()
    {
        Debug.Log("Save settings");
        List<SettingsElement> elementsToSave = new List<SettingsElement>(settingValues.Values);
        for (int i = 0; i < elementsToSave.Count; i++)
        {
            if (elementsToSave[i].boolValue != null)
            {
                SetPlayerPrefsBool(elementsToSave[i].key, elementsToSave[i].boolValue.Value);
            }
            if (elementsToSave[i].floatValue != null)
            {
                PlayerPrefs.SetFloat(elementsToSave[i].key, elementsToSave[i].floatValue.Value);
            }
            if (elementsToSave[i].intValue != null)
            {
                PlayerPrefs.SetInt(elementsToSave[i].key, elementsToSave[i].intValue.Value);
            }
        }
    }

    public static bool hardmode = false;

    /// <summary>
    /// Both markers must appear, otherwise the result is empty. Example: content "a[xy]b" with "["
    /// and "]" gives start 2, end 4 and returns "xy". If the end marker appears only before the
    /// start marker, end is -1 and the result is empty.
    /// </summary>
    public static string GetBetween(string content, string startString, string endString)
    {
        int start = 0;
        int end = 0;
        if (content.Contains(startString) && content.Contains(endString))
        {
            start = content.IndexOf(startString, 0) + startString.Length;
            end = content.IndexOf(endString, start);
            if (end < 0)
            {
                return string.Empty;
            }
            return content.Substring(start, end - start);
        }
        return string.Empty;
    }

    public static bool isFirstRun = true;

    private static GameController _instance;
    /// <summary>
    /// Searches the scene while the cached reference is null, including after the object is
    /// destroyed, since Unity's null check treats destroyed objects as null; it returns null when
    /// no GameController exists.
    /// </summary>
    public static GameController instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(GameController)) as GameController;
            return _instance;
        }
    }

    public enum PlatformTypes
    {
        Steam = 0,
        GOG = 1
    }
}
