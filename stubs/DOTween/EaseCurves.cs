// Stand-in for DOTween's ease functions (the DOTween package is not available here).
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
                case Ease.OutQuad:
                    return 1f - (1f - _t) * (1f - _t);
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
