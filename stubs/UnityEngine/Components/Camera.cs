// Stand-in for UnityEngine's Camera and Canvas (nothing is rendered; Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> enabledCameras = new List<Camera>();

        [SerializeField] private int m_CullingMask = -1;

        public int cullingMask
        {
            get => m_CullingMask;
            set => m_CullingMask = value;
        }

        /// The first enabled camera.
        public static Camera main
        {
            // Returns the earliest enabled camera whatever its tag, unlike Unity, where only a
            // camera tagged MainCamera counts.
            get
            {
                enabledCameras.RemoveAll(c => !c);
                return enabledCameras.Count > 0 ? enabledCameras[0] : null;
            }
        }

        internal override void EngineEnable()
        {
            enabledCameras.Add(this);
        }

        internal override void EngineDisable()
        {
            enabledCameras.Remove(this);
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;

        public Camera worldCamera
        {
            get => m_Camera;
            set => m_Camera = value;
        }
    }
}
