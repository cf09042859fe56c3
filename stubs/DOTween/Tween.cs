// Stand-in for DOTween's Tween base class (the DOTween package is not available here).
namespace DG.Tweening
{
    /// A value change over time, advanced each frame; start values are read on the first update.
    public abstract class Tween
    {
        internal readonly object target;
        internal readonly float duration;
        internal Ease easeType;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;

        private bool active = true;
        private bool started;
        private float loopElapsed;
        private int completedLoops;

        internal Tween(object _target, float _duration, Ease _defaultEase)
        {
            target = _target;
            duration = _duration;
            easeType = _defaultEase;
            TweenManager.Add(this);
        }

        /// <summary>
        /// True until the tween completes or is killed.
        /// </summary>
        public bool IsActive() => active;

        /// <summary>
        /// Stops the tween where it is, without calling OnComplete.
        /// </summary>
        public void Kill()
        {
            active = false;
        }

        /// <summary>
        /// Reads the start values the first time the tween plays.
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Sets the target to the eased fraction of the way (can leave 0..1 with Back eases).
        /// </summary>
        internal abstract void Apply(float _easedFraction);

        internal void Advance(float _deltaTime)
        {
            if (!active)
            {
                return;
            }

            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                active = false;
                return;
            }

            Start();
            loopElapsed += _deltaTime;

            while (loopElapsed >= duration)
            {
                loopElapsed -= duration;
                completedLoops++;

                if (loops >= 0 && completedLoops >= loops)
                {
                    GoTo(completedLoops - 1, 1f);
                    active = false;
                    onComplete?.Invoke();
                    return;
                }

                // An endless zero-length tween would never leave this loop.
                if (duration <= 0f)
                {
                    loopElapsed = 0f;
                    break;
                }
            }

            GoTo(completedLoops, duration > 0f ? loopElapsed / duration : 1f);
        }

        private void Start()
        {
            if (started)
            {
                return;
            }

            started = true;
            Startup();
        }

        private void GoTo(int _loop, float _fraction)
        {
            bool backwards = loopType == LoopType.Yoyo && _loop % 2 == 1;
            float time = backwards ? 1f - _fraction : _fraction;
            Apply(EaseCurves.Evaluate(easeType, time));
        }
    }
}
