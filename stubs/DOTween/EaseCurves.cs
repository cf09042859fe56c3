// Stand-in for DOTween's ease functions (the DOTween package is not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps the time fraction of a tween (0..1) to its value fraction with the usual ease formulas.
    /// </summary>
    internal static class EaseCurves
    {
        // How far the Back eases overshoot.
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease _ease, float _t)
        {
            switch (_ease)
            {
                case Ease.InSine:
                    return 1f - MathF.Cos(_t * MathF.PI / 2f);
                case Ease.OutSine:
                    return MathF.Sin(_t * MathF.PI / 2f);
                case Ease.InOutSine:
                    return -(MathF.Cos(MathF.PI * _t) - 1f) / 2f;
                case Ease.InQuad:
                    return _t * _t;
                case Ease.OutQuad:
                    return 1f - (1f - _t) * (1f - _t);
                case Ease.InOutQuad:
                    return _t < 0.5f ? 2f * _t * _t : 1f - 2f * (1f - _t) * (1f - _t);
                case Ease.InBack:
                    return (BackOvershoot + 1f) * _t * _t * _t - BackOvershoot * _t * _t;
                case Ease.OutBack:
                {
                    float u = _t - 1f;
                    return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                }
                default:
                    return _t;
            }
        }
    }
}
