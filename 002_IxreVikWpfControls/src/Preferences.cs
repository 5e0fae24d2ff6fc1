/*
 * Static wrapper that reads and writes string settings by key through MAUI's Preferences storage.
 * Reads return the given default when the key is absent.
 */
namespace IxreVik.WpfControls
{
    public static class Preferences
    {
        public static string Get(string key, string? defaultValue = null)
        {
            return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue);
        }
        public static void Set(string key, string value)
        {
            Microsoft.Maui.Storage.Preferences.Set(key, value);
        }
    }
}
