using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// The shop's cash flow: hands out pooled coins for a payment and sends each one on to the
    /// player. While its action is off, the coins wait on the register until it is switched on.
    /// </summary>
    public class CashRegisterController : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField] private PlayerStorage playerStorage;

        private ResourcesPool resourcesPool;
        private readonly List<GameObject> waitingCash = new List<GameObject>();
        private bool isActiveAction = true;

        public bool IsActiveAction
        {
            get => isActiveAction;
            set
            {
                isActiveAction = value;
                if (!isActiveAction) return;
                waitingCash.ForEach(SendToPlayer);
                waitingCash.Clear();
            }
        }

        [Inject]
        private void Construct(ResourcesPool _resourcesPool)
        {
            resourcesPool = _resourcesPool;
        }

        public GameObject GetCash() => resourcesPool.GetMoney().gameObject;

        public void TryOn(GameObject _cash)
        {
            if (isActiveAction)
                SendToPlayer(_cash);
            else
                waitingCash.Add(_cash);
        }

        private void SendToPlayer(GameObject _cash)
        {
            _cash.GetComponent<MoneyCarry>().Init(_cash.transform.position, playerStorage.transform.position,
                playerStorage.transform, playerStorage, 1);
        }
    }
}
