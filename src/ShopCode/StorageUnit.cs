using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// One storage slot; the overloads taking head, body and legs types handle assembled toys, the
    /// others handle goods by type and count.
    /// </summary>
    public class StorageUnit : MonoBehaviour
    {
        [SerializeField] private StorageUnitVariant unitVariant;
        
        public bool IsFree { get; private set; }
        
        public bool CanTake { get; private set; }
        
        public ResourceType GetUnitType { get; private set; }
        
        public int GetResourceCount { get; private set; }
        
        public ResourceType HeadInUnit { get; private set; }
        
        public ResourceType TorsoInUnit { get; private set; }
        
        public ResourceType LegsInUnit { get; private set; }
        
        public Transform UnitTransform => transform;
        
        private bool needToShow;

        public void Init(Vector3 _localPosition, bool _needToShow = true) { }
        
        public void UnitInit() { }

        /// <summary>
        /// Reserves the slot for a resource type and count; the three-part overload below reserves
        /// it for an assembled toy.
        /// </summary>
        public void ReservedUnit(ResourceType _resourceType, int _count) { }
        
        public void ReservedUnit(ResourceType _head, ResourceType _body, ResourceType _legs) { }
        
        public void PutInUnit() { }
        
        public void PutInUnit(ResourceType _head, ResourceType _body, ResourceType _legs) { }
        
        /// <summary>
        /// Removes the given count from the slot.
        /// </summary>
        public void TakeFromUnit(int _count) { }

        public void ReleaseUnit() { }
    }
}
