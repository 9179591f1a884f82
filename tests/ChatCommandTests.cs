/*
 * Drives each camera chat command by reflection, as the chat mod does, and checks three things
 * after every call: the reply text, the live game value it changed, and the value written to the
 * settings file. SetEach gives the keys the values -2.5, -1.5 and -0.5 in order. SetCamera and
 * SetPosition map those keys onto a camera setting or onto the camera target's position. The item,
 * helm and turret tests also check the refusal replies when the player lacks the item or the
 * station.
 */
using System.Globalization;
using System.Reflection;
using Bossa.Cinematika.Controllers;
using Bossa.Dynamika.MovementModules;
using Bossa.Dynamika.MovementModules.Extensions;
using Bossa.Dynamika.Utilities;
using DynamikaCameraSettings;
using Xunit;

// The chat commands, called as the chat mod calls them: the plug-in's nested *SimpleChatCommands class, by name.
public class ChatCommandTests : LoadedPlugin
{
    /// <summary>
    /// The float is passed boxed in an argument array, and the command's return value is the reply
    /// string.
    /// </summary>
    private static string Chat(string command, float value) =>
        (string)typeof(Plugin).GetNestedType("DynamikaCameraSettingsSimpleChatCommands", BindingFlags.NonPublic)
            .GetMethod(command).Invoke(null, [value]);

    // Sets each key of the section by its command, and checks the reply, the live value and the settings file.
    private static void SetEach(string section, string[] keys, Func<float[]> live)
    {
        for (var i = 0; i < keys.Length; i++)
        {
            // The keys get -2.5, -1.5 and -0.5 in turn: each value is distinct, non-zero, and not
            // any default, so a wrong key shows up.
            var value = i - 2.5f;
            Assert.Equal($"{section} {keys[i]} now set to {value}", Chat($"{section}_{keys[i]}", value));
            Assert.Equal(value, live()[i]);
            // The file holds invariant text, so -1.5 must appear as "-1.5".
            Assert.Equal(value.ToString(CultureInfo.InvariantCulture), Setting(section, keys[i]));
        }
    }

    private static void SetCamera(string section, Func<DynamikaCamera.CameraSetting> live)
    {
        SetEach(section, ["TargetDistance", "ShoulderModifier", "UpModifier"],
            () => [live()._targetDistance, live()._shoulderModifier, live()._upModifier]);
        // Setting TargetDistance also moved the vertical-limit distance, which kept -2.5 from the
        // first key.
        Assert.Equal(-2.5f, live()._targetDistanceAtVerticalLimits);
    }

    private static void SetPosition(string section) =>
        SetEach(section, ["X", "Y", "Z"], () =>
            [Manager.Target.localPosition.x, Manager.Target.localPosition.y, Manager.Target.localPosition.z]);

    [Fact]
    public void DefaultCommandsSetTheDefaultCamera() => SetCamera("Default", () => Recoil._defaultSettings);

    [Fact]
    public void SprintingAndClimbingCommandsSetTheirCameras()
    {
        SetCamera("Sprinting", () => Character.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>()._settingsOverride);
        SetCamera("Climbing", () => Character.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>()._settingsOverride);
    }

    [Fact]
    public void ItemCommandsNeedTheItemEquipped()
    {
        Assert.Equal("Grappling hook is not equipped.", Chat("GrapplingHook_TargetDistance", 2));
        Assert.Equal("Wing Glider is not equipped.", Chat("WingGliderItem_UpModifier", 2));
        var hook = Equip<GrapplingHook>(UtilitySlot.Left);
        Assert.Equal("Wing Glider is not equipped.", Chat("WingGliderItem_ShoulderModifier", 2));
        var glider = Equip<WingGliderItem>(UtilitySlot.Buff);
        // These run only after both items are equipped, since either command is refused while its
        // item is missing.
        SetCamera("GrapplingHook", () => hook._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride);
        SetCamera("WingGliderItem", () => glider._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride);
    }

    [Fact]
    public void HelmCommandsNeedTheHelmAndHelmZFirstPerson()
    {
        Assert.Equal("Not on a helm.", Chat("Helm_X", 2));
        Player.PilotTurret(Turret, false);
        Assert.Equal("Not on a helm.", Chat("Helm_Y", 2));
        Player.TakeControlOfShip(Helm);
        // After TakeControlOfShip, Manager.Target is the helm's camera target, so SetPosition
        // checks the helm view.
        SetPosition("Helm");
        Pilot.ThirdPersonToggle();
        Assert.Equal("Leave third person before adjusting helm view settings.", Chat("Helm_Z", 2));
        // The refused Helm_Z leaves the file at -0.5, the third value SetPosition wrote.
        Assert.Equal("-0.5", Setting("Helm", "Z"));
    }

    [Fact]
    public void ShipWeaponCommandsNeedATurret()
    {
        Player.TakeControlOfShip(Helm);
        // Steering from the helm does not count as being on a turret.
        Assert.Equal("Not on a turret.", Chat("ShipWeapon_X", 2));
        Player.PilotTurret(Turret, false);
        SetPosition("ShipWeapon");
    }
}
