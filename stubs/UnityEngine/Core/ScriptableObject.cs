// Stand-in for UnityEngine's ScriptableObject data assets (Unity is not available here).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// A new instance; Awake and OnEnable are sent as Unity does when an asset is created.
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created: it is not a non-abstract ScriptableObject.");
                return null;
            }
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            MessageTable.Send(instance, "Awake");
            MessageTable.Send(instance, "OnEnable");
            return instance;
        }
    }
}
