/*
 * Reads per-state camera values from the BepInEx config and writes them into the game's camera
 * settings through Harmony patches. Postfixes on the Awake methods of the camera manager, the
 * character and two utility items copy distance, shoulder and up values into each object's
 * CameraSetting. Prefixes on the local player's helm and turret entry set the camera target's
 * local position. Two postfixes on the pilot camera controller swap that position when third
 * person is toggled and re-enable a hidden player layer for far-back helm views. A nested class of
 * string-returning setters changes the live objects and the matching config entries at run time.
 */
using HarmonyLib;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using BepInEx.Logging;
using WildSkies.Camera;
using Bossa.Cinematika;
using Bossa.Cinematika.Controllers;
using Bossa.Dynamika.Character;
using Bossa.Dynamika.Utilities;
using Bossa.Dynamika.MovementModules;
using Bossa.Dynamika.MovementModules.Extensions;
using Vector3 = UnityEngine.Vector3;
using WildSkies.Player;
using WildSkies.ShipParts;
using UnityEngine;

namespace DynamikaCameraSettings
{
    /// <summary>
    /// Registers the plugin with BepInEx's IL2CPP loader, which calls Load when the plugin starts;
    /// Unload undoes the patching.
    /// </summary>
    [BepInPlugin("DynamikaCameraSettings", "DynamikaCameraSettings", "1.0.1")]
    public class Plugin : BasePlugin
    {
        /// <summary>
        /// Static copy of the plugin's logger that hides the inherited instance Log, so static code
        /// can reach it; it stays null until Load assigns it as its first step.
        /// </summary>
        internal static new ManualLogSource Log;

        /// <summary>
        /// Holds the Harmony instance made in Load, so that Unload removes exactly the patches it
        /// applied.
        /// </summary>
        internal static Harmony harmonyInstance;

        /// <summary>
        /// Each movement state has three entries: TargetDistance, ShoulderModifier and UpModifier.
        /// The Awake postfixes copy them into that state's CameraSetting, and the nested setters
        /// write new values back into them.
        /// </summary>
        private static BepInEx.Configuration.ConfigEntry<float> Default_TargetDistance;
        private static BepInEx.Configuration.ConfigEntry<float> Default_ShoulderModifier;
        private static BepInEx.Configuration.ConfigEntry<float> Default_UpModifier;
        
        private static BepInEx.Configuration.ConfigEntry<float> Sprinting_TargetDistance;
        private static BepInEx.Configuration.ConfigEntry<float> Sprinting_ShoulderModifier;
        private static BepInEx.Configuration.ConfigEntry<float> Sprinting_UpModifier;

        private static BepInEx.Configuration.ConfigEntry<float> Climbing_TargetDistance;
        private static BepInEx.Configuration.ConfigEntry<float> Climbing_ShoulderModifier;
        private static BepInEx.Configuration.ConfigEntry<float> Climbing_UpModifier;

        private static BepInEx.Configuration.ConfigEntry<float> GrapplingHook_TargetDistance;
        private static BepInEx.Configuration.ConfigEntry<float> GrapplingHook_ShoulderModifier;
        private static BepInEx.Configuration.ConfigEntry<float> GrapplingHook_UpModifier;

        private static BepInEx.Configuration.ConfigEntry<float> WingGliderItem_TargetDistance;
        private static BepInEx.Configuration.ConfigEntry<float> WingGliderItem_ShoulderModifier;
        private static BepInEx.Configuration.ConfigEntry<float> WingGliderItem_UpModifier;

        /// <summary>
        /// The Helm and ShipWeapon entries are the x, y and z of a camera target's local position,
        /// applied when the player takes a helm or a turret.
        /// </summary>
        private static BepInEx.Configuration.ConfigEntry<float> Helm_X;
        private static BepInEx.Configuration.ConfigEntry<float> Helm_Y;
        private static BepInEx.Configuration.ConfigEntry<float> Helm_Z;

