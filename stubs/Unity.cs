// Stand-in for the Unity engine, plain: objects that FindObjectOfType finds, transforms, vectors, a camera and its layers.
using Il2CppInterop.Runtime.InteropTypes;

namespace UnityEngine
{
    public class Object : Il2CppObjectBase
    {
        // The objects of the loaded scene.
        internal static readonly List<Object> Loaded = new();

        public Object() => Loaded.Add(this);

        public static T FindObjectOfType<T>() where T : Object => Loaded.OfType<T>().FirstOrDefault();
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public class Transform : Object
    {
        public Vector3 localPosition;
    }

    public class Camera : Object
    {
        // A bit for each layer that the camera renders; all of them at first.
        public int cullingMask = -1;
    }

    public struct LayerMask
    {
        private static readonly string[] Layers = ["Default", "PlayerHiddenFirstPerson"];

        public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);
    }
}
