// Stand-in for SoLocalization: the preferred language, the load agent and the localized text assets.
using System;
using SmartLocalization;
using UnityEngine;

public static class SoLocalization
{
    static string preferred;
    // The language chosen, or the table's first one.
    public static string PreferredLanguage
    {
        get => preferred ?? (LanguageTable.languages.Length > 0 ? LanguageTable.languages[0] : "");
        set => preferred = value;
    }
}

public static class SoLocalizationLoadAgent
{
    public static void LoadLanguagesAndCallBack(Action callback)
    {
        LanguageTable.Load();
        callback();
    }
}

// A text asset: its name is its key in the language table.
public class SoLocalizationText : ScriptableObject
{
    public static string[] AllLanguages => LanguageTable.languages;
    public string Text => LanguageTable.Get(name, SoLocalization.PreferredLanguage) ?? name;
}