        private static BepInEx.Configuration.ConfigEntry<float> ShipWeapon_X;
        private static BepInEx.Configuration.ConfigEntry<float> ShipWeapon_Y;
        private static BepInEx.Configuration.ConfigEntry<float> ShipWeapon_Z;

        public override void Load()
        {
            Log = base.Log;

            Log.LogInfo("Plugin DynamikaCameraSettings is loaded!");

            // Defaults
            Default_TargetDistance = Config.Bind("Default", "TargetDistance", 0.8f, $"Default.TargetDistance");
            // Bind reads the entry from the plugin's config file, or creates it with the given
            // default when it is absent. Default, Sprinting and WingGliderItem all start from the
            // same 0.8, 0.55 and 0.67 triple, while Climbing and GrapplingHook start farther out
            // at a distance of 1.15.
            Default_ShoulderModifier = Config.Bind("Default", "ShoulderModifier", 0.55f, $"Default.ShoulderModifier");
            Default_UpModifier = Config.Bind("Default", "UpModifier", 0.67f, $"Default.UpModifier");

            // Sprinting
            Sprinting_TargetDistance = Config.Bind("Sprinting", "TargetDistance", 0.8f, $"Sprinting.TargetDistance");
            Sprinting_ShoulderModifier = Config.Bind("Sprinting", "ShoulderModifier", 0.55f, $"Sprinting.ShoulderModifier");
            Sprinting_UpModifier = Config.Bind("Sprinting", "UpModifier", 0.67f, $"Sprinting.UpModifier");

            // Climbing
            Climbing_TargetDistance = Config.Bind("Climbing", "TargetDistance", 1.15f, $"Climbing.TargetDistance");
            Climbing_ShoulderModifier = Config.Bind("Climbing", "ShoulderModifier", 0.55f, $"Climbing.ShoulderModifier");
            Climbing_UpModifier = Config.Bind("Climbing", "UpModifier", 0.67f, $"Climbing.UpModifier");

            // Grappling Hook
            GrapplingHook_TargetDistance = Config.Bind("GrapplingHook", "TargetDistance", 1.15f, $"GrapplingHook.TargetDistance");
            GrapplingHook_ShoulderModifier = Config.Bind("GrapplingHook", "ShoulderModifier", 0.55f, $"GrapplingHook.ShoulderModifier");
            GrapplingHook_UpModifier = Config.Bind("GrapplingHook", "UpModifier", 0.67f, $"GrapplingHook.UpModifier");
            
            // Wing Glider Item
            WingGliderItem_TargetDistance = Config.Bind("WingGliderItem", "TargetDistance", 0.8f, $"WingGliderItem.TargetDistance");
            WingGliderItem_ShoulderModifier = Config.Bind("WingGliderItem", "ShoulderModifier", 0.55f, $"WingGliderItem.ShoulderModifier");
            WingGliderItem_UpModifier = Config.Bind("WingGliderItem", "UpModifier", 0.67f, $"WingGliderItem.UpModifier");

            // Helm
            Helm_X = Config.Bind("Helm", "X", 0.7f, $"Helm.X");
            // With the defaults the helm target sits at (0.7, 1.71, -1.75); a z of -1.75 is below
            // the -1.25 threshold in the UpdateTransform postfix, so the hidden player layer is
            // shown from this view.
            Helm_Y = Config.Bind("Helm", "Y", 1.71f, $"Helm.Y");
            Helm_Z = Config.Bind("Helm", "Z", -1.75f, $"Helm.Z");
            
            // Ship Weapon
            ShipWeapon_X = Config.Bind("ShipWeapon", "X", 1f, $"ShipWeapon.X");
            // These defaults give (1, -0.6, -0.8), used only when the turret is not remotely
            // piloted.
            ShipWeapon_Y = Config.Bind("ShipWeapon", "Y", -0.6f, $"ShipWeapon.Y");
            ShipWeapon_Z = Config.Bind("ShipWeapon", "Z", -0.8f, $"ShipWeapon.Z");

            // Patching comes after every Bind, so each config entry that the patch methods read is
            // already set. CreateAndPatchAll applies the HarmonyPatch attributes declared on
            // Plugin; the nested setter class carries none.
            harmonyInstance = Harmony.CreateAndPatchAll(typeof(Plugin));
        }

