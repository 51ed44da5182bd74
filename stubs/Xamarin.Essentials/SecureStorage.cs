// Stand-in for Xamarin.Essentials (SecureStorage): this machine has no device keystore, so each value is kept
// in a file of its own under securestorage/ in FileSystem.AppDataDirectory, apart from the preferences.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public static Task<string> GetAsync(string key)
            => Task.FromResult(File.Exists(PathOf(key)) ? File.ReadAllText(PathOf(key)) : null);

        public static Task SetAsync(string key, string value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(key)));
            File.WriteAllText(PathOf(key), value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var stored = File.Exists(PathOf(key));
            File.Delete(PathOf(key));
            return stored;
        }

        private static string PathOf(string key) => Path.Combine(FileSystem.AppDataDirectory, "securestorage", key);
    }
}
