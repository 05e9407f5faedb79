using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The scene setups: what each of the game's scenes holds, built in code, and the pieces they share.
public static partial class Scenes
{
    public const string First = "logo";

    public static void Register()
    {
        LanguageTable.path = System.IO.Path.Combine(AppContext.BaseDirectory, "Localization.json");
        // The sound prefab is dropped, so Sounds builds a new one for this run.
        sound = null;
        // Data comes first: the item sounds below and every scene setup read it.
        Data.Create();
        foreach (ItemAsset item in Data.items) Sounds(item.itemPrefab.GetComponent<ItemObject>());
        // The project's Script Execution Order: the player's input is read first in the frame (so E that leaves a minigame does only that).
        Engine.ExecutionOrder[typeof(vp_ThiefInput)] = -100;
        // These names are the ones LoadScene and Host.Start compare against. The three heist maps
        // share one setup, told apart by name.
        Engine.RegisterScene("logo", Logo);
        Engine.RegisterScene("mainmenu", MainMenu);
        Engine.RegisterScene("house", House);
        Engine.RegisterScene("neighborhood1", () => Heist("neighborhood1"));
        Engine.RegisterScene("neighborhood2", () => Heist("neighborhood2"));
        Engine.RegisterScene("factory", () => Heist("factory"));
        Engine.RegisterScene("pawn", Pawn);
        Engine.RegisterScene("junkyard_done", Junkyard);
        Engine.RegisterScene("hideout_scene", Hideout);
    }

    // Objects every scene holds: the controllers the game finds with FindObjectOfType.
    static GameObject Controllers()
    {
        var root = new GameObject("Controllers");
        // Host.Click builds its pointer event on EventSystem.current.
        new GameObject("EventSystem", typeof(EventSystem));
        var gc = Add<GameController>(root, "GameController");
        gc.mainPostProcessingProfile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        gc.storyAssets.AddRange(Data.stories);
        gc.tutorialAssets.AddRange(Data.tutorials);
        gc.skillsList.AddRange(Data.skills);
        gc.itemAssets.AddRange(Data.items);
        gc.achievementsList.AddRange(Data.achievements);
        gc.itemCategoryAssets.AddRange(Data.categories);
        gc.expCurve = Data.expCurve;
        gc.lightVisibilityCurve = Data.lightCurve;
        // The first three Data.items become the lockpick, flashlight and night vision assets, so
        // their order matters.
        gc.lockpickAsset = Data.items[0];
        gc.flashlightAsset = Data.items[1];
        gc.nightvisionAsset = Data.items[2];
        gc.houseBoughtStory = Data.houseBoughtStory;
        gc.housesAssets.AddRange(Data.houses);
        gc.housesLocationAssets.AddRange(Data.locations);
        gc.sleepStoryAsset = Data.sleepStory;
        gc.sleepStoryAsset2 = Data.sleepStory2;
        // Tutorials are taken by index, as in Gameplay.
        gc.bigItemTutorial = Data.tutorials[2];
        gc.carAlarmTutorial = Data.tutorials[3];
        TravelAssets(gc);
        Sounds(gc);
        HomeData(gc);
        CarAssets(gc);
        var tc = Add<TranslationController>(root, "TranslationController");
        tc.uiLocalizedList.AddRange(Data.texts.Values);
        tc.waypointsList.AddRange(Data.waypoints);
        Add<SaveController>(root, "SaveController");
        var mc = Add<MinigamesContainer>(root, "MinigamesContainer");
        mc.minigamesCamera = Add<Camera>(mc.gameObject, "MinigamesCamera");
        mc.minigamesCamera.tag = "MainCamera";
        mc.minigamesCamera.orthographic = true;
        // The minigames camera is tagged MainCamera but starts inactive.
        mc.minigamesCamera.gameObject.SetActive(false);
        Add<SteamController>(root, "SteamController");
        // The legacy key table's bindings that the HUD shows (the tutorial's key, as the Rewired map binds it).
        Add<InputController>(root, "InputController").keyBindings.Add(new InputController.KeyBindingItem { action = "Tutorial", key = "T", secondaryKey = "" });
        return root;
    }

    // The loading screen, with the save icon beside it.
    static void LoadingScreen(Transform canvas)
    {
        var save = UI("SaveIcon", canvas);
        save.AddComponent<SaveHud>();
        // The save clip is empty and marked legacy, as Animation needs.
        save.AddComponent<Animation>().clip = new AnimationClip { name = "save", legacy = true };
        var loading = UI("Loading", canvas);
        loading.AddComponent<CanvasGroup>();
        var lc = loading.AddComponent<LoadingController>();
        lc.loadingBackground = UI("Background", loading.transform);
        lc.tutorialNameText = Label(lc.loadingBackground.transform, "TipTitle", "");
        lc.tutorialDescText = Label(lc.loadingBackground.transform, "TipText", "");
        lc.loadingProgress = Label(lc.loadingBackground.transform, "Progress", "");
        lc.tutorialImage = UI("TipImage", lc.loadingBackground.transform).AddComponent<Image>();
    }

    // Every sound a component plays is one sound object: an AudioSource that removes itself, as the game's sound prefabs.
    static void Sounds(Component c)
    {
        // The prefab is built once per run and shared by every component given to Sounds.
        if (sound == null)
        {
            sound = Engine.Prefab("Sound");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<AudioSourceController>();
            sound.AddComponent<AutodestructParticleSystem>().counter = 200f;
        }
        // Only public GameObject fields that are still empty and whose name holds "Sound"
        // (case-sensitive) are filled: successSound is filled, soundObject is not.
        foreach (var f in c.GetType().GetFields())
            if (f.FieldType == typeof(GameObject) && f.Name.Contains("Sound") && f.GetValue(c) as Object == null) f.SetValue(c, sound);
    }

    static GameObject sound;

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        // Not keeping the world position puts the child at its parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static GameObject UI(string name, Transform parent, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // x and y are local to the parent.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static Text Label(Transform parent, string name, string text, float x = 0f, float y = 0f)
    {
        var t = UI(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button with its label; a click calls the target's method, as the scene's persistent calls do.
    static Button Btn(Transform parent, string name, string label, Object target, string method, float x = 0f, float y = 0f, object argument = null)
    {
        var go = UI(name, parent, x, y);
        var b = go.AddComponent<Button>();
        // A null label leaves the button without text, and a null target adds no call.
        if (label != null) Localized(go.transform, "Text", label);
        if (target != null) b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    // A label whose text comes from the language table, as LocalizedUIText shows it.
    static Text Localized(Transform parent, string name, string key, float x = 0f, float y = 0f)
    {
        // The label shows the key itself until LocalizedUIText sets the translation.
        var t = Label(parent, name, key, x, y);
        t.gameObject.AddComponent<LocalizedUIText>().soText = Data.Text(key);
        return t;
    }

    static T Window<T>(Transform parent, string name, bool active = false) where T : CanvasWindow
    {
        var go = UI(name, parent);
        // The object is made inactive before T is added, so in Unity T's Awake waits until the
        // window is first opened.
        go.SetActive(active);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<T>();
    }
}
