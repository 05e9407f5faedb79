// Stand-in for SmartLocalization: the language table, read from a JSON data file {key: {language: text}}.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace SmartLocalization
{
    public static class LanguageTable
    {
        // Host: where the game's language table is; read again on the next load.
        public static string path = Path.Combine(System.AppContext.BaseDirectory, "Localization.json");
        static Dictionary<string, Dictionary<string, string>> texts;
        public static string[] languages { get; private set; } = new string[0];
        public static IEnumerable<string> keys => texts.Keys;

        public static void Load()
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
            languages = texts.Values.SelectMany(t => t.Keys).Distinct().ToArray();
        }

        public static string Get(string key, string language)
        {
            if (texts == null) Load();
            if (!texts.TryGetValue(key, out var t)) return null;
            return t.TryGetValue(language, out string s) ? s : t.Values.FirstOrDefault();
        }
    }
}