        public override bool Unload()
        {
            // UnpatchSelf removes only the patches made by this instance, and the null-conditional
            // handles an Unload with no completed Load; returning true reports the unload as done.
            harmonyInstance?.UnpatchSelf();
            return true;
        }

        /// <summary>
        /// Runs after CameraManager.Awake and overwrites the recoil controller's default settings.
        /// It only affects managers that wake after Load; to reach a live object, a value must go
        /// through the nested setters.
        /// </summary>
        [HarmonyPatch(typeof(CameraManager), "Awake")]
        [HarmonyPostfix]
        public static void CameraManager_Awake(CameraManager __instance)
        {
            DynamikaCameraRecoil dynamikaCameraRecoil = __instance.GetController<DynamikaCameraRecoil>();

            // The setting is read into a local, edited, and then assigned back at the end, so the
            // change reaches the controller whether CameraSetting is a struct or a class.
            DynamikaCamera.CameraSetting _defaultSettings = dynamikaCameraRecoil._defaultSettings;
            // The chained assignment gives _targetDistance and _targetDistanceAtVerticalLimits the
            // same value (both 0.8 with the default config), so one config entry drives both
            // fields.
            _defaultSettings._targetDistance = _defaultSettings._targetDistanceAtVerticalLimits = Default_TargetDistance.Value;
            _defaultSettings._shoulderModifier = Default_ShoulderModifier.Value;
            _defaultSettings._upModifier = Default_UpModifier.Value;
            dynamikaCameraRecoil._defaultSettings = _defaultSettings;
        }

        /// <summary>
        /// Applies the Sprinting and Climbing entries to each module's CinematikaSettingsOverride
        /// extension, with the same copy, edit and assign-back steps as the camera manager patch.
        /// </summary>
        [HarmonyPatch(typeof(DynamikaCharacter), "Awake")]
        [HarmonyPostfix]
        public static void DynamikaCharacter_Awake(DynamikaCharacter __instance)
        {
            // Sprinting
            MovementModule sprintingModule = __instance.GetMovementModule<Sprinting>();
            CinematikaSettingsOverride sprintingExtension = sprintingModule.GetExtension<CinematikaSettingsOverride>();
            DynamikaCamera.CameraSetting _cameraSetting = sprintingExtension._settingsOverride;
            _cameraSetting._targetDistance = _cameraSetting._targetDistanceAtVerticalLimits = Sprinting_TargetDistance.Value;
            _cameraSetting._shoulderModifier = Sprinting_ShoulderModifier.Value;
            _cameraSetting._upModifier = Sprinting_UpModifier.Value;
            sprintingExtension._settingsOverride = _cameraSetting;

            // Climbing
            MovementModule climbingModule = __instance.GetMovementModule<Climbing>();
            CinematikaSettingsOverride climbingExtension = climbingModule.GetExtension<CinematikaSettingsOverride>();
            // The local is reused for Climbing but fully reloaded from the climbing extension
            // first, so only the three fields set below differ from that extension's own values.
            _cameraSetting = climbingExtension._settingsOverride;
            _cameraSetting._targetDistance = _cameraSetting._targetDistanceAtVerticalLimits = Climbing_TargetDistance.Value;
            _cameraSetting._shoulderModifier = Climbing_ShoulderModifier.Value;
            _cameraSetting._upModifier = Climbing_UpModifier.Value;
            climbingExtension._settingsOverride = _cameraSetting;
        }

