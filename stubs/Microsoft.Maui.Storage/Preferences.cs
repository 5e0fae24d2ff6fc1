// Stand-in for Microsoft.Maui.Storage.Preferences (the served Microsoft.Maui.Essentials throws on
// Linux): string values kept in a JSON file in the user's local application data folder, so a value
// set in one run is read in the next.
using System.Text.Json;

namespace Microsoft.Maui.Storage
{
    public static class Preferences
    {
        private static readonly object Lock = new object();

        private static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Microsoft.Maui.Storage", "preferences.json");

        public static string? Get(string key, string? defaultValue)
        {
            lock (Lock)
            {
                return Load(FilePath).TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            lock (Lock)
            {
                var path = FilePath;
                var values = Load(path);
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
        }

        private static Dictionary<string, string> Load(string path)
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new()
                : new();
        }
    }
}
