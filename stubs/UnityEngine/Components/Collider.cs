// Stand-in for UnityEngine's Collider family and CharacterController (no physics here; Unity is not available).
using System;

namespace UnityEngine
{
    /// No physics runs here: the host sends OnTriggerEnter/OnTriggerExit itself.
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0
    }

    /// Move shifts the transform by the motion (nothing blocks it) and reports velocity = motion / deltaTime.
    public class CharacterController : Collider
    {
        private Vector3 lastMotion;
        private int lastMoveFrame = -1;

        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            if (lastMoveFrame == Time.frameCount)
            {
                lastMotion += motion;
            }
            else
            {
                lastMotion = motion;
                lastMoveFrame = Time.frameCount;
            }
            velocity = Time.deltaTime > 0f ? lastMotion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }

        /// A controller that was not moved this frame stands still.
        internal override void EngineFrame(float deltaTime)
        {
            if (lastMoveFrame != Time.frameCount)
            {
                velocity = Vector3.zero;
            }
        }
    }
}
