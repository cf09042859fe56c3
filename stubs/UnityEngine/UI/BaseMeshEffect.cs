// Stand-in for UnityEngine.UI's BaseMeshEffect, a component that modifies its Graphic's mesh (Unity is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        private Graphic m_Graphic;

        /// The Graphic on the same GameObject.
        protected Graphic graphic
        {
            get
            {
                if (!m_Graphic)
                {
                    m_Graphic = GetComponent<Graphic>();
                }
                return m_Graphic;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        protected override void OnEnable()
        {
            RefreshGraphic();
        }

        protected override void OnDisable()
        {
            RefreshGraphic();
        }

        private void RefreshGraphic()
        {
            if (graphic)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
}
