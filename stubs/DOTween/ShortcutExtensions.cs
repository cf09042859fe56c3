// Stand-in for DOTween's ShortcutExtensions on Transform and Component (the DOTween package is not available here).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// Moves in a straight line to _endValue while hopping _numJumps arcs _jumpPower high.
        public static Sequence DOJump(this Transform _target, Vector3 _endValue, float _jumpPower, int _numJumps, float _duration, bool _snapping = false)
        {
            return new Sequence(_target, _duration, () =>
            {
                Vector3 startValue = _target.position;
                Vector3 change = _endValue - startValue;
                return _fraction =>
                {
                    Vector3 position = startValue + change * _fraction;
                    position.y += _jumpPower * MathF.Abs(MathF.Sin(MathF.PI * _numJumps * _fraction));
                    if (_snapping)
                    {
                        position = new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z));
                    }

                    _target.position = position;
                };
            });
        }

        /// <summary>
        /// Turns the local Euler angles to _endValue, the shorter way round on each axis.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform _target, Vector3 _endValue, float _duration)
        {
            return new Tweener(_target, () => _target.localEulerAngles, _value => _target.localEulerAngles = _value, _endValue, _duration, true);
        }

        public static Tweener DOScale(this Transform _target, Vector3 _endValue, float _duration)
        {
            return new Tweener(_target, () => _target.localScale, _value => _target.localScale = _value, _endValue, _duration, false);
        }

        public static Tweener DOScale(this Transform _target, float _endValue, float _duration)
        {
            return DOScale(_target, new Vector3(_endValue, _endValue, _endValue), _duration);
        }

        /// Kills every tween playing on this target and returns how many there were.
        public static int DOKill(this Component _target)
        {
            var tweens = TweenManager.ActiveOn(_target);
            foreach (var tween in tweens)
            {
                tween.Kill();
            }

            return tweens.Count;
        }
    }
}
