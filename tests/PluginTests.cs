using Bossa.Dynamika.MovementModules;
using Bossa.Dynamika.MovementModules.Extensions;
using Bossa.Dynamika.Utilities;
using WildSkies.Service;
using Xunit;

public class PluginTests : LoadedPlugin
{
    [Fact]
    public void SettingsFileHoldsEveryDefaultAndTheNextLoadTakesAnEdit()
    {
        // Each row lists a section, its keys and their expected values in the same order, joined
        // by spaces so one comparison covers the whole section.
        foreach (var (section, keys, values) in new[]
        {
            ("Default", "TargetDistance ShoulderModifier UpModifier", "0.8 0.55 0.67"),
            ("Sprinting", "TargetDistance ShoulderModifier UpModifier", "0.8 0.55 0.67"),
            ("Climbing", "TargetDistance ShoulderModifier UpModifier", "1.15 0.55 0.67"),
            ("GrapplingHook", "TargetDistance ShoulderModifier UpModifier", "1.15 0.55 0.67"),
            ("WingGliderItem", "TargetDistance ShoulderModifier UpModifier", "0.8 0.55 0.67"),
            ("Helm", "X Y Z", "0.7 1.71 -1.75"),
            ("ShipWeapon", "X Y Z", "1 -0.6 -0.8"),
        })
            Assert.Equal(values, string.Join(" ", keys.Split(' ').Select(key => Setting(section, key))));

        // The first load is unloaded before the second Load, so its patches are gone before the
        // new plug-in patches the same methods again.
        Plugin.Unload();
        // "X = 0.7" matches only the helm's X, because ShipWeapon's X is 1.
        File.WriteAllText(SettingsFile, File.ReadAllText(SettingsFile).Replace("X = 0.7", "X = 2.5"));
        Load();
        Player.TakeControlOfShip(Helm);
        // Only the edited X changes to 2.5; Y and Z keep their defaults.
        Assert.Equal((2.5f, 1.71f, -1.75f), Position(Helm._cameraTarget));
    }

    /// <summary>
    /// The second value is the vertical-limit distance, which matches the target distance of 0.8.
    /// </summary>
    [Fact]
    public void CameraManagerAwakeSetsTheDefaultCamera() =>
        Assert.Equal((0.8f, 0.8f, 0.55f, 0.67f), Values(Recoil._defaultSettings));

    [Fact]
    public void DynamikaCharacterAwakeSetsSprintingAndClimbing()
    {
        Assert.Equal((0.8f, 0.8f, 0.55f, 0.67f), Values(Character.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>()._settingsOverride));
        Assert.Equal((1.15f, 1.15f, 0.55f, 0.67f), Values(Character.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>()._settingsOverride));
    }

    [Fact]
    public void AwakeSetsTheGrapplingHookAndTheWingGlider()
    {
        var hook = Equip<GrapplingHook>(UtilitySlot.Left);
        var glider = Equip<WingGliderItem>(UtilitySlot.Buff);
        Assert.Equal((1.15f, 1.15f, 0.55f, 0.67f), Values(hook._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride));
        Assert.Equal((0.8f, 0.8f, 0.55f, 0.67f), Values(glider._movementModule.GetExtension<CinematikaSettingsOverride>()._settingsOverride));
    }

    [Fact]
    public void TakeControlOfShipPlacesTheHelmCamera()
    {
        Player.TakeControlOfShip(Helm);
        Assert.Equal((0.7f, 1.71f, -1.75f), Position(Manager.Target));
    }

    [Fact]
    public void PilotTurretPlacesTheTurretCameraAndRemotePilotingAtTheOrigin()
    {
        Player.PilotTurret(Turret, false);
        Assert.Equal((1f, -0.6f, -0.8f), Position(Manager.Target));
        Player.PilotTurret(Turret, true);
        // Remote piloting moves the turret's own camera target to the origin.
        Assert.Equal((0f, 0f, 0f), Position(Turret._cameraTarget));
    }

    [Fact]
    public void ThirdPersonToggleMovesTheCameraOutAndBackToTheHelm()
    {
        Player.TakeControlOfShip(Helm);
        Pilot.ThirdPersonToggle();
        // Third person sets X to 0 and Z to -1 and keeps Y at 1.71; toggling again restores the
        // full helm position.
        Assert.Equal((0f, 1.71f, -1f), Position(Manager.Target));
        Pilot.ThirdPersonToggle();
        Assert.Equal((0.7f, 1.71f, -1.75f), Position(Manager.Target));
    }

    [Fact]
    public void UpdateTransformShowsThePlayerModelOnlyWhenTheViewIsPulledBack()
    {
        Player.TakeControlOfShip(Helm);
        Pilot.UpdateTransform();
        // The model is shown at the helm even though ThirdPerson is still false, the case the
        // unpatched UpdateTransform hides.
        Assert.True(PlayerModelShown);
        Player.PilotTurret(Turret, false);
        Pilot.UpdateTransform();
        Assert.False(PlayerModelShown);
    }

    [Fact]
    public void UnloadRemovesThePatches()
    {
        Plugin.Unload();
        // Reloading the scene after unloading gives fresh objects that nothing has changed, so
        // every value stays 0.
        SceneContextInstaller.InstallBindings();
        Player.TakeControlOfShip(Helm);
        Assert.Equal((0f, 0f, 0f, 0f), Values(Recoil._defaultSettings));
        Assert.Equal((0f, 0f, 0f), Position(Helm._cameraTarget));
    }
}
