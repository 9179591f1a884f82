// Stand-in for Il2CppInterop's Il2CppObjectBase, the base of every IL2CPP object as BepInEx's plug-ins see it.
// It sits in UnityEngine, beside its only subclass, since Plugin.cs names no Il2CppInterop namespace.
namespace UnityEngine
{
    public class Il2CppObjectBase
    {
        // The object as T, else null.
        public T TryCast<T>() where T : Il2CppObjectBase => this as T;
    }
}
