/*
 * Create builds every data asset in memory as ScriptableObject instances and keeps them in public
 * static fields for the scene builders. Text caches one localization asset per key, Item builds an
 * item asset together with its prefab, and Asset makes and names each instance. The Create* steps
 * in the other parts run in a fixed order because each one reads lists that earlier steps fill.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

// The game's data assets that the scenes reference (a handful of each kind), made once per run of the player.
public static partial class Data
{
    public static Dictionary<string, SoLocalizationText> texts;
    public static List<StoryAsset> stories;
    public static List<TutorialAsset> tutorials;
    public static List<SkillAsset> skills;
    public static List<ItemAsset> items;
    public static List<AchievementAsset> achievements;
    public static StoryAsset houseBoughtStory, sleepStory, sleepStory2;
    public static List<ItemCategoryAsset> categories;
    public static List<SkillAsset> appraisalSkills;
    public static SkillAsset backpackSkill;
    public static AnimationCurve expCurve, lightCurve;

    // A serialized field that the asset keeps private (maybe in a base class), set as the inspector would.
    public static void Set(object target, string field, object value)
    {
        // Covers private and public instance fields. The search goes one type at a time because
        // GetField with these flags doesn't return private fields declared on a base class.
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        var t = target.GetType();
        while (t.GetField(field, all) == null) t = t.BaseType;
        t.GetField(field, all).SetValue(target, value);
    }

    static SkillAsset Skill(string name, int cost, int level = 1, SkillAsset pre = null)
    {
        var skill = Asset<SkillAsset>(name);
        skill.localizedSkillName = Text(name);
        // The description key is the name plus " desc", for example "Lockpicking desc".
        skill.localizedSkillDesc = Text(name + " desc");
        skill.skillCost = cost;
        skill.requiredLevel = level;
        skill.preSkill = pre;
        skills.Add(skill);
        return skill;
    }

    // An item with its prefab: the object that lies in the world, is taken into the bag and is dropped from it.
    public static ItemAsset Item(string name, string category, float price, float weight, int toolId = 0, bool big = false, ItemAsset item = null)
    {
        // An asset passed in (such as a CarPartConfig) is filled in place. Otherwise a new
        // ItemAsset is made.
        item = item ?? Asset<ItemAsset>(name);
        item.localizedItemName = Text(name);
        // This is null if the category hasn't been created yet.
        item.itemCategory = categories.Find(c => c.name == category);
        // A tool id or the Tools category makes an item a tool: Flashlight (id 1) and Lockpick
        // (Tools, id 0) are tools, while Watch is loot.
        item.itemType = toolId > 0 || category == "Tools" ? ItemAsset.ItemTypes.Tool : ItemAsset.ItemTypes.Loot;
        item.toolId = toolId;
        item.weight = weight;
        item.isBigItem = big;
        Set(item, "basePrice", price);
        // Experience is a tenth of the price, so the 300 Laptop gives 30.
        Set(item, "baseExp", price / 10f);
        var prefab = Engine.Prefab(name);
        prefab.layer = 0;
        // Big items get a 1×1×0.5 box and others a 0.3 cube. Callers can resize it afterwards, as
        // the Vase does.
        prefab.AddComponent<BoxCollider>().size = big ? new Vector3(1f, 1f, 0.5f) : new Vector3(0.3f, 0.3f, 0.3f);
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        prefab.AddComponent<UniqueId>();
        prefab.AddComponent<ItemObject>().itemAsset = item;
        // Only big items change rotation when grabbed.
        prefab.AddComponent<vp_ThiefGrab>().changeRotation = big;
        item.itemPrefab = prefab;
        items.Add(item);
        return item;
    }

    // An item that a tenant turns on and taking it unplugs (a TV, a radio): a TvItemObject in place of its ItemObject.
    static GameObject Tv(ItemAsset item)
    {
        var prefab = item.itemPrefab;
        // DestroyImmediate removes the ItemObject at once, so the prefab never holds both item
        // components. The TV reuses the MeshRenderer that Item added.
        Object.DestroyImmediate(prefab.GetComponent<ItemObject>());
        var tv = prefab.AddComponent<TvItemObject>();
        tv.itemAsset = item;
        tv.meshRendererForTv = prefab.GetComponent<MeshRenderer>();
        return prefab;
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    public static SoLocalizationText Text(string key)
    {
        // A repeated key returns the same asset, so callers share one text per key.
        if (!texts.TryGetValue(key, out SoLocalizationText t)) texts[key] = t = Asset<SoLocalizationText>(key);
        return t;
    }

    public static void Create()
    {
        // texts must exist before any Text call, and every key from LanguageTable is registered up
        // front.
        texts = new Dictionary<string, SoLocalizationText>();
        LanguageTable.Load();
        foreach (string key in LanguageTable.keys) Text(key);
        houseBoughtStory = Asset<StoryAsset>("House bought");
        sleepStory = Asset<StoryAsset>("Sleep");
        sleepStory2 = Asset<StoryAsset>("Sleep again");
        // houseBoughtStory starts the list so that Story can insert before it.
        stories = new List<StoryAsset> { houseBoughtStory };
        tutorials = new List<TutorialAsset>();
        foreach (string[] t in new[] { new[] { "Lockpicking", "Hold the pick still and turn the lock slowly." }, new[] { "Sneaking", "Crouch to make less noise." }, new[] { "Big items", "Carry big items to your van." }, new[] { "Car alarm", "Forcing a car's door sets off its alarm." }, new[] { "Police pursuit", "Get out of their sight." } })
        {
            var tut = Asset<TutorialAsset>(t[0]);
            tut.tutorialTitle = t[0];
            tut.tutorialDesc = t[1];
            tut.localizedTutorialTitle = Text(t[0]);
            tut.localizedTutorialDesc = Text(t[1]);
            tutorials.Add(tut);
        }
        skills = new List<SkillAsset>();
        Skill("Lockpicking", 1);
        backpackSkill = Skill("Bigger backpack", 2);
        appraisalSkills = new List<SkillAsset>();
        // Each appraisal level requires the one before it: i = 1 has no prerequisite, and i = 3
        // needs level 3 and Appraisal 2 (appraisalSkills[1]).
        for (int i = 1; i <= 4; i++) appraisalSkills.Add(Skill("Appraisal " + i, 1, i, i > 1 ? appraisalSkills[i - 2] : null));
        categories = new List<ItemCategoryAsset>();
        foreach (string c in new[] { "Tools", "Electronics", "Jewelry" })
        {
            var category = Asset<ItemCategoryAsset>(c);
            category.localizedCategoryName = Text(c);
            categories.Add(category);
        }
        items = new List<ItemAsset>();
        // Lockpick becomes items[0] and gets the Lockpicking tutorial (tutorials[0]). The minigame
        // builder relies on that index.
        Item("Lockpick", "Tools", 50, 0.1f).itemTutorialAsset = tutorials[0];
        Item("Flashlight", "Tools", 40, 0.5f, 1);
        Item("Night vision", "Tools", 400, 0.8f, 2);
        Item("Binoculars", "Tools", 120, 0.7f, 3);
        Item("Watch", "Jewelry", 120, 0.2f);
        Item("Laptop", "Electronics", 300, 2f);
        Item("Microwave", "Electronics", 80, 9f);
        Item("Vase", "Jewelry", 30, 3f).itemPrefab.GetComponent<BoxCollider>().size = new Vector3(0.4f, 1.6f, 0.4f);
        Tv(Item("TV", "Electronics", 400, 8f, 0, true));
        CreateTravel();
        // Keyframes are (time, value): the curve passes through 0 at 1, 100 at 2 and 20000 at 40.
        expCurve = new AnimationCurve(new Keyframe(1f, 0f), new Keyframe(2f, 100f), new Keyframe(40f, 20000f));
        lightCurve = new AnimationCurve(new Keyframe(0f, 0.1f), new Keyframe(6f, 0.2f), new Keyframe(12f, 1f), new Keyframe(20f, 0.3f), new Keyframe(24f, 0.1f));
        var vandal = Asset<AchievementAsset>("Vandal");
        vandal.achievementId = "ACHVANDAL";
        achievements = new List<AchievementAsset> { vandal };
        // The order matters. CreateStory makes the locations and houses that Home and Heist use,
        // CreateHome makes the shopTools list that CreateHeist appends to, and CreateHeist makes
        // the van that CreateCars configures.
        CreateStory();
        CreateHome();
        CreateHeist();
        CreateCars();
    }
}
