// Stand-in for Cinemachine 2.x's CinemachineBrain (the Cinemachine package is not available here).
using UnityEngine;

namespace Cinemachine
{
    /// Each LateUpdate moves the virtual cameras and copies the live one's pose at once (no blending).
    public class CinemachineBrain : MonoBehaviour
    {
        public bool IsBlending => false;

        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase live = null;
                foreach (var virtualCamera in CinemachineVirtualCameraBase.EnabledCameras)
                {
                    if (live == null
                        || virtualCamera.m_Priority > live.m_Priority
                        || (virtualCamera.m_Priority == live.m_Priority && virtualCamera.ActivationStamp > live.ActivationStamp))
                    {
                        live = virtualCamera;
                    }
                }

                return live;
            }
        }

        private void LateUpdate()
        {
            foreach (var virtualCamera in CinemachineVirtualCameraBase.EnabledCameras.ToArray())
            {
                virtualCamera.UpdateCameraState();
            }

            var liveCamera = ActiveVirtualCamera;
            if (liveCamera == null)
            {
                return;
            }

            transform.position = liveCamera.transform.position;
            transform.rotation = liveCamera.transform.rotation;
        }
    }
}
