// Stand-in for Xamarin.Essentials (Preferences): kept in preferences.json in FileSystem.AppDataDirectory, so they last between starts.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Gate = new object();

        public static string Get(string key, string defaultValue)
        {
            lock (Gate)
                return Load()[key] is JsonValue value && value.TryGetValue(out string text) ? text : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            lock (Gate)
                return Load()[key] is JsonValue value && value.TryGetValue(out bool flag) ? flag : defaultValue;
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            lock (Gate)
            {
                var all = Load();
                if (value == null)
                    all.Remove(key);
                else
                    all[key] = value;
                Save(all);
            }
        }

        public static void Set(string key, bool value)
        {
            lock (Gate)
            {
                var all = Load();
                all[key] = value;
                Save(all);
            }
        }

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        private static JsonObject Load()
            => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();

        private static void Save(JsonObject all)
        {
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            File.WriteAllText(FilePath, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
