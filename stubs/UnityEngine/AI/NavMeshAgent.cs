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

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        internal override void EngineFrame(float deltaTime)
        {
            if (!hasDestination || deltaTime <= 0f)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = target - position;
            float distance = toTarget.magnitude;
            if (distance <= m_StoppingDistance || distance < 1E-04f)
            {
                return;
            }
            float step = System.Math.Min(m_Speed * deltaTime, distance - m_StoppingDistance);
            Vector3 direction = toTarget / distance;
            transform.position = position + direction * step;
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1E-06f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * deltaTime);
            }
        }
    }
}
