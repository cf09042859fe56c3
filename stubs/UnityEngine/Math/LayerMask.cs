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

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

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

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < BuiltInLayers.Length)
            {
                return BuiltInLayers[layer] ?? string.Empty;
            }
            return string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
