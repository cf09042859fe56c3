// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic: colour, material and the quad that mesh effects modify (Unity is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;

        /// The material used when none is set, as Unity's UI default material.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (!s_DefaultMaterial)
                {
                    s_DefaultMaterial = new Material((Shader)null) { name = "Default UI Material" };
                }
                return s_DefaultMaterial;
            }
        }

        public virtual Material defaultMaterial => defaultGraphicMaterial;

        public virtual Material material
        {
            get => m_Material ? m_Material : defaultMaterial;
            set
            {
                if (ReferenceEquals(m_Material, value))
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public virtual void SetAllDirty()
        {
            SetMaterialDirty();
            SetVerticesDirty();
        }

        public virtual void SetMaterialDirty()
        {
        }

        /// Rebuilds the graphic's quad at once and lets every enabled mesh effect on this object modify it.
        public virtual void SetVerticesDirty()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            using (var helper = new VertexHelper())
            {
                OnPopulateMesh(helper);
                foreach (IMeshModifier modifier in GetComponents<IMeshModifier>())
                {
                    if (!(modifier is Behaviour behaviour) || behaviour.isActiveAndEnabled)
                    {
                        modifier.ModifyMesh(helper);
                    }
                }
            }
        }

        /// Fills the helper with a quad covering the rect, in the graphic's colour (bottom-left, top-left, top-right, bottom-right).
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 tint = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), tint, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), tint, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), tint, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), tint, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected override void OnEnable()
        {
            SetAllDirty();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }
}
