/*
 * Tints UI text vertices with a two-color gradient along a chosen angle, applied to each character
 * quad rather than across the whole text. Each corner's place comes from the vertex index, not its
 * coordinates, so the result depends on the mesh keeping four vertices per glyph in that order.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace CodeBase.UserInterface.UIGradient
{
    [AddComponentMenu("UI/Effects/Text Gradient")]
    public class UITextGradient : BaseMeshEffect
    {
        [SerializeField, FormerlySerializedAs("color1")]
        private Color color1 = Color.white;

        [SerializeField, FormerlySerializedAs("color2")]
        private Color color2 = Color.black;

        [SerializeField, FormerlySerializedAs("angle"), Range(-180.0f, 180.0f)]
        private float angle = 0f;

        public override void ModifyMesh(VertexHelper _vh)
        {
            if (!enabled)
                return;

            var direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

            var vertex = new UIVertex();
            for (int i = 0; i < _vh.currentVertCount; i++)
            {
                _vh.PopulateUIVertex(ref vertex, i);
                // Every character is a quad of four vertices: top left, top right, bottom right,
                // bottom left. Each character gets the whole gradient.
                var corner = i % 4;
                var x = corner == 1 || corner == 2 ? 0.5f : -0.5f;
                var y = corner < 2 ? 0.5f : -0.5f;
                // At angle 0 the direction is (1, 0), so left corners get color2 and right corners
                // get color1.
                vertex.color *= Color.Lerp(color2, color1, x * direction.x + y * direction.y + 0.5f);
                _vh.SetUIVertex(vertex, i);
            }
        }
    }
}
