// Stand-in for TextMeshPro's TMP_Text base class (the TextMeshPro package is not available here).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A text graphic that keeps its string. Nothing is laid out or drawn.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = string.Empty;

        public virtual string text
        {
            get => m_text;
            set => m_text = value;
        }
    }
}
