using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace CodeBase.UserInterface.UIGradient
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class UIGradient : BaseMeshEffect
    {
        /// <summary>
        /// FormerlySerializedAs lets assets saved under the old field names load into these fields.
        /// </summary>
        [SerializeField, FormerlySerializedAs("ColorRight")]
        private Color color1 = Color.red;

        [SerializeField, FormerlySerializedAs("ColorLeft")]
        private Color color2 = Color.blue;

        /// <summary>
        /// Range limits only the Inspector slider. Values set from code are not clamped.
        /// </summary>
        [SerializeField, FormerlySerializedAs("Angle"), Range(-180.0f, 180.0f)]
        private float angle = 0f;

        [SerializeField, FormerlySerializedAs("KeepAspectRatio")]
        private bool ignoreRatio = true;

        public override void ModifyMesh(VertexHelper _vh)
        {
        }
    }
}
