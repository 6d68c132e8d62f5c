// Stand-in for Unity's PlayerPrefs, Resources and TextAsset: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Saved in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in a JSON file here, not in the platform store that Unity uses (such as the
        /// registry on Windows), so values set here are not shared with a Unity build.
        /// </summary>
        private static Dictionary<string, string[]> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.json");

        /// <summary>Read lazily, again whenever the data path changes.</summary>
        private static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string[]>();
                    try
                    {
                        if (File.Exists(loadedFrom))
                            values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom)) ?? values;
                    }
                    catch (Exception e) when (e is IOException || e is JsonException)
                    {
                        Debug.LogWarning("PlayerPrefs could not be read: " + e.Message);
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("PlayerPrefs could not be saved: " + e.Message);
            }
        }

        internal static void Unload() => values = null;

        private static string Get(string key, string type) =>
            Values.TryGetValue(key, out var entry) && entry[0] == type ? entry[1] : null;

        private static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            // Every set and delete writes the whole file at once, while Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }
    }

    /// <summary>Text or bytes read by Resources.Load.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes) => data = bytes;

        public string text
        {
            get
            {
                using var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from &lt;app dir&gt;/Resources/&lt;path&gt; with any extension or none; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset, or a type it derives from, loads here; Unity's Resources.Load also
            // loads other asset types such as textures and prefabs.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
                return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            // A path that already includes the file's extension also matches here, while Unity's
            // Resources paths leave the extension out.
            var file = File.Exists(full) ? full : !Directory.Exists(dir) ? null
                : Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (file == null)
                return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) } as T;
        }
    }
}
