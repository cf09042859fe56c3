// Stand-in for DOTween's Sequence (the DOTween package is not available here).
using System;

namespace DG.Tweening
{
    /// A composed motion played as one tween; its default ease is Linear, so the parts keep their shapes.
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
