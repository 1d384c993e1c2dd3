// Stand-in for the Unity engine's ScriptableObject: not the engine. A plain data object; created by
// CreateInstance or read from JSON by Resources.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(System.Type type) => (ScriptableObject)Construct(type);
    }
}
