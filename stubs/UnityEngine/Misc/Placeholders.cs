// Stand-in for the Unity engine's UnityEngine.Serialization and UnityEditor namespaces: imported by the code, nothing in them is used.
namespace UnityEngine.Serialization {
    internal static class SerializationPlaceholder { }
}

namespace UnityEditor {
    internal static class EditorPlaceholder { }
}
