// Stand-in for UnityEngine's Gradient colour ramp (Unity is not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