        /// <summary>
        /// Grappling hook and glider items own their movement module directly, so their Awake
        /// postfixes reach the override extension through _movementModule rather than through the
        /// character.
        /// </summary>
        [HarmonyPatch(typeof(GrapplingHook), "Awake")]
        [HarmonyPostfix]
        public static void GrapplingHook_Awake(GrapplingHook __instance)
        {
            CinematikaSettingsOverride extension = __instance._movementModule.GetExtension<CinematikaSettingsOverride>();

            DynamikaCamera.CameraSetting _cameraSetting = extension._settingsOverride;
            _cameraSetting._targetDistance = _cameraSetting._targetDistanceAtVerticalLimits = GrapplingHook_TargetDistance.Value;
            _cameraSetting._shoulderModifier = GrapplingHook_ShoulderModifier.Value;
            _cameraSetting._upModifier = GrapplingHook_UpModifier.Value;
            extension._settingsOverride = _cameraSetting;
        }

        /// <summary>
        /// Uses the same steps as the grappling hook patch, reading the WingGliderItem entries.
        /// </summary>
        [HarmonyPatch(typeof(WingGliderItem), "Awake")]
        [HarmonyPostfix]
        public static void WingGliderItem_Awake(WingGliderItem __instance)
        {
            CinematikaSettingsOverride extension = __instance._movementModule.GetExtension<CinematikaSettingsOverride>();

            DynamikaCamera.CameraSetting _cameraSetting = extension._settingsOverride;
            _cameraSetting._targetDistance = _cameraSetting._targetDistanceAtVerticalLimits = WingGliderItem_TargetDistance.Value;
            _cameraSetting._shoulderModifier = WingGliderItem_ShoulderModifier.Value;
            _cameraSetting._upModifier = WingGliderItem_UpModifier.Value;
            extension._settingsOverride = _cameraSetting;
        }

        /// <summary>
        /// As a prefix it moves the helm's camera target before the body of TakeControlOfShip runs.
        /// Harmony fills the helm parameter by name, so that parameter must keep the name it has in
        /// the patched method.
        /// </summary>
        [HarmonyPatch(typeof(LocalPlayer), nameof(LocalPlayer.TakeControlOfShip))]
        [HarmonyPrefix]
        public static void LocalPlayer_TakeControlOfShip(Helm helm)
        {
            // Transform.localPosition returns a copy of the Vector3, so the whole vector is edited
            // and assigned back.
            UnityEngine.Vector3 localPosition = helm._cameraTarget.localPosition;
            localPosition.x = Helm_X.Value;
            localPosition.y = Helm_Y.Value;
            localPosition.z = Helm_Z.Value;
            helm._cameraTarget.localPosition = localPosition;
        }

        /// <summary>
        /// Mirrors the helm prefix but branches on isRemotePiloting, which Harmony also injects by
        /// name. Remote piloting puts the target at (0, 0, 0); otherwise the ShipWeapon entries
        /// apply, which is (1, -0.6, -0.8) with the defaults.
        /// </summary>
        [HarmonyPatch(typeof(LocalPlayer), nameof(LocalPlayer.PilotTurret))]
        [HarmonyPrefix]
        public static void LocalPlayer_PilotTurret(ShipWeapon turret, bool isRemotePiloting)
        {
            UnityEngine.Vector3 localPosition = turret._cameraTarget.localPosition;
            localPosition.x = isRemotePiloting ? 0.0f : ShipWeapon_X.Value;
            localPosition.y = isRemotePiloting ? 0.0f : ShipWeapon_Y.Value;
            localPosition.z = isRemotePiloting ? 0.0f : ShipWeapon_Z.Value;
            turret._cameraTarget.localPosition = localPosition;
        }

        // Fix third person model hiding
        [HarmonyPatch(typeof(PilotCinematikaController), "UpdateTransform")]
        [HarmonyPostfix]
        public static void PilotCinematikaController_UpdateTransform(PilotCinematikaController __instance)
        {
            // Returns unless a target exists, third person is off and the target's local z is
            // below -1.25. With the default Helm z of -1.75 the bit gets set; with z at -1.0, or
            // NaN, the comparison fails and the mask is left alone. As a postfix it runs after
            // every UpdateTransform, so the bit is set again on each update while the condition
            // holds.
            if (__instance._manager.Target == null || __instance.ThirdPerson || !(__instance._manager.Target.localPosition.z < -1.25f))
                return;
            
            // Restore mask
            __instance._manager.Camera.cullingMask |= 1 << LayerMask.NameToLayer("PlayerHiddenFirstPerson");
        }

