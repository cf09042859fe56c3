// Stand-in for UnityEngine's Collider family and CharacterController (no physics here; Unity is not available).
using System;

namespace UnityEngine
{
    /// No physics runs here: the host sends OnTriggerEnter/OnTriggerExit itself.
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    /// Move shifts the transform by the motion (nothing blocks it) and reports velocity = motion / deltaTime.
    public class CharacterController : Collider
    {
        private Vector3 lastMotion;
        private int lastMoveFrame = -1;

        public Vector3 velocity { get; private set; }

        public bool isGrounded => true;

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
            return CollisionFlags.Below;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(speed * Time.deltaTime);
            return true;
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
