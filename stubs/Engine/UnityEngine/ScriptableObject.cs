// Stand-in for Unity's ScriptableObject: data assets, created in code or loaded by Resources.
using System;
using Engine;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.Wake();
            return asset;
        }

        // Awake and OnEnable, as Unity calls them when an asset is created or loaded.
        internal void Wake()
        {
            Runtime.Call(this, Runtime.FindMethod(GetType(), "Awake", 0), null);
            Runtime.Call(this, Runtime.FindMethod(GetType(), "OnEnable", 0), null);
        }
    }
}
