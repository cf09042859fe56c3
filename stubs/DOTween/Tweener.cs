// Stand-in for DOTween's Tweener (the DOTween package is not available here).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// Tweens one Vector3 through a getter and setter (angles the shorter way); default ease OutQuad.
    public sealed class Tweener : Tween
    {
        /// <summary>
        /// Only one Vector3 is tweened here, through a getter and a setter; DOTween's Tweener is
        /// the base of its tweens of many value types, each driven by a plugin.
        /// </summary>
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly bool isAngle;
        private Vector3 startValue;
        private Vector3 change;

        internal Tweener(object _target, Func<Vector3> _getter, Action<Vector3> _setter, Vector3 _endValue, float _duration, bool _isAngle)
            : base(_target, _duration, Ease.OutQuad)
        {
            getter = _getter;
            setter = _setter;
            endValue = _endValue;
            isAngle = _isAngle;
        }

        internal override void Startup()
        {
            startValue = getter();
            change = endValue - startValue;
            if (isAngle)
            {
                change = new Vector3(ShortestTurn(change.x), ShortestTurn(change.y), ShortestTurn(change.z));
            }
        }

        internal override void Apply(float _easedFraction)
        {
            setter(startValue + change * _easedFraction);
        }

        private static float ShortestTurn(float _degrees)
        {
            float turn = _degrees % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            else if (turn < -180f)
            {
                turn += 360f;
            }

            return turn;
        }
    }
}
