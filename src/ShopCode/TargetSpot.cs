using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// A customer's spot in the building: the goods it holds and asks for, its order and the
    /// places it uses while waiting.
    /// </summary>
    public class TargetSpot : MonoBehaviour
    {
        [SerializeField, Header("Goods")] private ResourceType resourceType;
        [SerializeField] private ResourceType unitType;
        [SerializeField] private int availableAmount;
        [SerializeField] private int needCount;
        [SerializeField, Header("Positions")] private Transform spawnPosition;
        [SerializeField] private Transform temporarySpawnPosition;

        public PlacesInBuilding NearestPosition { get; set; }
        public PlacesInBuilding TemporaryPosition { get; set; }
        public int Order { get; private set; }

        private bool useTemporarySpawn = true;
        private int takenCount;

        public ResourceType GetResourceType() => resourceType;

        public ResourceType GetUnitType() => unitType;

        public Transform GetSpawnPosition() => useTemporarySpawn && temporarySpawnPosition != null ? temporarySpawnPosition : spawnPosition;

        public bool IsFree() => availableAmount == 0;

        /// <summary>
        /// Counts one delivery and tells whether the order still needs more.
        /// </summary>
        public bool NeedNext() => ++takenCount < needCount;

        /// <summary>
        /// Nothing reads the building, reserve or money marks, so the spot keeps none of them.
        /// </summary>
        public void ReadyForBuilding()
        {
        }

        public void RemoveResourceFromPlace()
        {
            if (availableAmount > 0) --availableAmount;
        }

        public void ReserveMotherPosition(bool _reserve)
        {
        }

        public void ReturnMotherTakingMoney()
        {
        }

        public void ReturnTemporarySpawnPosition()
        {
            useTemporarySpawn = false;
        }

        public void SetOrder()
        {
            ++Order;
            takenCount = 0;
        }
    }
}
