using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Money on its way to the player: it jumps to the player and is added to the profile when it
    /// lands, then hides, which frees a pooled coin again.
    /// </summary>
    public class MoneyCarry : MonoBehaviour
    {
        [SerializeField, Header("Movement")] private float jumpPower = 1f;
        [SerializeField] private float moveDuration = 0.5f;

        public void Init(Vector3 _from, Vector3 _to, Transform _target, PlayerStorage _playerStorage, int _count)
        {
            transform.position = _from;
            transform.DOKill();
            transform.DOJump(_to, jumpPower, 1, moveDuration).OnComplete(() =>
            {
                _playerStorage.AddResource(ResourceType.Money, _count);
                gameObject.SetActive(false);
            });
        }
    }
}
