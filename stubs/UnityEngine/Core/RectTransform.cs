// Stand-in for UnityEngine's RectTransform: anchors, pivot, size and anchored position (Unity is not available here).
namespace UnityEngine
{
    /// localPosition.xy = the anchor reference point in the parent's rect + anchoredPosition.
    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// There is no pivot property here, so the pivot stays at this centre default, while
        /// Unity's RectTransform exposes a settable pivot.
        /// </summary>
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set => KeepAnchored(() => m_AnchorMin = value);
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set => KeepAnchored(() => m_AnchorMax = value);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReference();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        /// The rectangle in this transform's own space: its size comes from the anchors' spread in the parent plus sizeDelta.
        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect();
                Vector2 size = new Vector2(
                    parentRect.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                    parentRect.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        private Rect ParentRect() => parent is RectTransform parentRect ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);

        private Vector2 AnchorReference()
        {
            Rect parentRect = ParentRect();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(parentRect.x + parentRect.width * ax, parentRect.y + parentRect.height * ay);
        }

        private void KeepAnchored(System.Action change)
        {
            Vector2 anchored = anchoredPosition;
            change();
            anchoredPosition = anchored;
        }
    }
}
