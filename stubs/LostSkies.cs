// Stand-in for the game Lost Skies (WildSkies) and Bossa's Cinematika camera and Dynamika movement that it is built on, plain:
// the members that Plugin.cs calls, with just enough behaviour for the patched code to run, and the scene that the hosts load.
// Unity calls the patched methods itself; here they are public, and kept from inlining so that Harmony's patches reach every call.
using System.Runtime.CompilerServices;
using Bossa.Cinematika;
using Bossa.Cinematika.Controllers;
using Bossa.Dynamika.Character;
using Bossa.Dynamika.MovementModules;
using Bossa.Dynamika.MovementModules.Extensions;
using Bossa.Dynamika.Utilities;
using UnityEngine;
using WildSkies.Camera;
using WildSkies.Player;
using WildSkies.ShipParts;
using Object = UnityEngine.Object;

namespace Bossa.Cinematika
{
    public class CameraManager : Object
    {
        // What the camera follows: the player's own target, or the camera target of what the player pilots.
        public Transform _target = new();
        internal readonly List<Object> _controllers = new();

        public Transform Target => _target;
        public Camera Camera { get; } = new();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake() { }

        public T GetController<T>() where T : Object => _controllers.OfType<T>().FirstOrDefault();
    }
}

namespace Bossa.Cinematika.Controllers
{
    public class DynamikaCamera : Object
    {
        public struct CameraSetting
        {
            public float _targetDistance, _targetDistanceAtVerticalLimits, _shoulderModifier, _upModifier;
        }

        public CameraSetting _defaultSettings;
        public DynamikaCharacter _dynamikaCharacter;
    }
}

namespace WildSkies.Camera
{
    public class DynamikaCameraRecoil : DynamikaCamera;

    public class PilotCinematikaController : Object
    {
        public CameraManager _manager;
        public bool ThirdPerson;

        // In first person the player's own model is hidden from the camera.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTransform()
        {
            var layer = 1 << LayerMask.NameToLayer("PlayerHiddenFirstPerson");
            _manager.Camera.cullingMask = ThirdPerson ? _manager.Camera.cullingMask | layer : _manager.Camera.cullingMask & ~layer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ThirdPersonToggle() => ThirdPerson = !ThirdPerson;
    }
}

namespace Bossa.Dynamika.MovementModules.Extensions
{
    public class CinematikaSettingsOverride
    {
        public DynamikaCamera.CameraSetting _settingsOverride;
    }
}

namespace Bossa.Dynamika.MovementModules
{
    public class MovementModule
    {
        private readonly List<object> _extensions = [new CinematikaSettingsOverride()];

        public T GetExtension<T>() => _extensions.OfType<T>().FirstOrDefault();
    }

    public class Sprinting : MovementModule;

    public class Climbing : MovementModule;
}

namespace Bossa.Dynamika.Utilities
{
    public enum UtilitySlot { Left, Buff }

    public class UtilityItem : Object
    {
        public MovementModule _movementModule = new();
    }

    public class GrapplingHook : UtilityItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake() { }
    }

    public class WingGliderItem : UtilityItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake() { }
    }
}

namespace Bossa.Dynamika.Character
{
    public class DynamikaCharacter : Object
    {
        private readonly List<MovementModule> _movementModules = [new Sprinting(), new Climbing()];
        public readonly Dictionary<UtilitySlot, UtilityItem> _utilityItems = new();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake() { }

        public T GetMovementModule<T>() where T : MovementModule => _movementModules.OfType<T>().FirstOrDefault();
    }
}

namespace WildSkies.ShipParts
{
    public class Helm : Object
    {
        public Transform _cameraTarget = new();
    }

    public class ShipWeapon : Object
    {
        public Transform _cameraTarget = new();
    }
}

namespace WildSkies.Player
{
    public class LocalPlayer : Object
    {
        internal CameraManager _cameraManager;

        public Object CurrentlyPiloting { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TakeControlOfShip(Helm helm) => Pilot(helm, helm._cameraTarget);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PilotTurret(ShipWeapon turret, bool isRemotePiloting) => Pilot(turret, turret._cameraTarget);

        private void Pilot(Object part, Transform cameraTarget)
        {
            CurrentlyPiloting = part;
            _cameraManager._target = cameraTarget;
        }
    }
}

namespace WildSkies.Service
{
    public class PlayersService
    {
        public LocalPlayer LocalPlayer { get; internal set; }
    }

    public static class SceneContextInstaller
    {
        private static readonly Dictionary<Type, object> Bindings = new();

        public static T ResolveObject<T>() => (T)Bindings[typeof(T)];

        // Loads the scene, as the game does: the last scene's objects go, the new ones are made, wired and bound,
        // and Unity wakes each (Awake). Utility items are made and woken when the player equips them.
        public static void InstallBindings()
        {
            Object.Loaded.Clear();
            var character = new DynamikaCharacter();
            var manager = new CameraManager();
            manager._controllers.Add(new DynamikaCameraRecoil { _dynamikaCharacter = character });
            manager._controllers.Add(new PilotCinematikaController { _manager = manager });
            new Helm();
            new ShipWeapon();
            Bindings[typeof(PlayersService)] = new PlayersService { LocalPlayer = new LocalPlayer { _cameraManager = manager } };
            manager.Awake();
            character.Awake();
        }
    }
}
