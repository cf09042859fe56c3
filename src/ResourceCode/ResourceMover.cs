using System;
using CodeBase.CommonCode;
using CodeBase.ShopCode;
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ResourceCode
{
    /// <summary>
    /// A pooled visible resource. It flies where it is sent and hides on arrival, which frees it
    /// for reuse by ResourcesPool.
    /// </summary>
    public class ResourceMover : MonoBehaviour
    {
        [SerializeField, Header("Movement")] private float jumpPower = 1f;
        [SerializeField] private float moveDuration = 0.5f;
        [SerializeField] private float dropRadius = 1f;

        public ResourceType CurrentType { get; private set; }

        public void Prepare(Resource _resource)
        {
            CurrentType = _resource.GetResourceType;
            gameObject.SetActive(false);
        }

        public void TakeResourceToPlayer(Vector3 _to, Action _afterAction = null, bool _needJump = true)
        {
            Fly(_to, _needJump, () =>
            {
                gameObject.SetActive(false);
                _afterAction?.Invoke();
            });
        }

        public void TakeResourceToPlayer(StorageUnit _storageUnit, Action _afterAction = null)
        {
            Fly(_storageUnit.UnitTransform.position, true, () =>
            {
                gameObject.SetActive(false);
                _storageUnit.PutInUnit();
                _afterAction?.Invoke();
            });
        }

        public void TakeResourceToPlayer(ITarget _target)
        {
            Fly(_target.ResourceTarget.position, true, () => gameObject.SetActive(false));
        }

        /// <summary>
        /// Drops the resource next to where it is; it stays shown until something takes it.
        /// </summary>
        public void MoveIt(bool _needJump)
        {
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-dropRadius, dropRadius), 0f,
                UnityEngine.Random.Range(-dropRadius, dropRadius));
            Fly(transform.position + offset, _needJump, null);
        }

        /// <summary>
        /// Places the resource at _to under _playerResPosition, so it travels with it, and counts
        /// it in _storageUnit.
        /// </summary>
        public void MoveIt(Transform _playerResPosition, Vector3 _to, StorageUnit _storageUnit)
        {
            Fly(_to, true, () =>
            {
                transform.SetParent(_playerResPosition, true);
                _storageUnit.AddCount(1);
            });
        }

        private void Fly(Vector3 _to, bool _needJump, TweenCallback _onArrive)
        {
            transform.DOKill();
            transform.DOJump(_to, _needJump ? jumpPower : 0f, 1, moveDuration).OnComplete(_onArrive);
        }
    }
}
