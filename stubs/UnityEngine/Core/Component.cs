// Stand-in for UnityEngine's Component and Behaviour (Unity is not available here).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// Awake has been sent (the object was active in the hierarchy once).
        internal bool awoken;

        /// OnEnable has been sent and OnDisable not yet: the component is live for Update.
        internal bool enabledState;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.transform;

        internal override string GetObjectName() => m_GameObject != null ? m_GameObject.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);

        /// Whether this component wants enable messages and per-frame work (Behaviour: its enabled flag).
        internal virtual bool EnabledFlag => true;

        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        internal virtual void EngineDestroy()
        {
        }

        /// Per-frame work of a built-in component, run while it is enabled on an active object.
        internal virtual void EngineFrame(float deltaTime)
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (!isDestroyed && m_GameObject != null)
                {
                    Engine.SyncComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;

        internal override bool EnabledFlag => m_Enabled;
    }
}
