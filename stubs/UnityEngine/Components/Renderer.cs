// Stand-in for UnityEngine's Renderer family (Renderer, ParticleSystemRenderer, MeshRenderer) (Unity is not available here).
namespace UnityEngine
{
    /// Nothing is drawn; the settings are kept.
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Material m_Material;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }

        public Material material
        {
            get => m_Material;
            set => m_Material = value;
        }

        public Material sharedMaterial
        {
            get => m_Material;
            set => m_Material = value;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }
}
