/*
 * Builds the story's UI and level objects: the HUDs for calls, goals, hints, done requests and
 * tutorials, the phone window, the houses journal, and the objects that advance the tutorial and
 * home stories. StoryHud makes the tenant timeline prefab and keeps it in a static field, and both
 * the goals HUD and the journal reuse it, so StoryHud must run before Houses. The progressers pick
 * stories by their storyline index, so they depend on the order in which Data.CreateStory creates
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Null until StoryHud runs.
    /// </summary>
    static GameObject tenantPrefab;

    // The story's HUDs: quick calls, goals (story and house), discovered hints, done requests and the tutorial notice.
    static void StoryHud(Transform hud)
    {
        var quick = UI("QuickPhone", hud).AddComponent<QuickPhoneHud>();
        quick.cGroup = quick.gameObject.AddComponent<CanvasGroup>();
        // The quick call HUD starts invisible.
        quick.cGroup.alpha = 0f;
        Sounds(quick);
        Wire(quick);
        tenantPrefab = Engine.Prefab("Tenant");
        var tenant = Wire(tenantPrefab.AddComponent<TenantUiElement>());
        tenant.hourMarker.AddComponent<Image>();
        tenant.timelinePrefab = Engine.Prefab("Hour");
        tenant.timelinePrefab.AddComponent<Image>();
        // One cell per hour of the day, each with a hidden preview holding a text label.
        for (int i = 0; i < 24; i++)
        {
            var hour = UI("Hour" + i, tenant.transform).AddComponent<CursorOverPreviewImage>();
            hour.previewImage = UI("Preview", hour.transform);
            hour.previewImage.SetActive(false);
            Label(hour.previewImage.transform, "Text", "");
        }
        var goals = UI("QuestHintHud", hud).AddComponent<QuestHintHud>();
        goals.canvasGroup = goals.gameObject.AddComponent<CanvasGroup>();
        Wire(goals);
        goals.storyQuestText.gameObject.AddComponent<Animation>();
        goals.houseParanoid.gameObject.AddComponent<Animation>();
        goals.tenantRoutinePrefab = tenantPrefab;
        goals.questUiElementPrefab = Engine.Prefab("Goal");
        Wire(goals.questUiElementPrefab.AddComponent<QuestHintUiElement>());
        var hint = Hud<HintHud>(hud);
        // The hint HUD starts hidden.
        hint.canvasGroup.alpha = 0f;
        Anim(hint.animationContainer, "show");
        Anim(Hud<RequestDoneHud>(hud).gameObject, "show");
        Anim(Hud<TutorialHud>(hud).container, "show");
    }

    // The phone call window over the pause canvas: pages with Next (or SpecialFunction), closes with Back (or FunctionC).
    static GameObject Phone(Transform pause)
    {
        var phone = Wire(Window<PhoneCanvasWindow>(pause, "Phone"));
        phone.gameObject.AddComponent<CanvasCustomInput>();
        // Next calls OnNextDialog and Close calls CloseWindow on the window. The two buttons sit
        // 200 apart below the centre.
        Btn(phone.transform, "Next", "Next", phone, "OnNextDialog", 0, -200);
        Btn(phone.transform, "Close", "Back", phone, "CloseWindow", 200, -200);
        return phone.gameObject;
    }

    // The houses journal (notes tab): locations, their known houses, and the chosen house's photo, tenants and hints by tab.
    static HousesWindow Houses(Transform menu)
    {
        var w = Window<HousesWindow>(menu, "Notes");
        w.infoContainer = UI("Info", w.transform);
        w.lootContainer = UI("Loot", w.transform);
        w.jobsContainer = UI("Jobs", w.transform);
        // Only the Info tab's container starts out visible.
        w.lootContainer.SetActive(false);
        w.jobsContainer.SetActive(false);
        w.tenantsSpot = UI("Tenants", w.infoContainer.transform);
        w.hintSpot = UI("Hints", w.infoContainer.transform);
        // The loot and request spots share the name Hints with the info spot, but each sits under
        // its own container.
        w.lootSpot = UI("Hints", w.lootContainer.transform);
        w.requestSpot = UI("Hints", w.jobsContainer.transform);
        string[] names = { "Info", "Loot", "Jobs" };
        var tabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Handler names are built from the tab names (OnSelectInfoTab, OnSelectLootTab,
            // OnSelectJobsTab), with the tabs at x = -200, 0 and 200.
            tabs[i] = Btn(w.transform, names[i] + "Tab", null, w, "OnSelect" + names[i] + "Tab", -200 + i * 200, 300).gameObject;
            Label(tabs[i].transform, "Text", "");
        }
        w.infoButtonTab = tabs[0];
        w.lootButtonTab = tabs[1];
        w.jobsButtonTab = tabs[2];
        Btn(w.transform, "Favourite", "Mark", w, "ToggleMarkAsFav", 300, 400);
        w.scrollRect = UI("Scroll", w.transform).AddComponent<ScrollRect>();
        w.houseTenantPrefab = tenantPrefab;
        w.houseButtonPrefab = Engine.Prefab("House");
        var house = w.houseButtonPrefab.AddComponent<HouseButton>();
        // The house buttons and location buttons both point back at the journal.
        house.listParent = w.gameObject;
        w.houseButtonPrefab.AddComponent<Button>().onClick.AddPersistentListener(Wire(house), "Select");
        w.houseLocationPrefab = Engine.Prefab("Location");
        var location = w.houseLocationPrefab.AddComponent<HouseCategoryButton>();
        location.parentWindow = w.gameObject;
        w.houseLocationPrefab.AddComponent<Button>().onClick.AddPersistentListener(Wire(location), "OnButtonPress");
        w.hintPrefab = Engine.Prefab("Hint");
        // hintText is private on the element, so Data.Set assigns the label to it.
        Data.Set(Wire(w.hintPrefab.AddComponent<HouseHintElement>()), "hintText", Label(w.hintPrefab.transform, "Text", ""));
        return Wire(w);
    }

    // The tutorial stories' checkers (a watch taken, the front door reached at that spot): in the player's home, and in
    // neighborhood1 at 12 Birch Lane's front door.
    static GameObject StoryTutorial(Vector3 frontDoor)
    {
        var root = new GameObject("Story");
        var s = Data.storyline;
        var watch = Add<PickUpStoryProgresser>(root, "TakeWatch");
        // storyline[0] is Vinny's call, which completes when the watch is picked up.
        watch.storyAsset = s[0];
        watch.itemsAsset = new[] { Data.items.Find(i => i.name == "Watch") };
        var door = Add<PositionStoryProgresser>(root, "FrontDoor");
        // storyline[1] is Front door, which completes when the player enters the trigger at
        // frontDoor.
        door.storyAsset = s[1];
        door.transform.position = frontDoor;
        door.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return root;
    }

    // The story's checkers in the player's home (the tutorial's, level 2) and the garage cutscene.
    static void StoryHome()
    {
        var root = StoryTutorial(new Vector3(-3f, 1f, -8f));
        var s = Data.storyline;
        var level = Add<LevelStoryProgresser>(root, "Level");
        // storyline[2] is The plan, reached at level 2. storyline[3], Boom, drives the garage
        // cutscene below.
        level.storyAsset = s[2];
        level.requiredLevel = 2;
        var boom = Add<CutsceneMinigame>(root, "Garage");
        boom.cutsceneType = CutsceneMinigame.CutsceneTypes.Boom;
        boom.runOnStory = s[3];
        boom.hasOwnCamera = true;
        boom.transform.position = new Vector3(8f, 1f, -2f);
        boom.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        boom.container = UI("Cutscene", boom.transform);
        // The cutscene container, with its own camera, stays hidden until the cutscene runs.
        boom.container.SetActive(false);
        boom.camera = boom.container.AddComponent<Camera>();
        boom.container.AddComponent<EndMinigameAnimationEvent>();
        // One second into the boom clip, the event calls EndMinigame, which the
        // EndMinigameAnimationEvent added above handles.
        Anim(boom.container, "boom").clip.AddEvent(new AnimationEvent { time = 1f, functionName = "EndMinigame" });
        Label(boom.container.transform, "Caption", "The garage blows up!");
    }
}
