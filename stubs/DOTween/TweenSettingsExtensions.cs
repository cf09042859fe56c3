// Stand-in for DOTween's TweenSettingsExtensions (the DOTween package is not available here).
namespace DG.Tweening
{
    /// <summary>
    /// Chained settings. Set them right after creating the tween: they apply from its next update.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Called once when the tween ends (not when it is killed without completing).
        /// </summary>
        public static T OnComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            _tween.onComplete = _action;
            return _tween;
        }

        public static T SetEase<T>(this T _tween, Ease _ease) where T : Tween
        {
            _tween.easeType = _ease;
            return _tween;
        }

        /// <summary>
        /// Plays the tween _loops times; -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T _tween, int _loops, LoopType _loopType) where T : Tween
        {
            _tween.loops = _loops < 0 ? -1 : _loops;
            _tween.loopType = _loopType;
            return _tween;
        }
    }
}
