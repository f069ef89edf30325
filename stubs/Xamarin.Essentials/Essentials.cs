// Stand-in for Xamarin.Essentials (Preferences, SecureStorage, MainThread, FileSystem, DeviceInfo).
// The served netstandard build throws on this platform, so preferences and secure values are kept
// in JSON files under the app's data folder (DALVIREN_APP_DATA, else a folder in the temp dir),
// main-thread work runs inline, and package files are read from the app's Assets folder
// (DALVIREN_ASSETS, else Assets beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal sealed class FileStore
    {
        internal static string DataFolder =>
            Environment.GetEnvironmentVariable("DALVIREN_APP_DATA") ?? Path.Combine(Path.GetTempPath(), "dalviren-app");

        readonly string name;

        internal FileStore(string name) { this.name = name; }

        string FilePath => Path.Combine(DataFolder, name + ".json");

        internal Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        internal void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        internal string Get(string key)
        {
            lock (this)
                return Load().TryGetValue(key, out var value) ? value : null;
        }

        internal void Set(string key, string value)
        {
            lock (this)
            {
                var values = Load();
                if (value == null) values.Remove(key); else values[key] = value;
                Save(values);
            }
        }

        internal bool Remove(string key)
        {
            lock (this)
            {
                var values = Load();
                var removed = values.Remove(key);
                if (removed) Save(values);
                return removed;
            }
        }

        internal void Clear()
        {
            lock (this) Save(new Dictionary<string, string>());
        }
    }

    public static class Preferences
    {
        static readonly Dictionary<string, FileStore> stores = new Dictionary<string, FileStore>();

        static FileStore Store(string sharedName)
        {
            lock (stores)
            {
                sharedName = sharedName ?? "preferences";
                if (!stores.TryGetValue(sharedName, out var store))
                    stores[sharedName] = store = new FileStore(sharedName);
                return store;
            }
        }

        public static bool ContainsKey(string key) => Store(null).Get(key) != null;

        public static void Remove(string key) => Store(null).Remove(key);

        public static void Clear() => Store(null).Clear();

        public static void Clear(string sharedName) => Store(sharedName).Clear();

        public static string Get(string key, string defaultValue) => Store(null).Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Store(null).Get(key), out var value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) =>
            int.TryParse(Store(null).Get(key), out var value) ? value : defaultValue;

        public static void Set(string key, string value) => Store(null).Set(key, value);

        public static void Set(string key, bool value) => Store(null).Set(key, value.ToString());

        public static void Set(string key, int value) => Store(null).Set(key, value.ToString());
    }

    public static class SecureStorage
    {
        static readonly FileStore store = new FileStore("secure-storage");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        /// <summary>
        /// A null value here removes the key, whereas Essentials' SetAsync throws
        /// ArgumentNullException for a null value.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => store.Remove(key);
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on whatever thread calls it, whereas Essentials posts it to the
        /// UI thread unless the caller is already on that thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public static class FileSystem
    {
        internal static string AssetsFolder =>
            Environment.GetEnvironmentVariable("DALVIREN_ASSETS") ?? Path.Combine(AppContext.BaseDirectory, "Assets");

        public static string AppDataDirectory => FileStore.DataFolder;

        public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AssetsFolder, filename)));
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Gives the host's machine name, whereas Essentials gives the name the user assigned to
        /// the device.
        /// </summary>
        public static string Name => Environment.MachineName;
    }
}
