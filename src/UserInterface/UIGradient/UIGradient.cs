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
            if (!enabled)
                return;

            var rect = graphic.rectTransform.rect;
            var direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
            // Unless the ratio is ignored, the direction is corrected by the rect's proportions, so
            // a wide rect keeps the angle it shows.
            if (!ignoreRatio)
            {
                direction.x *= rect.width / rect.height;
                direction = direction.normalized;
            }

            var vertex = new UIVertex();
            for (int i = 0; i < _vh.currentVertCount; i++)
            {
                _vh.PopulateUIVertex(ref vertex, i);
                // The vertex's place along the direction: 0 on the color2 side, 1 on the color1 side.
                // At angle 0 color2 is on the left and color1 on the right.
                var x = (vertex.position.x - rect.center.x) / rect.width;
                var y = (vertex.position.y - rect.center.y) / rect.height;
                vertex.color *= Color.Lerp(color2, color1, x * direction.x + y * direction.y + 0.5f);
                _vh.SetUIVertex(vertex, i);
            }
        }
    }
}