        /// <summary>
        /// After the toggle, third person gets a fixed target of (0, 1.71, -1.0) and first person
        /// gets the Helm entries back. The third-person z of -1.0 is above the -1.25 threshold, and
        /// the UpdateTransform postfix skips third person anyway.
        /// </summary>
        [HarmonyPatch(typeof(PilotCinematikaController), "ThirdPersonToggle")]
        [HarmonyPostfix]
        public static void PilotCinematikaController_ThirdPersonToggle(PilotCinematikaController __instance)
        {
            UnityEngine.Vector3 localPosition = __instance._manager.Target.localPosition;
            localPosition.x = __instance.ThirdPerson ? 0.0f : Helm_X.Value;
            localPosition.y = __instance.ThirdPerson ? 1.71f : Helm_Y.Value;
            localPosition.z = __instance.ThirdPerson ? -1.0f : Helm_Z.Value;
            __instance._manager.Target.localPosition = localPosition;
        }

        /// <summary>
        /// Setters that each change one camera value on the live game objects, store it in the
        /// matching config entry, and return a message for the user. Each setter's name hides the
        /// outer config field of the same name, so the entries are reached as Plugin.Name. Objects
        /// are found with FindObjectOfType on every call, not cached.
        /// </summary>
        private class DynamikaCameraSettingsSimpleChatCommands
        {
            /// <summary>
            /// Edits the recoil controller's default settings the same way the CameraManager Awake
            /// postfix does, then saves the value so that managers created later start with it.
            /// </summary>
            public static string Default_TargetDistance(float value)
            {
                DynamikaCameraRecoil dynamikaCameraRecoil = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>();
                DynamikaCamera.CameraSetting _defaultSettings = dynamikaCameraRecoil._defaultSettings;
                _defaultSettings._targetDistance = _defaultSettings._targetDistanceAtVerticalLimits = value;
                dynamikaCameraRecoil._defaultSettings = _defaultSettings;
                Plugin.Default_TargetDistance.Value = value;
                return $"Default TargetDistance now set to {value}";
            }
            /// <summary>
            /// Only the shoulder field changes; the other fields of the setting keep their current
            /// values.
            /// </summary>
            public static string Default_ShoulderModifier(float value)
            {
                DynamikaCameraRecoil dynamikaCameraRecoil = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>();
                DynamikaCamera.CameraSetting _defaultSettings = dynamikaCameraRecoil._defaultSettings;
                _defaultSettings._shoulderModifier = value;
                dynamikaCameraRecoil._defaultSettings = _defaultSettings;
                Plugin.Default_ShoulderModifier.Value = value;
                return $"Default ShoulderModifier now set to {value}";
            }

            /// <summary>
            /// The up-modifier counterpart of the two setters above, with the same read, edit and
            /// assign-back steps.
            /// </summary>
            public static string Default_UpModifier(float value)
            {
                DynamikaCameraRecoil dynamikaCameraRecoil = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>();
                DynamikaCamera.CameraSetting _defaultSettings = dynamikaCameraRecoil._defaultSettings;
                _defaultSettings._upModifier = value;
                dynamikaCameraRecoil._defaultSettings = _defaultSettings;
                Plugin.Default_UpModifier.Value = value;
                return $"Default UpModifier now set to {value}";
            }

            /// <summary>
            /// Sprinting and Climbing setters have no Awake __instance, so they reach the character
            /// through the recoil controller's _dynamikaCharacter and edit that module's override
            /// extension.
            /// </summary>
            public static string Sprinting_TargetDistance(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._targetDistance = _settingsOverride._targetDistanceAtVerticalLimits = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Sprinting_TargetDistance.Value = value;
                return $"Sprinting TargetDistance now set to {value}";
            }

