/*
 * Builds the main menu scene: first the controllers, then a canvas with a GameGuiController, an
 * empty hud and the main menu window. Inside the menu sit the profile select, new profile, game
 * mode, options and credits windows, each stored in a field of the menu. The question window and
 * the loading screen go directly on the canvas. Toggle, Slider and Dropdown each pair a UI control
 * with its setting element and route the control's value change to it. Options uses them to build
 * four tab pages, of which only graphics starts visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The main menu: profiles, new profile, game mode, options, credits and the question window.
    static void MainMenu()
    {
        Controllers();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Camera>();
        canvas.AddComponent<CanvasGroup>();
        var gui = canvas.AddComponent<GameGuiController>();
        // The hud is a bare CanvasWindow; this scene puts nothing in it.
        gui.hudCanvas = Window<CanvasWindow>(canvas.transform, "Hud");
        var menu = Window<MainMenuCanvasWindow>(canvas.transform, "MainMenu", true);
        gui.mainMenuCanvas = menu;
        Btn(menu.transform, "OpenCredits", "Credits", menu, "OpenCredits", 0, -400);
        Btn(menu.transform, "ExitGame", "Exit", menu, "ExitGame", 200, -400);

        // The profile banner at the top holds the version label and, inside LoggedIn, the
        // profile's name.
        var banner = UI("Profile", menu.transform, 0, 450);
        banner.AddComponent<CanvasGroup>();
        var nameUi = banner.AddComponent<ProfileNameUi>();
        nameUi.vNumber = Label(banner.transform, "Version", "");
        nameUi.logOutContainer = UI("LoggedIn", banner.transform);
        nameUi.profileName = Label(nameUi.logOutContainer.transform, "Name", "");

        var profiles = Window<ProfileSelectCanvasWindow>(menu.transform, "ProfileSelect", true);
        profiles.gameObject.AddComponent<CanvasCustomInput>();
        // Three profile slots with ids 0 to 2, stacked 100 apart at y = 200, 100 and 0.
        for (int i = 0; i < 3; i++)
        {
            var slot = UI("Profile" + i, profiles.transform, 0, 200 - i * 100);
            var psb = slot.AddComponent<ProfileSelectButton>();
            psb.profileId = i;
            psb.profileName = Label(slot.transform, "Name", "");
            // The label is null, so the select button shows no text of its own.
            Btn(slot.transform, "Select", null, psb, "OnSelectProfile");
            // The Remove button sits 300 to the right, and its object is kept in removeButton.
            psb.removeButton = Btn(slot.transform, "Remove", "Remove", psb, "OnRemoveProfile", 300, 0).gameObject;
        }
        menu.profileSelectWindow = profiles;

        var newProfile = Window<NewProfileCanvasWindow>(menu.transform, "NewProfile");
        newProfile.gameObject.AddComponent<CanvasCustomInput>();
        var input = UI("Name", newProfile.transform, 0, 200).AddComponent<InputField>();
        input.textComponent = Label(input.transform, "Text", "");
        newProfile.inputName = input;
        newProfile.okButton = Btn(newProfile.transform, "OK", "Create", newProfile, "OnCreateProfileButton", 0, 0).gameObject;
        Btn(newProfile.transform, "Back", "Back", newProfile, "OnBackButton", 0, -100);
        // The two toggles differ only by flag: Hardmode sets isHardMode, and the NgPlus toggle
        // sets isNewGamePlus.
        Toggle(newProfile.transform, "Hardmode", "Hardmode", 0, 100).isHardMode = true;
        // The New Game Plus toggle is nested two levels deep, inside Row, which sits inside NgPlus
        // at y = 50.
        Toggle(UI("Row", UI("NgPlus", newProfile.transform, 0, 50).transform).transform, "Toggle", "New Game Plus").isNewGamePlus = true;
        menu.newProfileWindow = newProfile;

        var mode = Window<GameModeCanvasWindow>(menu.transform, "GameMode");
        mode.gameObject.AddComponent<CanvasCustomInput>();
        Btn(mode.transform, "Start", "Start", mode, "OnStartButton", 0, 200);
        Btn(mode.transform, "Options", "Options", mode, "OnOptionsButton", 0, 100);
        Btn(mode.transform, "Back", "Back", mode, "OnBackButton", 0, 0);
        Btn(mode.transform, "Exit", "Exit", mode, "OnExitButton", 0, -100);
        menu.gameModeMenuWindow = mode;

        menu.optionsWindow = Options(menu.transform);
        // Options gets its Back button here rather than inside Options().
        Btn(menu.optionsWindow.transform, "Back", "Back", menu.optionsWindow, "OnBackButton", 0, -400);

        var credits = Window<CreditsCanvasWindow>(menu.transform, "Credits");
        credits.gameObject.AddComponent<CanvasCustomInput>();
        Label(credits.transform, "Text", "Real House Robbery", 0, 100);
        // The Close button gets a second persistent listener, the game mode window's OnBackButton,
        // alongside the credits' OnCloseCredits that is passed to Btn.
        Btn(credits.transform, "Close", "Back", credits, "OnCloseCredits").onClick.AddPersistentListener(mode, "OnBackButton");
        menu.creditsWindow = credits;

        // The question window and the loading screen hang on the canvas, not the menu, so they sit
        // outside every menu window.
        Question(canvas.transform);
        LoadingScreen(canvas.transform);
    }

    /// <summary>
    /// Builds the shared question window: a title, a description, OK, and a Cancel button kept in
    /// cancelButton.
    /// </summary>
    static void Question(Transform canvas)
    {
        var q = Window<QuestionCanvasWindow>(canvas, "Question");
        q.titleText = Label(q.transform, "Title", "", 0, 100);
        q.descText = Label(q.transform, "Desc", "", 0, 50);
        Btn(q.transform, "OK", "OK", q, "OnOkayButton", -100, 0);
        q.cancelButton = Btn(q.transform, "Cancel", "Cancel", q, "OnCancelButton", 100, 0).gameObject;
    }

    /// <summary>
    /// Makes a toggle with its label 100 to the right. The element's settingName ties it to a
    /// setting, and every change calls ValueChanged.
    /// </summary>
    static ToggleUiElement Toggle(Transform parent, string name, string label, float x = 0f, float y = 0f, string setting = "")
    {
        var go = UI(name, parent, x, y);
        Localized(go.transform, "Label", label, 100, 0);
        var t = go.AddComponent<Toggle>();
        var e = go.AddComponent<ToggleUiElement>();
        e.settingName = setting;
        t.onValueChanged.AddPersistentListener(e, "ValueChanged");
        return e;
    }

    /// <summary>
    /// Makes a slider with its label on the left and a value label on the right, and routes changes
    /// to ValueChanged.
    /// </summary>
    static void Slider(Transform parent, string name, string label, string setting, float y, float max = 1f)
    {
        var go = UI(name, parent, 0, y);
        Localized(go.transform, "Label", label, -200, 0);
        var s = go.AddComponent<Slider>();
        // Only the maximum is set, so the range runs from Slider's default minimum of 0 up to max.
        // The default of 1 is used for the volumes, and FOV passes 120.
        s.maxValue = max;
        var e = go.AddComponent<SliderUiElement>();
        e.settingName = setting;
        e.valueText = Label(go.transform, "Value", "", 200, 0);
        s.onValueChanged.AddPersistentListener(e, "ValueChanged");
    }

    /// <summary>
    /// Makes a dropdown whose label key is its own name. The caller picks which list it holds
    /// through the flags on the returned element.
    /// </summary>
    static DropDownUiElement Dropdown(Transform parent, string name, float y)
    {
        var go = UI(name, parent, 0, y);
        Localized(go.transform, "Label", name, -200, 0);
        var d = go.AddComponent<Dropdown>();
        d.captionText = Label(go.transform, "Value", "", 200, 0);
        var e = go.AddComponent<DropDownUiElement>();
        d.onValueChanged.AddPersistentListener(e, "OnValueChange");
        return e;
    }

    // Options: tabs for graphics, sound, game and keys; each control keeps its setting.
    static OptionsCanvasWindow Options(Transform parent)
    {
        var o = Window<OptionsCanvasWindow>(parent, "Options");
        o.buttonHighlight = UI("Highlight", o.transform);
        o.optionButtons = new List<GameObject>();
        string[] tabs = { "Graphics", "Sound", "Game", "Keys" };
        for (int i = 0; i < tabs.Length; i++)
            o.optionButtons.Add(Btn(o.transform, tabs[i] + "Tab", tabs[i], o, "On" + (tabs[i] == "Game" ? "Settings" : tabs[i]) + "Button", -400 + i * 200, 400).gameObject);

        // Graphics is the only page left active, so it shows first; the other three pages are
        // hidden below.
        o.graphicsContainer = UI("Graphics", o.transform);
        Dropdown(o.graphicsContainer.transform, "Quality", 200).isQualityLevels = true;
        Dropdown(o.graphicsContainer.transform, "Resolution", 100).isResolution = true;
        Dropdown(o.graphicsContainer.transform, "VSync", 0).isVsync = true;
        Dropdown(o.graphicsContainer.transform, "FPS", -100).isFPS = true;
        Toggle(o.graphicsContainer.transform, "Bloom", "Bloom", 0, -200, "ppBM");

        o.soundContainer = UI("Sound", o.transform);
        o.soundContainer.SetActive(false);
        Slider(o.soundContainer.transform, "Music", "Music volume", "musicVolume", 200);
        Slider(o.soundContainer.transform, "Sound", "Sound volume", "soundVolume", 100);

        o.settingsContainer = UI("Game", o.transform);
        o.settingsContainer.SetActive(false);
        Dropdown(o.settingsContainer.transform, "Language", 200).isLanguage = true;
        Slider(o.settingsContainer.transform, "FOV", "FOV", "fov", 100, 120f);
        // The label key and the setting name are both force24h.
        Toggle(o.settingsContainer.transform, "Clock24", "force24h", 0, 0, "force24h");

        o.keysContainer = UI("Keys", o.transform);
        o.keysContainer.SetActive(false);
        // There is one row per input action at y = 200 - 60i, running from 200 down to -100.
        string[] actions = { "SpecialFunction", "FunctionE", "FunctionC", "FunctionShift", "Up", "Down" };
        for (int i = 0; i < actions.Length; i++)
        {
            var row = UI(actions[i], o.keysContainer.transform, 0, 200 - i * 60);
            Label(row.transform, "Action", actions[i], -200, 0);
            var key = UI("Key", row.transform, 200, 0);
            key.AddComponent<Image>();
            var k = key.AddComponent<KeyButtonUi>();
            k.functionName = actions[i];
            k.alwaysForceOnScreen = true;
            k.keyText = Label(key.transform, "Text", "");
        }
        return o;
    }
}
