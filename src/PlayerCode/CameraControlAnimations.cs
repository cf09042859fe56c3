using UnityEngine;

namespace CodeBase.PlayerCode
{
    /// <summary>
    /// Animator keys hashed once for the animators the hero's code triggers.
    /// </summary>
    public static class CameraControlAnimations
    {
        public static readonly int Gilded = Animator.StringToHash("Gilded");
    }
}