            public static string Sprinting_ShoulderModifier(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._shoulderModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Sprinting_ShoulderModifier.Value = value;
                return $"Sprinting ShoulderModifier now set to {value}";
            }

            public static string Sprinting_UpModifier(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Sprinting>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._upModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Sprinting_UpModifier.Value = value;
                return $"Sprinting UpModifier now set to {value}";
            }

            /// <summary>
            /// Follows the same path as the Sprinting setters, selecting the Climbing module
            /// instead.
            /// </summary>
            public static string Climbing_TargetDistance(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._targetDistance = _settingsOverride._targetDistanceAtVerticalLimits = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Climbing_TargetDistance.Value = value;
                return $"Climbing TargetDistance now set to {value}";
            }

            public static string Climbing_ShoulderModifier(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._shoulderModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Climbing_ShoulderModifier.Value = value;
                return $"Climbing ShoulderModifier now set to {value}";
            }
            
            public static string Climbing_UpModifier(float value)
            {
                CinematikaSettingsOverride extension = UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter.GetMovementModule<Climbing>().GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._upModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.Climbing_UpModifier.Value = value;
                return $"Climbing UpModifier now set to {value}";
            }

            /// <summary>
            /// Grappling hook setters look in the Left utility slot. If the slot is empty,
            /// TryGetValue leaves utilityItem null; if it holds another item, TryCast yields null.
            /// In either case the method returns a message without touching the extension or the
            /// config.
            /// </summary>
            public static string GrapplingHook_TargetDistance(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Left, out utilityItem);
                if (utilityItem?.TryCast<GrapplingHook>() == null)
                {
                    return "Grappling hook is not equipped.";
                }

                // The cast result serves only as a check; the extension is reached through the
                // base UtilityItem's _movementModule.
                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._targetDistance = _settingsOverride._targetDistanceAtVerticalLimits = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.GrapplingHook_TargetDistance.Value = value;
                return $"GrapplingHook TargetDistance now set to {value}";
            }

            public static string GrapplingHook_ShoulderModifier(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Left, out utilityItem);
                if (utilityItem?.TryCast<GrapplingHook>() == null)
                {
                    return "Grappling hook is not equipped.";
                }

                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._shoulderModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.GrapplingHook_ShoulderModifier.Value = value;
                return $"GrapplingHook ShoulderModifier now set to {value}";
            }

