// Part of the engine stand-in: ScriptableObject, a data asset (Instantiate copies it).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Init(so);
            return so;
        }
        internal static void Init(ScriptableObject so) { GameObject.Call(so, "Awake"); GameObject.Call(so, "OnEnable"); }
    }
}
