// Stand-in for UnityEngine.EventSystems.UIBehaviour, the base of the UI components (Unity is not available here).
namespace UnityEngine.EventSystems
{
    /// The UI components' messages are virtual here, as in Unity, so subclasses override them.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
