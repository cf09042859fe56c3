// Stand-in for UnityEngine.AI.NavMeshAgent: no navmesh, the agent walks straight to its destination (Unity is not available here).
namespace UnityEngine.AI
{
    /// Each frame a moving agent steps toward its destination at its speed and turns to face where it goes.
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_AngularSpeed = 120f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_UpdateRotation = true;

        private Vector3 target;
        private bool hasDestination;

        /// When false the agent only gives the way (desiredVelocity) and the caller moves the transform.
        public bool updatePosition { get; set; } = true;

        /// Full speed straight toward the destination; zero within the stopping distance.
        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 toTarget = target - transform.position;
                float distance = toTarget.magnitude;
                if (!hasDestination || distance <= m_StoppingDistance || distance < 1E-04f)
                {
                    return Vector3.zero;
                }
                return toTarget / distance * m_Speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        internal override void EngineFrame(float deltaTime)
        {
            Vector3 velocity = desiredVelocity;
            if (deltaTime <= 0f || velocity == Vector3.zero)
            {
                return;
            }
            Vector3 direction = velocity.normalized;
            if (updatePosition)
            {
                float distance = (target - transform.position).magnitude;
                transform.position += direction * System.Math.Min(m_Speed * deltaTime, distance - m_StoppingDistance);
            }
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1E-06f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * deltaTime);
            }
        }
    }
}
