// Stand-in for UnityEngine.UI's Image (Unity is not available here).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (ReferenceEquals(m_Sprite, value))
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get => m_Type;
            set => m_Type = value;
        }

        /// Clamped to [0, 1], as in Unity.
        public float fillAmount
        {
            get => m_FillAmount;
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                SetVerticesDirty();
            }
        }

        public bool preserveAspect
        {
            get => m_PreserveAspect;
            set => m_PreserveAspect = value;
        }
    }
}
