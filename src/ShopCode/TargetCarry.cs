using System;
using CodeBase.CommonCode;
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// What a customer carries between its spot and a storage; ReachEndReaction runs with the
    /// owner once a pick-up has landed.
    /// </summary>
    public class TargetCarry : MonoBehaviour
    {
        [SerializeField, Header("Movement")] private float jumpPower = 1f;
        [SerializeField] private float moveDuration = 0.5f;

        public Action<ITarget> ReachEndReaction;

        public ITarget Owner { get; set; }
        public bool HaveResource { get; private set; }

        public void TakeResource()
        {
            HaveResource = true;
        }

        public void PickUp(Transform _parent, Transform _spawn, Vector3 _contact)
        {
            transform.SetParent(_parent, true);
            transform.position = _contact;
            transform.DOJump(_spawn.position, jumpPower, 1, moveDuration).OnComplete(() =>
            {
                HaveResource = false;
                ReachEndReaction?.Invoke(Owner);
            });
        }
    }
}
