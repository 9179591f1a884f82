// Stand-in for HarmonyX, the Harmony that BepInEx ships: its patch attributes and Harmony.CreateAndPatchAll/UnpatchSelf,
// handing the real patching to Lib.Harmony.
extern alias LibHarmony;
using System.Reflection;
using Lib = LibHarmony::HarmonyLib;

namespace HarmonyLib
{
    /// <summary>
    /// HarmonyPatch goes on methods only here; in HarmonyX it may also sit on the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HarmonyPatch(Type declaringType, string methodName) : Attribute
    {
        public Type DeclaringType { get; } = declaringType;
        public string MethodName { get; } = methodName;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class HarmonyPrefix : Attribute;

    [AttributeUsage(AttributeTargets.Method)]
    public class HarmonyPostfix : Attribute;

    public class Harmony
    {
        private readonly Lib.Harmony harmony = new(Guid.NewGuid().ToString());

        // Patches each static method of the type that carries HarmonyPatch into its target, as prefix or postfix.
        public static Harmony CreateAndPatchAll(Type type)
        {
            var instance = new Harmony();
            foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var patch = method.GetCustomAttribute<HarmonyPatch>();
                if (patch == null)
                    continue;
                var hook = new Lib.HarmonyMethod(method);
                instance.harmony.Patch(Lib.AccessTools.Method(patch.DeclaringType, patch.MethodName),
                    prefix: method.IsDefined(typeof(HarmonyPrefix)) ? hook : null,
                    postfix: method.IsDefined(typeof(HarmonyPostfix)) ? hook : null);
            }
            return instance;
        }

        public void UnpatchSelf() => harmony.UnpatchAll(harmony.Id);
    }
}
