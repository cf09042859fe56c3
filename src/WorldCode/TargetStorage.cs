using System;
using System.Collections.Generic;
using CodeBase.CommonCode;
using UnityEngine;

namespace CodeBase.WorldCode
{
    /// <summary>
    /// Every target on the scene with its kind. Enemies are measured from the registered hero.
    /// </summary>
    public class TargetStorage : MonoBehaviour
    {
        public List<ITarget> AllTargets { get; } = new List<ITarget>();

        public Action OnTargetAddAction;
        public Action OnTargetRemoveAction;

        private readonly Dictionary<ITarget, TargetType> targetTypes = new Dictionary<ITarget, TargetType>();

        public void AddTarget(ITarget _target, TargetType _targetType)
        {
            AllTargets.Add(_target);
            targetTypes[_target] = _targetType;
            OnTargetAddAction?.Invoke();
        }

        public void RemoveTarget(ITarget _target)
        {
            if (!AllTargets.Remove(_target)) return;
            targetTypes.Remove(_target);
            OnTargetRemoveAction?.Invoke();
        }

        /// <summary>
        /// The living enemy closest to the hero, or null when there is no hero or no such enemy.
        /// </summary>
        public ITarget FindNearestEnemy()
        {
            ITarget hero = AllTargets.Find(_target => targetTypes[_target] == TargetType.Hero);
            if (hero == null) return null;

            ITarget nearestEnemy = null;
            float nearestDistance = float.MaxValue;
            foreach (ITarget target in AllTargets)
            {
                if (targetTypes[target] != TargetType.Enemy || !target.IsAlive) continue;
                float distance = Vector3.Distance(hero.TargetTransform.position, target.TargetTransform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestEnemy = target;
                }
            }
            return nearestEnemy;
        }
    }
}
