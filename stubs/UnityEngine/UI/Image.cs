// Stand-in for UnityEngine.UI's Image (Unity is not available here).
namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Image, this stub ignores the sprite when it builds the mesh.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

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
    }
}
