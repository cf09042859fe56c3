// Stand-in for UnityEngine's GameObject: components, activation and scene membership (Unity is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool isActiveSelf;
        private Transform m_Transform;

        internal int sceneHandle;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true)
        {
        }

        /// Builds a GameObject with its Transform, registered in the current scene; activeSelf as given, no messages.
        internal GameObject(string name, bool active)
        {
            this.name = name;
            isActiveSelf = active;
            sceneHandle = SceneManager.CurrentTargetHandle;
            m_Transform = new Transform();
            AttachSilently(m_Transform);
            Engine.RegisterGameObject(this);
        }

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public int layer { get; set; }

        public bool activeSelf => isActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !isActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => new Scene(m_Transform.root.gameObject.sceneHandle);

        public void SetActive(bool value)
        {
            if (isDestroyed || isActiveSelf == value)
            {
                return;
            }
            isActiveSelf = value;
            Engine.SyncActivation(this);
        }

        /// Changes activeSelf without sending messages (used while a clone is being put together).
        internal void SetActiveSilently(bool value)
        {
            isActiveSelf = value;
        }

        internal void MoveToScene(int handle)
        {
            sceneHandle = handle;
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                m_Transform.GetChild(i).gameObject.MoveToScene(handle);
            }
        }

        #region Components

        internal List<Component> ComponentList => components;

        internal Component[] ComponentsSnapshot() => components.ToArray();

        internal void AttachSilently(Component component)
        {
            component.m_GameObject = this;
            components.Add(component);
            Engine.RegisterComponent(component);
        }

        internal void DetachComponent(Component component)
        {
            components.Remove(component);
        }

        /// Swaps the plain Transform for a RectTransform, keeping its place in the hierarchy.
        internal RectTransform ReplaceTransformWithRect()
        {
            if (m_Transform is RectTransform existing)
            {
                return existing;
            }
            var rect = new RectTransform();
            rect.m_GameObject = this;
            m_Transform.HandOverTo(rect);
            components[components.IndexOf(m_Transform)] = rect;
            m_Transform.isDestroyed = true;
            m_Transform = rect;
            Engine.RegisterComponent(rect);
            return rect;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransformWithRect();
            }
            if (typeof(UI.Graphic).IsAssignableFrom(componentType))
            {
                ReplaceTransformWithRect();
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            AttachSilently(component);
            Engine.SyncComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (!component.isDestroyed && component is T match)
                {
                    return match;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            CollectOwn(found);
            return found.ToArray();
        }

        private void CollectOwn<T>(List<T> found)
        {
            foreach (Component component in components)
            {
                if (!component.isDestroyed && component is T match)
                {
                    found.Add(match);
                }
            }
        }

        /// Depth-first, this object first; inactive objects only when asked.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default;
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                T found = m_Transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(found);
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                m_Transform.GetChild(i).gameObject.CollectInChildren(found, includeInactive);
            }
        }

        #endregion

        /// Calls the named method, by reflection, on every MonoBehaviour of this object that has it.
        public void SendMessage(string methodName, object value)
        {
            // This stub calls the method whether or not the object is active, and says nothing
            // when no component has it. Unity sends no messages to inactive objects, and by
            // default logs an error when there is no receiver.
            foreach (Component component in ComponentsSnapshot())
            {
                if (component.isDestroyed || !(component is MonoBehaviour))
                {
                    continue;
                }
                MessageTable.InvokeByName(component, methodName, value);
            }
        }
    }
}