            public static string GrapplingHook_UpModifier(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Left, out utilityItem);
                if (utilityItem?.TryCast<GrapplingHook>() == null)
                {
                    return "Grappling hook is not equipped.";
                }

                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._upModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.GrapplingHook_UpModifier.Value = value;
                return $"GrapplingHook UpModifier now set to {value}";
            }

            /// <summary>
            /// Glider setters follow the grappling hook ones but check the Buff slot and the
            /// WingGliderItem type.
            /// </summary>
            public static string WingGliderItem_TargetDistance(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Buff, out utilityItem);
                if (utilityItem?.TryCast<WingGliderItem>() == null)
                {
                    return "Wing Glider is not equipped.";
                }

                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._targetDistance = _settingsOverride._targetDistanceAtVerticalLimits = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.WingGliderItem_TargetDistance.Value = value;
                return $"WingGliderItem TargetDistance now set to {value}";
            }

            public static string WingGliderItem_ShoulderModifier(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Buff, out utilityItem);
                if (utilityItem?.TryCast<WingGliderItem>() == null)
                {
                    return "Wing Glider is not equipped.";
                }

                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._shoulderModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.WingGliderItem_ShoulderModifier.Value = value;
                return $"WingGliderItem ShoulderModifier now set to {value}";
            }

            public static string WingGliderItem_UpModifier(float value)
            {
                UtilityItem utilityItem;
                UnityEngine.Object.FindObjectOfType<CameraManager>().GetController<DynamikaCameraRecoil>()._dynamikaCharacter._utilityItems.TryGetValue(UtilitySlot.Buff, out utilityItem);
                if (utilityItem?.TryCast<WingGliderItem>() == null)
                {
                    return "Wing Glider is not equipped.";
                }

                CinematikaSettingsOverride extension = utilityItem._movementModule.GetExtension<CinematikaSettingsOverride>();
                DynamikaCamera.CameraSetting _settingsOverride = extension._settingsOverride;
                _settingsOverride._upModifier = value;
                extension._settingsOverride = _settingsOverride;
                Plugin.WingGliderItem_UpModifier.Value = value;
                return $"WingGliderItem UpModifier now set to {value}";
            }

            /// <summary>
            /// Helm setters require the local player to be piloting a Helm, which they find through
            /// the scene's PlayersService. Each moves the camera manager's current _target on one
            /// axis and saves the value, which the TakeControlOfShip prefix applies the next time a
            /// helm is taken.
            /// </summary>
            public static string Helm_X(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.Helm>() == null) {
                    return "Not on a helm.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();
                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.x = value;
            	cameraTarget.localPosition = localPosition;

                // The config is stored only after the live change, so a lookup that throws above
                // leaves the entry unchanged.
                Plugin.Helm_X.Value = value;
                return $"Helm X now set to {value}";
            }

            public static string Helm_Y(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.Helm>() == null) {
                    return "Not on a helm.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();
                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.y = value;
            	cameraTarget.localPosition = localPosition;

                Plugin.Helm_Y.Value = value;
                return $"Helm Y now set to {value}";
            }

            public static string Helm_Z(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.Helm>() == null) {
                    return "Not on a helm.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();

                // Only the Z setter is refused while ThirdPerson is on; X and Y have no such
                // check. Z is also the coordinate the UpdateTransform postfix compares with -1.25,
                // so setting -1.0 here stops the hidden layer from being restored.
                PilotCinematikaController pilotCinematikaController = cameraManager.GetController<PilotCinematikaController>();
                if (pilotCinematikaController.ThirdPerson) {
                    return "Leave third person before adjusting helm view settings.";
                }

                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.z = value;
            	cameraTarget.localPosition = localPosition;

                Plugin.Helm_Z.Value = value;
                return $"Helm Z now set to {value}";
            }

            /// <summary>
            /// Turret setters mirror the helm ones, with a ShipWeapon check instead. They apply the
            /// value even while the turret is remotely piloted, a case in which the PilotTurret
            /// prefix places the target at zero.
            /// </summary>
            public static string ShipWeapon_X(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.ShipWeapon>() == null) {
                    return "Not on a turret.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();
                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.x = value;
            	cameraTarget.localPosition = localPosition;

                Plugin.ShipWeapon_X.Value = value;
                return $"ShipWeapon X now set to {value}";
            }

            public static string ShipWeapon_Y(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.ShipWeapon>() == null) {
                    return "Not on a turret.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();
                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.y = value;
            	cameraTarget.localPosition = localPosition;

                Plugin.ShipWeapon_Y.Value = value;
                return $"ShipWeapon Y now set to {value}";
            }

            public static string ShipWeapon_Z(float value) {
                if (WildSkies.Service.SceneContextInstaller.ResolveObject<WildSkies.Service.PlayersService>().LocalPlayer.CurrentlyPiloting?.TryCast<WildSkies.ShipParts.ShipWeapon>() == null) {
                    return "Not on a turret.";
                }

                CameraManager cameraManager = UnityEngine.Object.FindObjectOfType<CameraManager>();
                Transform cameraTarget = cameraManager._target;

            	Vector3 localPosition = cameraTarget.localPosition;
            	localPosition.z = value;
            	cameraTarget.localPosition = localPosition;

                Plugin.ShipWeapon_Z.Value = value;
                return $"ShipWeapon Z now set to {value}";
            }
        }
    }
}
