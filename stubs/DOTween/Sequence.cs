// Stand-in for DOTween's Sequence (the DOTween package is not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A composed motion played as one tween: a startup step reads the start values and hands
    /// back the function that places the target at a given fraction. Its default ease is Linear,
    /// so the parts keep their own shapes.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Sequence(object _target, float _duration, Func<Action<float>> _startup)
            : base(_target, _duration, Ease.Linear)
        {
            startup = _startup;
        }

        internal override void Startup()
        {
            apply = startup();
        }

        internal override void Apply(float _easedFraction)
        {
            apply(_easedFraction);
        }
    }
}
