using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace CodeBase.UserInterface.UIGradient
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class UITextGradient : BaseMeshEffect
    {
        [SerializeField, FormerlySerializedAs("color1")]
        private Color color1 = Color.white;

        [SerializeField, FormerlySerializedAs("color2")]
        private Color color2 = Color.black;

        /// <summary>
        /// The Inspector slider is limited to -180..180. Code can still set other values.
        /// </summary>
        [SerializeField, FormerlySerializedAs("angle"), Range(-180.0f, 180.0f)]
        private float angle = 0f;

        public override void ModifyMesh(VertexHelper _vh)
        {
        }
    }
}
