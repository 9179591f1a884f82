// Stand-in for BepInEx 6 (IL2CPP), the loader that hosts the plug-in: its plug-in attribute and base class,
// its log source, and its settings file, which is really read and written.
using System.Globalization;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string GUID { get; } = GUID;
        public string Name { get; } = Name;
        public string Version { get; } = Version;
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        public ManualLogSource Log { get; }
        public ConfigFile Config { get; }

        protected BasePlugin()
        {
            var plugin = GetType().GetCustomAttribute<BepInPlugin>();
            Log = new ManualLogSource(plugin.Name);
            Config = new ConfigFile(Path.GetFullPath(Path.Combine("BepInEx", "config", plugin.GUID + ".cfg")));
        }

        public abstract void Load();

        public virtual bool Unload() => false;
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Writes straight to the console as "[Info: name] data"; BepInEx instead passes the
        /// message to its registered log listeners.
        /// </summary>
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    // The settings file: [Section] headers, each setting's description as a ## comment above its Key = value line.
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string Section, string Key), string> inFile = new();
        private readonly List<(string Section, string Key, string Description, Func<object> Value)> entries = new();

        public ConfigFile(string configPath)
        {
            path = configPath;
            if (!File.Exists(path))
                return;
            var section = "";
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                if (line.StartsWith('[') && line.EndsWith(']'))
                    section = line[1..^1];
                else if (!line.StartsWith('#') && line.IndexOf('=') is var equals and > 0)
                    inFile[(section, line[..equals].Trim())] = line[(equals + 1)..].Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var inThisFile = inFile.TryGetValue((section, key), out var text);
            var entry = new ConfigEntry<T>(this, inThisFile
                ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue);
            // Binding the same section and key twice adds a second entry here, so the key is
            // written twice; BepInEx returns the entry already bound.
            entries.Add((section, key, description, () => entry.Value));
            if (!inThisFile)
                Save();
            return entry;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var writer = new StreamWriter(path);
            foreach (var section in entries.GroupBy(e => e.Section))
            {
                writer.WriteLine($"[{section.Key}]");
                foreach (var entry in section)
                    writer.WriteLine($"\n## {entry.Description}\n{entry.Key} = {Convert.ToString(entry.Value(), CultureInfo.InvariantCulture)}");
                writer.WriteLine();
            }
        }
    }

    public class ConfigEntry<T>
    {
        private readonly ConfigFile file;
        private T value;

        internal ConfigEntry(ConfigFile file, T value)
        {
            this.file = file;
            this.value = value;
        }

        // Setting the value saves the file, as BepInEx does by default.
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                file.Save();
            }
        }
    }
}
