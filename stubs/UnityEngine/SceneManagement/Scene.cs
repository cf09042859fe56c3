// Stand-in for UnityEngine.SceneManagement's Scene handle and LoadSceneMode (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// A handle; the scene's data lives in the SceneManager.
    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle => m_Handle;

        /// <summary>
        /// For a scene that isn't loaded this returns an empty array here, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (ReferenceEquals(go.transform.parent, null) && go.sceneHandle == m_Handle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public bool Equals(Scene other) => m_Handle == other.m_Handle;

        public override bool Equals(object other) => other is Scene s && Equals(s);

        public override int GetHashCode() => m_Handle;

        public override string ToString() => SceneManager.Data(m_Handle)?.Name ?? "(invalid scene)";
    }
}
