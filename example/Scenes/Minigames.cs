/*
 * Builds one prefab per minigame type and registers each in MinigamesContainer.instance with its
 * optional tool. It then adds a HUD prefab where a minigame has one and wires each minigame's own
 * controls: the safe's three checks, the alarm's six pins with their cables, and the glass
 * cutter's private fields. Minigame makes and registers the controller, and MinigameUi attaches
 * the HUD. Data supplies the tool items and the reflection-based setter.
 */
using UnityEngine;

public static partial class Scenes
{
    // The minigames MinigamesContainer starts (locks, safe, hacking, alarm cables, the glass knife): prefabs with their HUDs.
    static void Minigames()
    {
        MinigameUi<SimpleLockpickHud>(Minigame<LockpickObvController>(MinigamesContainer.MinigameTypes.LockSimple));
        // The hard lock is paired with Data.items[0], the Lockpick.
        MinigameUi<StandardLockpickHud>(Minigame<LockpickObvController>(MinigamesContainer.MinigameTypes.LockHard, Data.items[0]));
        var safe = MinigameUi<SafeMinigameHud>(Minigame<SafeMinigameController>(MinigamesContainer.MinigameTypes.Safe));
        for (int i = 0; i < 3; i++)
        {
            // Each of the three checks gets a container offset by i * 50, a mark and a number
            // label, added at matching indices.
            safe.checkContainers.Add(UI("Check" + i, safe.transform, i * 50));
            safe.checkMarks.Add(UI("Mark", safe.checkContainers[i].transform));
            safe.numbers.Add(Label(safe.checkContainers[i].transform, "Number", "").gameObject);
        }
        // Hacking gets no HUD prefab.
        Minigame<PipeMiniGameController>(MinigamesContainer.MinigameTypes.Hacking);
        var alarm = Minigame<AlarmCablesMinigameController>(MinigamesContainer.MinigameTypes.AlarmCables);
        MinigameUi<MinigameHud>(alarm);
        alarm.materials = new[] { new Material(Shader.Find("Standard")) };
        alarm.sparksPrefab = alarm.pullPrefab = sound;
        alarm.armed = Localized(alarm.transform, "Armed", "Armed").gameObject;
        alarm.alarmedPoliceText = Localized(alarm.transform, "Alarmed", "Alarm notified the police!").gameObject;
        for (int i = 0; i < 6; i++)
        {
            var pin = Add<AlarmCablesPin>(alarm.gameObject, "Pin" + i);
            pin.gameObject.layer = LayerMask.NameToLayer("Minigames");
            // The six pins are stacked 0.08 apart, going down from y = 0.2 to y = -0.2.
            pin.transform.localPosition = new Vector3(0f, 0.2f - i * 0.08f, 0f);
            pin.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.05f, 0.05f);
            pin.powerCable = Cable(pin, "Power");
            pin.otherCable = Cable(pin, "Other");
        }
        var glass = Minigame<CuttingGlassMinigameController>(MinigamesContainer.MinigameTypes.GlassKnife, Data.glassKnife);
        glass.gameObject.AddComponent<AudioSource>();
        // These fields are private on the controller, so Data.Set writes them by reflection.
        Data.Set(glass, "cuttingKnife", Child(glass.transform, "Knife").AddComponent<MoveToMouse>().transform);
        Child(glass.transform, "Cut").AddComponent<CuttingLineController>();
        Data.Set(glass, "winAnimation", Anim(Child(glass.transform, "Glass"), "win"));
        Data.Set(glass, "glassDurabulity", 0.02f);
    }

    static GameObject Cable(Component pin, string name)
    {
        var cable = new GameObject(name);
        cable.transform.SetParent(pin.transform, false);
        Anim(Add<SkinnedMeshRenderer>(cable, "Wire").gameObject, "pull");
        return cable;
    }

    static T Minigame<T>(MinigamesContainer.MinigameTypes type, ItemAsset tool = null) where T : MiniGameController
    {
        // The prefab is named after the type, for example "SafeMinigame".
        var m = Engine.Prefab(type + "Minigame").AddComponent<T>();
        m.cameraSpot = new GameObject("CameraSpot").transform;
        m.cameraSpot.SetParent(m.transform, false);
        // The camera spot sits one unit back along the minigame's local z.
        m.cameraSpot.localPosition = new Vector3(0f, 0f, -1f);
        m.exitOnInteract = true;
        // MinigamesContainer.instance must already exist when this runs.
        MinigamesContainer.instance.minigamePrefabs.Add(new MinigamesContainer.MinigameTypePrefab { minigameType = type, minigamePrefab = m.gameObject, lockpickTool = tool });
        return m;
    }

    static H MinigameUi<H>(MiniGameController m) where H : MinigameHud
    {
        // The HUD prefab's name is the minigame object's name plus "Ui".
        m.minigameUiPrefab = Engine.Prefab(m.name + "Ui");
        m.minigameUiPrefab.AddComponent<RectTransform>();
        var hud = Wire(m.minigameUiPrefab.AddComponent<H>());
        Localized(hud.tutorialItems.transform, "Text", "Training");
        return hud;
    }
}
