/*
 * Builds in code the objects every gameplay scene holds. Gameplay makes the shared controllers,
 * adds the game-state, weather and player controllers, calls Player, Gui and the other builders in
 * turn, and returns the controllers' root. Most UI comes from three helpers. Window and Hud make a
 * RectTransform child with the component on it. Wire then fills that component's empty public UI
 * fields by reflection, with children named after the fields. Any line that reads such a field
 * (tutorial.nextTutorialButton, hud.minimap, info.reqItemText) needs Wire to have run on that
 * component first. Anim gives Animation components named clips, so code that plays a clip by name
 * finds one.
 */
using System;
using System.Reflection;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // What every gameplay scene holds: the controllers, the clock and sky, the player and the HUD and pause canvases.
    static GameObject Gameplay()
    {
        var root = Controllers();
        // Pausing and game over are play's: the main menu and the logo hold no GameStatesController, so Esc there does nothing.
        var states = Add<GameStatesController>(root, "GameStatesController");
        // The post is an Animation with a single "game over" clip, which Anim also makes its
        // default clip.
        states.gameOverPost = Anim(UI("GameOverPost", states.transform), "game over").gameObject;
        states.gameOverPost.SetActive(false);
        var weather = Add<WeatherController>(root, "WeatherController");
        weather.tenkoku = Add<TenkokuModule>(root, "Tenkoku");
        var pc = Add<PlayerController>(root, "PlayerController");
        // Fills each unset GameObject field of the player controller whose name contains "Sound"
        // with the one shared sound prefab.
        Sounds(pc);
        // Data.tutorials is read by position, as in Controllers (2 and 3 there, 4 here), so
        // reordering that list changes which tutorial each controller gets.
        pc.policePursuitTutorial = Data.tutorials[4];
        Player();
        Gui();
        Minigames();
        Van();
        Cars(pc);
        return root;
    }

    // The player: UFPS's body, input and camera with the game's subclasses, the hands and the tools.
    static void Player()
    {
        // The event handler is attached as the object is made, before any of the other vp_
        // components are added.
        var p = new GameObject("ThiefPlayer", typeof(vp_FPPlayerEventHandler));
        p.tag = "Player";
        p.layer = LayerMask.NameToLayer("LocalPlayer");
        p.transform.position = new Vector3(0f, 0f, 0f);
        // The body stands at the origin with the controller's centre one unit above its feet.
        p.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        p.AddComponent<AudioListener>();
        p.AddComponent<vp_FPController>();
        p.AddComponent<vp_ThiefInput>();
        var interact = p.AddComponent<vp_ThiefInteractManager>();
        interact.grabAnimationName = "Grab";
        p.AddComponent<vp_SimpleCrosshair>().m_ImageCrosshair = new Texture2D(8, 8);
        p.AddComponent<vp_FPWeaponHandler>();
        p.AddComponent<vp_PlayerInventory>();
        var inventory = p.AddComponent<PlayerInventory>();
        inventory.backPackSkills = new System.Collections.Generic.List<SkillAsset> { Data.backpackSkill };
        inventory.apprisalSkill1 = Data.appraisalSkills[0];
        inventory.apprisalSkill2 = Data.appraisalSkills[1];
        inventory.apprisalSkill3 = Data.appraisalSkills[2];
        inventory.apprisalSkill4 = Data.appraisalSkills[3];
        p.AddComponent<PlayerAnimationScript>();
        var cam = Child(p.transform, "FPSCamera", 0f, 1.7f, 0f).AddComponent<vp_FPCamera>();
        cam.gameObject.AddComponent<Camera>();
        // WeaponCamera is a child of the FPS camera, so it moves and turns with it.
        var weaponCam = Add<Camera>(cam.gameObject, "WeaponCamera");
        weaponCam.gameObject.AddComponent<ZoomPostprocessingController>();
        interact.weaponCamera = weaponCam;
        var light = Add<Light>(cam.gameObject, "Flashlight");
        light.enabled = false;
        light.gameObject.AddComponent<FlashlightObject>();
        // Both night-vision effects are added to the camera but start disabled.
        var nv = cam.gameObject.AddComponent<NightVisionPostprocessingController>();
        nv.amplify = cam.gameObject.AddComponent<AmplifyColorBase>();
        nv.grain = cam.gameObject.AddComponent<AmplifyBloom.AmplifyBloomEffect>();
        nv.amplify.enabled = nv.grain.enabled = false;
        // Each pass appends one Animation to interact.handAnimations, so after the loop it holds
        // the left then the right arms. handMesh is overwritten each pass and ends as the right
        // arms. The Resize reads Length, so handAnimations must already be a non-null array.
        foreach (string hand in new[] { "LeftHand", "RightHand" })
        {
            var h = Add<FppHandController>(cam.gameObject, hand);
            h.isLeft = hand == "LeftHand";
            // The first name, FPArms_Unarmed_Idle, becomes the default clip.
            var arms = Anim(UI("Arms", h.transform), "FPArms_Unarmed_Idle", "FPArms_Unarmed_Sprint", "FPArms_Unarmed_Throw", "hold phone", "hide phone", "hold brick", "Grab", "GrabDoor");
            Array.Resize(ref interact.handAnimations, interact.handAnimations.Length + 1);
            interact.handAnimations[^1] = arms;
            interact.handMesh = arms.gameObject;
            h.phoneItem = UI("Phone", h.transform);
            h.brickItem = UI("Brick", h.transform);
        }
        string[] tools = { "1Flashlight", "2NightVision", "3Binoculars" };
        // Each tool is an inactive vp_FPWeapon child of the camera, named as listed.
        foreach (string tool in tools)
        {
            var w = Add<vp_FPWeapon>(cam.gameObject, tool);
            w.gameObject.SetActive(false);
        }
    }

    // An Animation with a one-second clip under each name, as the model's animations are.
    static Animation Anim(GameObject go, params string[] clips)
    {
        var a = go.AddComponent<Animation>();
        // Every clip is legacy and moves the object's Transform from 0 to 1 over one second. Only
        // the first clip is set as a.clip, so Anim(go, "show") makes "show" the default.
        foreach (string name in clips)
        {
            var clip = new AnimationClip { name = name, legacy = true };
            clip.SetCurve("", typeof(Transform), "x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            a.AddClip(clip, name);
            if (a.clip == null) a.clip = clip;
        }
        return a;
    }

    // Fills a component's unset UI references with children named after the fields, as the scene file links them.
    static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only public instance fields declared in the game's own assembly are filled, so
            // fields inherited from Unity's types are left alone. Fields named "...Prefab" are
            // skipped; Items sets itemButtonPrefab itself for this reason. A field already holding
            // a live UnityEngine.Object is kept, so a second Wire call changes nothing.
            if (f.DeclaringType.Assembly != typeof(PlayerController).Assembly || f.Name.EndsWith("Prefab") || f.GetValue(c) as UnityEngine.Object != null) continue;
            // A GameObject field gets a bare child. Graphic, Selectable, CanvasGroup, ScrollRect
            // and Animation fields get a child carrying that component. A RectTransform field gets
            // the child's transform. For example, a Button field dropButton becomes a child
            // "dropButton" with a Button. Fields of other types stay unset.
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, UI(f.Name, c.transform));
            else if (typeof(Graphic).IsAssignableFrom(f.FieldType) || typeof(Selectable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(CanvasGroup) || f.FieldType == typeof(ScrollRect) || f.FieldType == typeof(Animation) || f.FieldType == typeof(RectTransform))
                f.SetValue(c, f.FieldType == typeof(RectTransform) ? UI(f.Name, c.transform).transform : UI(f.Name, c.transform).AddComponent(f.FieldType));
        }
        return c;
    }

    static T Hud<T>(Transform parent, string name = null) where T : Component
    {
        // The child takes the type's name unless one is given. Its CanvasGroup is one of the
        // groups Host.Visible checks, so setting its alpha to 0.01 or less drops its texts from
        // the screen dump.
        var go = UI(name ?? typeof(T).Name, parent);
        go.AddComponent<CanvasGroup>();
        go.AddComponent<Image>();
        return Wire(go.AddComponent<T>());
    }

    // The pause canvas: the menu tabs (items, skills, notes, options) and the windows that the game opens over it.
    static PauseCanvasWindow Pause(Transform canvas)
    {
        var pause = Window<PauseCanvasWindow>(canvas, "Pause");
        var menu = pause.pauseMenuContainer = UI("Menu", pause.transform);
        var tabs = menu.AddComponent<MenuTabsController>();
        string[] names = { "Items", "Skills", "Notes", "Options" };
        pause.itemsWindow = Items(menu.transform);
        pause.skillsWindow = Skills(menu.transform);
        pause.notesWindow = Houses(menu.transform);
        pause.optionsWindow = Options(menu.transform);
        Btn(pause.optionsWindow.transform, "MainMenu", "Main menu", pause.optionsWindow, "OnChangeProfileButton", -200, -300);
        Btn(pause.optionsWindow.transform, "LoadCheckpoint", "Load checkpoint", pause.optionsWindow, "OnLoadCheckpointButton", 0, -300);
        Btn(pause.optionsWindow.transform, "Quit", "Exit", pause.optionsWindow, "OnExitButton", 200, -300);
        // This array must list the windows in the same order as names. Pass i pairs names[i] with
        // windows[i]. For i = 2 that makes "NotesTab", labelled "Notes", at x = -300 + 2*200 =
        // 100, y 450; it calls pause.OnNotesButton and switches to the notes window.
        CanvasWindow[] windows = { pause.itemsWindow, pause.skillsWindow, pause.notesWindow, pause.optionsWindow };
        for (int i = 0; i < names.Length; i++)
        {
            tabs.tabs.Add(windows[i].gameObject);
            tabs.tabButtons.Add(Btn(menu.transform, names[i] + "Tab", names[i], pause, "On" + names[i] + "Button", -300 + i * 200, 450).gameObject);
        }
        var tutorial = Wire(Window<TutorialCanvasWindow>(pause.transform, "Tutorial"));
        // The Next and Previous buttons sit inside the children that Wire made for the tutorial's
        // button fields.
        Btn(tutorial.nextTutorialButton.transform, "Button", "Next", tutorial, "NextTutorial");
        Btn(tutorial.prevTutorialButton.transform, "Button", "Previous", tutorial, "PrevTutorial");
        Btn(tutorial.transform, "Close", "Back", tutorial, "CloseWindow");
        pause.tutorialWindowContainer = tutorial.gameObject;
        pause.dialogWindowContainer = Phone(pause.transform);
        pause.travelWindowContainer = TravelWindow(pause.transform);
        // The summary window goes under the root canvas, not under the pause window; Gui copies
        // the same object into gui.summaryWindowContainer.
        pause.summaryWindowContainer = SummaryWindow(canvas);
        pause.shopWindowContainer = ShopWindow(pause.transform);
        pause.houseRipoffShopWindowContainer = RipoffWindow(pause.transform);
        pause.newHintNotificationIcon = UI("NewHint", pause.transform);
        pause.skillPointsNotificationIcon = UI("SkillPoints", pause.transform);
        pause.hintForumWindow = Forum(pause.transform, "HintForum", false);
        pause.ratForumWindow = Forum(pause.transform, "JobsForum", true);
        pause.toolsShopWindowContainer = ToolsShop(pause.transform);
        pause.auctionWindowContainer = Auctions(pause.transform);
        pause.itemSelectWindowContainer = ItemSelect(pause.transform);
        pause.storageWindowContainer = Storage(pause.transform);
        Website(pause);
        return pause;
    }

    static ItemsCanvasWindow Items(Transform parent)
    {
        var items = Wire(Window<ItemsCanvasWindow>(parent, "Items"));
        // Wire at 404 skipped this field because of its "Prefab" suffix, so it is set here. Each
        // item button then calls Select on its own ItemUiButton.
        items.itemButtonPrefab = Engine.Prefab("ItemButton");
        Wire(items.itemButtonPrefab.AddComponent<ItemUiButton>());
        items.itemButtonPrefab.AddComponent<Button>().onClick.AddPersistentListener(items.itemButtonPrefab.GetComponent<ItemUiButton>(), "Select");
        items.quickslotButton.onClick.AddPersistentListener(items, "QuickSlotItem");
        items.dropButton.onClick.AddPersistentListener(items, "DropItem");
        // holdButton is a GameObject field, so a Button is added. quickslotButton and dropButton
        // already received their Button components from Wire.
        items.holdButton.AddComponent<Button>().onClick.AddPersistentListener(items, "HoldItem");
        return items;
    }

    static SkillsCanvasWindow Skills(Transform parent)
    {
        var skills = Wire(Window<SkillsCanvasWindow>(parent, "Skills"));
        skills.learnSkillButton.AddComponent<Button>().onClick.AddPersistentListener(skills, "OnSkillLearn");
        var point = Engine.Prefab("SkillPoint");
        foreach (SkillAsset skill in Data.skills)
        {
            // skillButtons.Count grows by one each pass, so the buttons stack 100 apart: the first
            // at y 300, the second at 200, and so on. A null label and target give no text child
            // and no listener here.
            var b = Btn(skills.transform, skill.name, null, null, null, 0, 300 - skills.skillButtons.Count * 100);
            b.gameObject.AddComponent<CanvasGroup>();
            b.gameObject.AddComponent<Image>();
            var sb = Wire(b.gameObject.AddComponent<SkillUiButton>());
            sb.skillAsset = skill;
            sb.requiredSkillPointPrefab = point;
            // The click passes this skill's SkillUiButton to OnSkillButton; all skill buttons
            // share the one SkillPoint prefab.
            b.onClick.AddPersistentListener(skills, "OnSkillButton", sb);
            skills.skillButtons.Add(b.gameObject);
        }
        return skills;
    }

    // The HUD canvas and the pause canvas with its windows.
    static void Gui()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<CanvasGroup>();
        var gui = canvas.AddComponent<GameGuiController>();
        // Only the HUD window is made active; every other Window here starts inactive.
        var hudCanvas = Window<CanvasWindow>(canvas.transform, "Hud", true);
        hudCanvas.isOpenedAtStart = true;
        gui.hudCanvas = hudCanvas;
        gui.mainMenuCanvas = Window<CanvasWindow>(canvas.transform, "MainMenu");
        // The HUD's parts sit under PlayerHudController, which fades them while paused, loading or in a cutscene. Beside it
        // stay what shows over the pause windows (the tool wheel that the items open, the story's goals and the hints that the
        // forum reveals) and the minigames' screens, which the game puts on the HUD canvas.
        var hud = gui.playerHundController = Hud<PlayerHudController>(hudCanvas.transform, "PlayerHud");
        // PlayerHudController's UI fields, such as minimap, now exist as children made by Hud's
        // Wire call.
        hud.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        hud.cursorSpeed = 800f;
        Hud<MiniMap>(hud.minimap.transform);
        Hud<CashHud>(hud.transform);
        Hud<ExpHud>(hud.transform);
        Hud<NoiseHud>(hud.transform);
        Label(Hud<LightVisiblityHud>(hud.transform).visibleAlarm.transform, "Text", "");
        Hud<DetectionHud>(hud.transform);
        Hud<TimeHud>(hud.transform);
        var info = Hud<InfoCursorHud>(hud.transform);
        // The wired text and image are moved into their wired containers; passing false keeps
        // their local placement.
        foreach (Graphic g in new Graphic[] { info.reqItemText, info.reqItemImage }) g.transform.SetParent(info.reqItemContainer.transform, false);
        foreach (Graphic g in new Graphic[] { info.reqSkillText, info.reqSkillImage }) g.transform.SetParent(info.reqSkillContainer.transform, false);
        // keyButton and keyButton2 are GameObject fields, so each gets its Image, KeyButtonUi and
        // two labels here.
        foreach (GameObject key in new[] { info.keyButton, info.keyButton2 })
        {
            key.AddComponent<Image>();
            key.AddComponent<KeyButtonUi>().keyText = Label(key.transform, "Text", "");
            key.GetComponent<KeyButtonUi>().holdText = Label(key.transform, "Hold", "");
        }
        Hud<LevelUpHud>(hud.transform).levelUp.AddComponent<Animation>();
        Hud<SpaceBottomHud>(hud.transform);
        var message = Engine.Prefab("Message");
        message.AddComponent<RectTransform>();
        Anim(message, "show");
        // One message prefab serves both NewStolenHud and SuspiciousnessInfoHud below.
        message.AddComponent<AutodestructParticleSystem>().counter = 300f;
        message.AddComponent<SuspiciousnessElement>().messageText = Label(message.transform, "Text", "");
        Hud<NewStolenHud>(hud.transform).textPrefab = message;
        Hud<SuspiciousnessInfoHud>(hud.transform).textPrefab = message;
        var indicators = Hud<IndicatorsHud>(hud.transform);
        var indicator = Engine.Prefab("Indicator");
        indicator.AddComponent<RectTransform>();
        Wire(indicator.AddComponent<Indicator>());
        Label(indicator.transform, "Text", "");
        // All three indicator prefab fields point to the same object.
        indicators.indicatorPrefab = indicators.policeIndicatorPrefab = indicators.itemIndicatorPrefab = indicator;
        Hud<PhoneNotifyHud>(hud.transform).container.AddComponent<Animator>();
        Hud<HintableNotificationHud>(hud.transform);
        StoryHud(hudCanvas.transform);
        var wheel = Hud<CircleUiController>(hudCanvas.transform, "ToolWheel");
        wheel.circle = wheel.gameObject.AddComponent<Xamin.CircleSelector>();
        wheel.circle.segments = new GameObject[4];
        // Slot i gets slotId i, and its click calls OnButton(i + 1); for example, Slot0 calls
        // OnButton1.
        for (int i = 0; i < 4; i++)
        {
            wheel.circle.segments[i] = UI("Slot" + i, wheel.transform);
            wheel.circle.segments[i].AddComponent<CircleUIElement>().slotId = i;
            wheel.circle.segments[i].AddComponent<Button>().onClick.AddPersistentListener(wheel, "OnButton" + (i + 1));
        }
        var console = Hud<ConsoleHud>(hud.transform);
        console.iField = UI("Input", console.transform).AddComponent<InputField>();
        console.iField.textComponent = Label(console.iField.transform, "Text", "");

        // The pause canvas must be built before its summary container can be shared with gui on
        // the next line.
        gui.pauseCanvas = Pause(canvas.transform);
        gui.summaryWindowContainer = gui.pauseCanvas.summaryWindowContainer;
        gui.gameOverCanvas = Window<GameOverCanvasWindow>(canvas.transform, "GameOver");
        Label(gui.gameOverCanvas.transform, "Reason", "", 0, 100);
        Btn(gui.gameOverCanvas.transform, "Retry", "Load checkpoint", gui.gameOverCanvas, "LoadCheckpoint", -100, 0);
        Btn(gui.gameOverCanvas.transform, "Exit", "Main menu", gui.gameOverCanvas, "ExitToMenu", 100, 0);
        var category = Engine.Prefab("CategoryButton");
        category.AddComponent<RectTransform>();
        Label(category.transform, "Text", "");
        gui.itemCategoryButtonPrefab = category.AddComponent<ItemCategoryButton>();
        category.AddComponent<Button>().onClick.AddPersistentListener(gui.itemCategoryButtonPrefab, "OnButtonPress");
        Question(canvas.transform);
        // Built last, the save icon and the loading screen become the canvas's last children,
        // which Unity's UI draws over the earlier ones.
        LoadingScreen(canvas.transform);
    }
}
