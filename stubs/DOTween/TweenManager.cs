// Stand-in for DOTween's tween list and its hidden "[DOTween]" updater object (the DOTween package is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// Holds the live tweens, played by a "[DOTween]" object the first tween creates (a new one drops the old tweens).
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        public static void Add(Tween _tween)
        {
            if (component == null)
            {
                tweens.Clear();
                var host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                component = host.AddComponent<DOTweenComponent>();
            }

            tweens.Add(_tween);
        }

        /// <summary>
        /// The tweens still playing on the given target.
        /// </summary>
        public static List<Tween> ActiveOn(object _target)
        {
            var found = new List<Tween>();
            foreach (var tween in tweens)
            {
                if (ReferenceEquals(tween.target, _target) && tween.IsActive())
                {
                    found.Add(tween);
                }
            }

            return found;
        }

        public static void Update(DOTweenComponent _updater, float _deltaTime)
        {
            // A leftover updater from an earlier world must not play this world's tweens.
            if (_updater != component)
            {
                return;
            }

            // Callbacks may start or kill tweens, so play a copy of the list.
            foreach (var tween in tweens.ToArray())
            {
                tween.Advance(_deltaTime);
            }

            tweens.RemoveAll(_tween => !_tween.IsActive());
        }
    }
}
