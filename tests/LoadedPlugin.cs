using Bossa.Cinematika;
using Bossa.Cinematika.Controllers;
using Bossa.Dynamika.Character;
using Bossa.Dynamika.Utilities;
using DynamikaCameraSettings;
using UnityEngine;
using WildSkies.Camera;
using WildSkies.Player;
using WildSkies.Service;
using WildSkies.ShipParts;
using Xunit;
using Object = UnityEngine.Object;

// Harmony's patches are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh settings file, with the plug-in loaded as BepInEx does and the scene loaded as the game does,
// and unloads the plug-in at its end.
public abstract class LoadedPlugin : IDisposable
{
    /// <summary>
    /// Relative to the working directory, where BasePlugin puts the file named after the plug-in's
    /// GUID.
    /// </summary>
    protected const string SettingsFile = "BepInEx/config/DynamikaCameraSettings.cfg";
    protected Plugin Plugin;

    protected LoadedPlugin()
    {
        // Without this, values saved by an earlier test would be read back instead of the
        // defaults.
        if (File.Exists(SettingsFile))
            File.Delete(SettingsFile);
        Load();
    }

    /// <summary>
    /// Removes this test's patches, which would otherwise stay in the process for the next test.
    /// </summary>
    public void Dispose() => Plugin.Unload();

    protected void Load()
    {
        Plugin = new Plugin();
        Plugin.Load();
        SceneContextInstaller.InstallBindings();
    }

    /// <summary>
    /// Looked up on each use, so after Load installs a new scene these give its objects.
    /// </summary>
    protected static CameraManager Manager => Object.FindObjectOfType<CameraManager>();
    protected static DynamikaCameraRecoil Recoil => Manager.GetController<DynamikaCameraRecoil>();
    protected static PilotCinematikaController Pilot => Manager.GetController<PilotCinematikaController>();
    protected static DynamikaCharacter Character => Recoil._dynamikaCharacter;
    protected static LocalPlayer Player => SceneContextInstaller.ResolveObject<PlayersService>().LocalPlayer;
    protected static Helm Helm => Object.FindObjectOfType<Helm>();
    protected static ShipWeapon Turret => Object.FindObjectOfType<ShipWeapon>();
    protected static bool PlayerModelShown => (Manager.Camera.cullingMask & 1 << LayerMask.NameToLayer("PlayerHiddenFirstPerson")) != 0;

    // Equips the item in its slot, as the player does, and Unity wakes it.
    protected static T Equip<T>(UtilitySlot slot) where T : UtilityItem, new()
    {
        var item = new T();
        Character._utilityItems[slot] = item;
        (item as GrapplingHook)?.Awake();
        (item as WingGliderItem)?.Awake();
        return item;
    }

    protected static (float, float, float) Position(Transform transform) =>
        (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

    protected static (float, float, float, float) Values(DynamikaCamera.CameraSetting setting) =>
        (setting._targetDistance, setting._targetDistanceAtVerticalLimits, setting._shoulderModifier, setting._upModifier);

    // The value of a setting in the settings file.
    protected static string Setting(string section, string key)
    {
        var current = "";
        foreach (var line in File.ReadLines(SettingsFile))
            if (line.StartsWith('['))
                current = line;
            else if (current == $"[{section}]" && line.StartsWith(key + " = "))
                return line[(key.Length + 3)..];
        // Null when the section has no such key.
        return null;
    }
}
