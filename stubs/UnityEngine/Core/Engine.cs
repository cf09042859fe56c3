// Stand-in for Unity's player loop internals: object registry, message order, deferred destroy (Unity is not available here).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();

        #region Registry

        internal static void RegisterGameObject(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void RegisterComponent(Component component)
        {
            components.Add(component);
        }

        internal static GameObject[] GameObjectsSnapshot() => gameObjects.FindAll(go => !go.isDestroyed).ToArray();

        internal static Coroutine[] CoroutinesSnapshot() => coroutines.ToArray();

        internal static void AddCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
        }

        /// A routine that yielded another one goes on as soon as that one ends.
        internal static void ResumeWaitersOf(Coroutine finished)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.IsWaitingFor(finished))
                {
                    coroutine.Step();
                }
            }
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.Owner, owner))
                {
                    coroutine.Stop();
                }
            }
        }

        #endregion

        #region Activation

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                AddSubtree(t.GetChild(i).gameObject, list);
            }
        }

        /// Brings every component under root in line with its object's activeInHierarchy: Awake, OnEnable, OnDisable.
        internal static void SyncActivation(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component component in go.ComponentsSnapshot())
                {
                    SyncComponent(component);
                }
            }
        }

        internal static void SyncComponent(Component component)
        {
            GameObject go = component.m_GameObject;
            if (component.isDestroyed || go == null || go.isDestroyed)
            {
                return;
            }
            if (go.activeInHierarchy && !component.awoken)
            {
                component.awoken = true;
                component.EngineAwake();
                if (component.isDestroyed)
                {
                    return;
                }
            }
            bool active = go.activeInHierarchy;
            bool shouldRun = active && component.EnabledFlag;
            if (shouldRun && !component.enabledState)
            {
                component.enabledState = true;
                component.EngineEnable();
            }
            else if (!shouldRun && component.enabledState)
            {
                component.enabledState = false;
                component.EngineDisable();
            }
            if (!active && component is MonoBehaviour behaviour)
            {
                StopCoroutinesOf(behaviour);
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        internal static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        /// Destroys with messages: OnDisable for running components, then OnDestroy for awoken ones.
        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                // A Transform is passed over without any message here; Unity instead logs an error
                // that a Transform cannot be destroyed and that the GameObject should be destroyed
                // instead.
                case Transform _:
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                case ScriptableObject asset:
                    MessageTable.Send(asset, "OnDisable");
                    MessageTable.Send(asset, "OnDestroy");
                    asset.isDestroyed = true;
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> subtree = Subtree(root);
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentsSnapshot())
                {
                    if (component.enabledState && !component.isDestroyed)
                    {
                        component.enabledState = false;
                        component.EngineDisable();
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentsSnapshot())
                {
                    if (component.awoken && !component.isDestroyed)
                    {
                        component.awoken = false;
                        component.EngineDestroy();
                    }
                }
            }
            Transform parent = root.transform.parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.RemoveChild(root.transform);
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentsSnapshot())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        StopCoroutinesOf(behaviour);
                    }
                    component.isDestroyed = true;
                }
                go.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.enabledState)
            {
                component.enabledState = false;
                component.EngineDisable();
            }
            if (component.awoken)
            {
                component.awoken = false;
                component.EngineDestroy();
            }
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutinesOf(behaviour);
            }
            component.m_GameObject?.DetachComponent(component);
            component.isDestroyed = true;
        }

        #endregion

        #region Frame

        internal static void Tick(float deltaTime)
        {
            // Time moves only by the step the caller passes in, whereas Unity measures the real
            // time between frames.
            Time.Advance(deltaTime);
            SceneManager.AdvanceOperations();

            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed && behaviour.enabledState && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.EngineStart();
                }
            }

            // Unlike Unity's player loop, a tick sends no FixedUpdate, no OnGUI and no rendering
            // callbacks. It runs only Start, Update, the coroutine pass, built-in component work
            // and LateUpdate, then processes the destroy queue.
            SendToRunning("Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }

            foreach (Component component in components.ToArray())
            {
                if (!(component is MonoBehaviour) && !component.isDestroyed && component.enabledState)
                {
                    component.EngineFrame(Time.deltaTime);
                }
            }

            SendToRunning("LateUpdate");

            ProcessDestroyQueue();
            gameObjects.RemoveAll(go => go.isDestroyed);
            components.RemoveAll(component => component.isDestroyed);
            coroutines.RemoveAll(coroutine => coroutine.Done);
        }

        private static void SendToRunning(string message)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.started && behaviour.enabledState && !behaviour.isDestroyed)
                {
                    MessageTable.Send(behaviour, message);
                }
            }
        }

        /// Sends a message to every script on an active object.
        internal static void Broadcast(string message, object argument, bool withArgument)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    if (withArgument)
                    {
                        MessageTable.Send(behaviour, message, argument);
                    }
                    else
                    {
                        MessageTable.Send(behaviour, message);
                    }
                }
            }
        }

        /// Forgets every object without sending messages.
        internal static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.isDestroyed = true;
            }
            foreach (Component component in components)
            {
                component.isDestroyed = true;
            }
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Stop();
            }
            gameObjects.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        #endregion
    }
}
