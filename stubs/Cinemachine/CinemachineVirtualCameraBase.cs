// Stand-in for Cinemachine 2.x's CinemachineVirtualCameraBase (the Cinemachine package is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    /// A virtual camera with a priority; enabled ones register so the brain can pick the live one.
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        private static readonly List<CinemachineVirtualCameraBase> enabledCameras = new List<CinemachineVirtualCameraBase>();
        private static int activationCounter;

        /// <summary>
        /// The enabled camera with the highest priority is live; 10 is Cinemachine's default.
        /// </summary>
        public int m_Priority = 10;

        private int activationStamp;

        public abstract Transform Follow { get; set; }

        /// <summary>
        /// The enabled, active cameras in the order they were enabled.
        /// </summary>
        internal static List<CinemachineVirtualCameraBase> EnabledCameras
        {
            get
            {
                enabledCameras.RemoveAll(_camera => _camera == null || !_camera.enabled || !_camera.gameObject.activeInHierarchy);
                return enabledCameras;
            }
        }

        /// <summary>
        /// Among equal priorities the most recently enabled camera wins.
        /// </summary>
        internal int ActivationStamp => activationStamp;

        /// <summary>
        /// Moves the camera for this frame; the brain calls it before reading the live camera.
        /// </summary>
        internal abstract void UpdateCameraState();

        protected virtual void OnEnable()
        {
            activationStamp = ++activationCounter;
            enabledCameras.Remove(this);
            enabledCameras.Add(this);
        }

        protected virtual void OnDisable()
        {
            enabledCameras.Remove(this);
        }
    }
}
