// Stand-in for UnityEngine.AI.NavMeshAgent: no navmesh, the agent walks straight to its destination (Unity is not available here).
namespace UnityEngine.AI
{
    /// Each frame a moving agent steps toward its destination at its speed and turns to face where it goes.
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_AngularSpeed = 120f;
        [SerializeField] private float m_Acceleration = 8f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_UpdateRotation = true;

        private Vector3 target;
        private bool hasDestination;
        private bool stopped;

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public float angularSpeed
        {
            get => m_AngularSpeed;
            set => m_AngularSpeed = value;
        }

        public float acceleration
        {
            get => m_Acceleration;
            set => m_Acceleration = value;
        }

        public float stoppingDistance
        {
            get => m_StoppingDistance;
            set => m_StoppingDistance = value;
        }

        public bool updateRotation
        {
            get => m_UpdateRotation;
            set => m_UpdateRotation = value;
        }

        public bool isStopped
        {
            get => stopped;
            set
            {
                stopped = value;
                if (value)
                {
                    velocity = Vector3.zero;
                }
            }
        }

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set => SetDestination(value);
        }

        public Vector3 velocity { get; set; }

        public bool hasPath => hasDestination;

        public bool pathPending => false;

        public bool isOnNavMesh => isActiveAndEnabled;

        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        public void ResetPath()
        {
            hasDestination = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasDestination = false;
            velocity = Vector3.zero;
            return true;
        }

        internal override void EngineFrame(float deltaTime)
        {
            if (!hasDestination || stopped || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = target - position;
            float distance = toTarget.magnitude;
            if (distance <= m_StoppingDistance || distance < 1E-04f)
            {
                velocity = Vector3.zero;
                return;
            }
            float step = System.Math.Min(m_Speed * deltaTime, distance - m_StoppingDistance);
            Vector3 direction = toTarget / distance;
            transform.position = position + direction * step;
            velocity = direction * (step / deltaTime);
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1E-06f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * deltaTime);
            }
        }
    }
}
