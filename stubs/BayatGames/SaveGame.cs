// Stand-in for BayatGames Save Game Free: each key a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        // Public instance fields only, as Unity serializes (no properties such as Vector3.normalized).
        sealed class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))).Cast<MemberInfo>().ToList();
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields(), Formatting = Formatting.Indented };

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier + ".json");

        public static void Save<T>(string identifier, T obj)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, settings));
        }
        public static T Load<T>(string identifier) => Load(identifier, default(T));
        public static T Load<T>(string identifier, T defaultValue) =>
            Exists(identifier) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(identifier)), settings) : defaultValue;
        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));
        public static void Delete(string identifier) { if (Exists(identifier)) File.Delete(PathOf(identifier)); }
    }
}
