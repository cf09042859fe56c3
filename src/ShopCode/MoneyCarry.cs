using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Money on its way to the player: the coin's mover jumps it to the player and hides it when it
    /// lands, which frees a pooled coin again, and the money is then added to the profile.
    /// </summary>
    public class MoneyCarry : MonoBehaviour
    {
        public void Init(Vector3 _from, Vector3 _to, Transform _target, PlayerStorage _playerStorage, int _count)
        {
            transform.position = _from;
            GetComponent<ResourceMover>().TakeResourceToPlayer(_to, () => _playerStorage.AddResource(ResourceType.Money, _count));
        }
    }
}
