// Stand-in for Il2CppInterop's Il2CppObjectBase, the base of every IL2CPP object as BepInEx's plug-ins see it.
namespace Il2CppInterop.Runtime.InteropTypes
{
    public class Il2CppObjectBase
    {
        // The object as T, else null.
        public T TryCast<T>() where T : Il2CppObjectBase => this as T;
    }
}
