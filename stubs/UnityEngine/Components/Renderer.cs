// Stand-in for UnityEngine's Renderer family (Renderer, ParticleSystemRenderer) (Unity is not available here).
namespace UnityEngine
{
    /// Nothing is drawn; the settings are kept.
    public class Renderer : Component
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
