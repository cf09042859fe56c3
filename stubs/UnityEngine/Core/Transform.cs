// Stand-in for UnityEngine's Transform: hierarchy and local/world position, rotation, scale (Unity is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        private Transform m_Parent;
        private readonly List<Transform> m_Children = new List<Transform>();

        #region Hierarchy

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.m_Parent, null))
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// Moves under parent (null: to the root); with worldPositionStays the world pose is kept, else the local one.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            if (!ReferenceEquals(parent, null) && parent.IsChildOf(this))
            {
                Debug.LogError("Can't parent '" + name + "' under its own child.");
                return;
            }
            SetParentSilently(parent, worldPositionStays);
            Engine.SyncActivation(gameObject);
        }

        /// Re-parents without activation messages (used while a clone is being put together, and by SetParent).
        internal void SetParentSilently(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (!ReferenceEquals(m_Parent, null))
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.m_Children.Add(this);
                gameObject.MoveToScene(parent.root.gameObject.sceneHandle);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        internal void RemoveChild(Transform child)
        {
            m_Children.Remove(child);
            child.m_Parent = null;
        }

        /// Gives this transform's pose and place in the hierarchy to a replacement (a RectTransform).
        internal void HandOverTo(Transform replacement)
        {
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalRotation = m_LocalRotation;
            replacement.m_LocalScale = m_LocalScale;
            replacement.m_Parent = m_Parent;
            if (!ReferenceEquals(m_Parent, null))
            {
                int index = m_Parent.m_Children.IndexOf(this);
                m_Parent.m_Children[index] = replacement;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = replacement;
                replacement.m_Children.Add(child);
            }
            m_Children.Clear();
            m_Parent = null;
        }

        #endregion

        #region Local and world pose

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = Quaternion.Normalize(value);
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => m_LocalRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set
            {
                Quaternion world = Quaternion.Normalize(value);
                m_LocalRotation = ReferenceEquals(m_Parent, null) ? world : Quaternion.Normalize(Quaternion.Inverse(m_Parent.rotation) * world);
            }
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// World scale, ignoring the shear a rotated non-uniform parent would add.
        public Vector3 lossyScale => ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            // The point is scaled by lossyScale and then rotated, so under a rotated,
            // non-uniformly scaled ancestor the result differs from Unity, which applies the full
            // local-to-world matrix, shear included.
            return this.position + rotation * Vector3.Scale(lossyScale, position);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1E-12f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        private static float Divide(float value, float by) => by == 0f ? 0f : value / by;

        #endregion
    }
}
