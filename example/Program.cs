// The hosts' part, on the stand-ins: BepInEx loads the plug-in, the game loads its scene, the player acts, one line of
// standard input each, and a chat-command mod runs "/Name value" lines through the plug-in's *SimpleChatCommands class.
using System.Globalization;
using System.Reflection;
using Bossa.Cinematika;
using Bossa.Cinematika.Controllers;
using Bossa.Dynamika.MovementModules;
using Bossa.Dynamika.MovementModules.Extensions;
using Bossa.Dynamika.Utilities;
using DynamikaCameraSettings;
using UnityEngine;
using WildSkies.Camera;
using WildSkies.Service;
using WildSkies.ShipParts;
using Object = UnityEngine.Object;

// The scene wakes its camera manager and character inside InstallBindings, so the plug-in must be
// loaded first for its changes to reach those Awake calls.
var plugin = new Plugin();
plugin.Load();
SceneContextInstaller.InstallBindings();

var manager = Object.FindObjectOfType<CameraManager>();
var recoil = manager.GetController<DynamikaCameraRecoil>();
var pilot = manager.GetController<PilotCinematikaController>();
var character = recoil._dynamikaCharacter;
var player = SceneContextInstaller.ResolveObject<PlayersService>().LocalPlayer;
// Only the name's suffix is matched among the plug-in's non-public nested types; First throws if
// none matches.
var chatCommands = typeof(Plugin).GetNestedTypes(BindingFlags.NonPublic).First(type => type.Name.EndsWith("SimpleChatCommands"));

PrintCameras();
while (Console.ReadLine() is { } line)
{
    line = line.Trim();
    if (line.StartsWith('/'))
    {
        // At most two parts: "/Default_TargetDistance 1.5" gives ["Default_TargetDistance",
        // "1.5"], and anything after a second space stays in the value, so it fails to parse.
        var words = line[1..].Split(' ', 2);
        // The lookup is case-sensitive and finds only public static methods, so
        // "/default_targetdistance 1" is reported as unknown.
        var command = chatCommands.GetMethod(words[0], BindingFlags.Public | BindingFlags.Static);
        if (command == null)
            Console.WriteLine($"Unknown command: {words[0]}");
        else if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            Console.WriteLine($"Not a number: {(words.Length < 2 ? "" : words[1])}");
        else
            Console.WriteLine(command.Invoke(null, [value]));
        // Command lines skip the camera report below; only player actions print it.
        continue;
    }
    switch (line)
    {
        case "equip":
            var hook = new GrapplingHook();
            var glider = new WingGliderItem();
            // Equipping again replaces the items already in these slots with fresh ones.
            character._utilityItems[UtilitySlot.Left] = hook;
            character._utilityItems[UtilitySlot.Buff] = glider;
            hook.Awake();
            glider.Awake();
            break;
        case "helm":
            player.TakeControlOfShip(Object.FindObjectOfType<Helm>());
            break;
        case "turret":
        case "remote turret":
            // Both inputs pilot the first turret, and the remote flag is true only for "remote
            // turret".
            player.PilotTurret(Object.FindObjectOfType<ShipWeapon>(), line == "remote turret");
            break;
        case "third person":
            pilot.ThirdPersonToggle();
            break;
        default:
            Console.WriteLine($"Unknown input: {line}");
            // Unknown input prints no camera report.
            continue;
    }
    // UpdateTransform recomputes the culling mask, so the report below reflects the latest
    // third-person toggle.
    pilot.UpdateTransform();
    var position = manager.Target.localPosition;
    // The shift binds tighter than &, so this tests the single bit of the PlayerHiddenFirstPerson
    // layer; with that layer at index 1 the bit is 2.
    var shown = (manager.Camera.cullingMask & 1 << LayerMask.NameToLayer("PlayerHiddenFirstPerson")) != 0;
    Console.WriteLine(FormattableString.Invariant($"Camera target at ({position.x}, {position.y}, {position.z}), player model {(shown ? "shown" : "hidden")}"));
}
// The closing print shows the settings as changed by any commands given during the run.
PrintCameras();
plugin.Unload();

void PrintCameras()
{
    PrintCamera("Default", recoil._defaultSettings);
    PrintCamera("Sprinting", character.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>()._settingsOverride);
    PrintCamera("Climbing", character.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>()._settingsOverride);
    // Item cameras are printed only while the slot holds that item type; TryCast gives null for
    // any other item.
    if (character._utilityItems.TryGetValue(UtilitySlot.Left, out var left) && left.TryCast<GrapplingHook>() != null)
        PrintCamera("GrapplingHook", left._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride);
    if (character._utilityItems.TryGetValue(UtilitySlot.Buff, out var buff) && buff.TryCast<WingGliderItem>() != null)
        PrintCamera("WingGliderItem", buff._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride);
}

// Invariant formatting keeps a dot as the decimal separator, matching how the settings file writes
// numbers.
static void PrintCamera(string name, DynamikaCamera.CameraSetting setting) =>
    Console.WriteLine(FormattableString.Invariant($"{name}: target distance {setting._targetDistance}, shoulder {setting._shoulderModifier}, up {setting._upModifier}"));
