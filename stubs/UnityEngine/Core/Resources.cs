// Stand-in for UnityEngine's Resources.Load: blank placeholder assets named after their path (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// The same blank asset for the same path and type each time, as a loaded asset would be.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (systemTypeInstance, path);
            if (loaded.TryGetValue(key, out Object asset) && asset)
            {
                return asset;
            }
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject))
            {
                var prefab = new GameObject(assetName, false);
                prefab.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
                asset = prefab;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                asset = ScriptableObject.CreateInstance(systemTypeInstance);
            }
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            }
            asset.name = assetName;
            loaded[key] = asset;
            return asset;
        }
    }
}
