using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

// The game's data assets that the scenes reference (a handful of each kind), made once per run of the player.
public static class Data
{
    public static Dictionary<string, SoLocalizationText> texts;
    public static List<StoryAsset> stories;
    public static List<TutorialAsset> tutorials;
    public static List<SkillAsset> skills;
    public static List<ItemAsset> items;
    public static List<AchievementAsset> achievements;
    public static StoryAsset houseBoughtStory;

    static T Asset<T>(string name) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    public static SoLocalizationText Text(string key)
    {
        if (!texts.TryGetValue(key, out SoLocalizationText t)) texts[key] = t = Asset<SoLocalizationText>(key);
        return t;
    }

    public static void Create()
    {
        texts = new Dictionary<string, SoLocalizationText>();
        LanguageTable.Load();
        foreach (string key in LanguageTable.keys) Text(key);
        houseBoughtStory = Asset<StoryAsset>("House bought");
        stories = new List<StoryAsset> { houseBoughtStory };
        tutorials = new List<TutorialAsset>();
        foreach (string[] t in new[] { new[] { "Lockpicking", "Hold the pick still and turn the lock slowly." }, new[] { "Sneaking", "Crouch to make less noise." } })
        {
            var tut = Asset<TutorialAsset>(t[0]);
            tut.tutorialTitle = t[0];
            tut.tutorialDesc = t[1];
            tutorials.Add(tut);
        }
        skills = new List<SkillAsset> { Asset<SkillAsset>("Lockpicking") };
        items = new List<ItemAsset> { Asset<ItemAsset>("Lockpick") };
        achievements = new List<AchievementAsset>();
    }
}
