// Stand-in for DOTween's hidden updater component (the DOTween package is not available here).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Lives on the "[DOTween]" object and plays the tweens once a frame.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(this, Time.deltaTime);
        }
    }
}
