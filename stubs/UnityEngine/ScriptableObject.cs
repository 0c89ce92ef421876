// Stand-in for UnityEngine.ScriptableObject: data asset object; CreateInstance runs Awake and OnEnable like the engine.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Wake(so);
            return so;
        }

        internal static void Wake(ScriptableObject so)
        {
            Messages.Call(so, "Awake", out _);
            Messages.Call(so, "OnEnable", out _);
        }
    }
}
