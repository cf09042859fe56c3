// Stand-in for UnityEngine's LayerMask and its built-in layer names (Unity is not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] BuiltInLayers =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI"
        };

        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        /// <summary>
        /// Only the built-in names are known, so any project-defined layer name gives -1 here,
        /// unlike Unity.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < BuiltInLayers.Length; i++)
            {
                if (BuiltInLayers[i] != null && BuiltInLayers[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
