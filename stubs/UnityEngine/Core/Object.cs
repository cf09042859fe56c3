// Stand-in for UnityEngine.Object: identity, "destroyed means null", Instantiate and Destroy (Unity is not available here).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        private readonly int instanceId;
        private string objectName = string.Empty;

        internal bool isDestroyed;
        internal bool destroyQueued;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value ?? string.Empty);
        }

        internal virtual string GetObjectName() => objectName;

        internal virtual void SetObjectName(string value)
        {
            objectName = value;
        }

        public int GetInstanceID() => instanceId;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode() => instanceId;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        #region Instantiate

        /// <summary>
        /// Unity also has Instantiate(original, position, rotation) with no parent, and
        /// Instantiate(original, parent, instantiateInWorldSpace). This stub offers neither.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        #endregion

        #region Destroy and find

        /// Destroys the object at the end of the current frame.
        public static void Destroy(Object obj)
        {
            // Unity's delayed Destroy(obj, t) and DestroyImmediate are absent from this stub; only
            // this end-of-frame form exists.
            if (IsNull(obj) || obj.destroyQueued)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
                return;
            }
            obj.destroyQueued = true;
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity logs a warning when it is given an object that is not a root. This stub gives
            // no warning and moves the object's whole root hierarchy to the DontDestroyOnLoad
            // scene.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            Transform root = go.transform.root;
            root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
        }

        /// The first live object of type T whose GameObject is active in the hierarchy.
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (IsNull(go) || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (Component component in go.ComponentsSnapshot())
                {
                    if (!IsNull(component) && type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (IsNull(go) || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T asT)
                {
                    found.Add(asT);
                }
                foreach (Component component in go.ComponentsSnapshot())
                {
                    if (!IsNull(component) && component is T c)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        #endregion
    }
}
