// Stand-in for Cinemachine 2.x's CinemachineVirtualCamera (the Cinemachine package is not available here).
using UnityEngine;

namespace Cinemachine
{
    /// Follows its target at one offset, the one it had from its first target; the rotation is left alone.
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        [SerializeField]
        private Transform m_Follow;

        private Vector3 followOffset;
        private bool hasOffset;

        public override Transform Follow
        {
            get => m_Follow;
            set
            {
                m_Follow = value;
                if (!hasOffset)
                {
                    CaptureOffset();
                }
            }
        }

        internal override void UpdateCameraState()
        {
            if (m_Follow == null)
            {
                return;
            }

            // A target set in the Inspector has its offset taken on the first update.
            if (!hasOffset)
            {
                CaptureOffset();
            }

            transform.position = m_Follow.position + followOffset;
        }

        private void CaptureOffset()
        {
            if (m_Follow == null)
            {
                return;
            }

            followOffset = transform.position - m_Follow.position;
            hasOffset = true;
        }
    }
}
