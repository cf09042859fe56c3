/*
 * Tracks one storage slot's contents: a resource type and count, optional toy head, torso and
 * legs, and the physical ResourceMover objects parked under it. A slot is free after Init, becomes
 * reserved but not takeable through ReservedUnit, turns takeable and is redrawn through PutInUnit,
 * and resets once its count drops to zero or below. GetResourceCount is shared by the reservation
 * calls and the physical list. Drawing goes through StorageUnitVariant and is skipped when
 * needToShow is false.
 */
using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class StorageUnit : MonoBehaviour
    {
        /// <summary>
        /// Draws the slot's contents; every call to it is guarded by needToShow.
        /// </summary>
        [SerializeField] private StorageUnitVariant unitVariant;
        [SerializeField] private StorageUnitMarker unitMarker;
        [Header("Cargo")]
        public GameObject incomeInfo;
        [field: SerializeField] public ItemType Type { get; private set; }
        
        public bool IsFree { get; private set; }
        
        /// <summary>
        /// Becomes true only in PutInUnit; reserving, UnitInit and StopInteraction clear it.
        /// </summary>
        public bool CanTake { get; private set; }
        
        public ResourceType GetUnitType { get; private set; }
        
        public int GetResourceCount { get; private set; }
        
        public ResourceType HeadInUnit { get; private set; }
        
        public ResourceType TorsoInUnit { get; private set; }
        
        public ResourceType LegsInUnit { get; private set; }
        
        public Transform UnitTransform => transform;

        public Player Player { get; set; }

        public ResourceType ResourceType => GetUnitType;

        public int Count => GetResourceCount;

        public ResourceType CargoType
        {
            get => GetUnitType;
            set => GetUnitType = value;
        }

        public bool Could
        {
            get => CanTake;
            set => CanTake = value;
        }
        
        private bool needToShow;
        private bool isUsed;
        /// <summary>
        /// Physical objects held by the slot, handed out last-in first-out by TryReturnResource.
        /// </summary>
        private List<ResourceMover> storedResources = new List<ResourceMover>();

        public void Init(Vector3 _localPosition, bool _needToShow = true)
        {
            transform.localPosition = _localPosition;
            needToShow = _needToShow;
            UnitInit();
        }

        /// <summary>
        /// Leaves the slot reserved for the type with count 0: not free, not takeable, and still
        /// drawn empty because ReservedUnit does not redraw.
        /// </summary>
        public void Init(ResourceType _resourceType, Vector3 _localPosition)
        {
            Init(_localPosition);
            ReservedUnit(_resourceType, 0);
        }
        
        /// <summary>
        /// Resets every state field but leaves storedResources and Player untouched; UnitShow(None)
        /// also hides the toy body.
        /// </summary>
        public void UnitInit()
        {
            IsFree = true;
            CanTake = false;
            isUsed = false;
            GetUnitType = ResourceType.None;
            GetResourceCount = 0;
            HeadInUnit = ResourceType.None;
            TorsoInUnit = ResourceType.None;
            LegsInUnit = ResourceType.None;
            if (needToShow) unitVariant.UnitShow(ResourceType.None);
        }

        public void ReservedUnit(ResourceType _resourceType, int _count)
        {
            IsFree = false;
            CanTake = false;
            GetUnitType = _resourceType;
            GetResourceCount = _count;
        }
        
        /// <summary>
        /// A toy always counts as one item; the parts are stored but not shown until PutInUnit.
        /// </summary>
        public void ReservedUnit(ResourceType _head, ResourceType _body, ResourceType _legs)
        {
            ReservedUnit(ResourceType.Toy, 1);
            HeadInUnit = _head;
            TorsoInUnit = _body;
            LegsInUnit = _legs;
        }
        
        /// <summary>
        /// Redraws from the current type and parts, so call it after reserving to show the reserved
        /// contents.
        /// </summary>
        public void PutInUnit()
        {
            CanTake = true;
            ShowToy();
        }
        
        public void PutInUnit(ResourceType _head, ResourceType _body, ResourceType _legs)
        {
            HeadInUnit = _head;
            TorsoInUnit = _body;
            LegsInUnit = _legs;
            PutInUnit();
        }
        
        /// <summary>
        /// Example: count 3, take 2 leaves 1; taking 2 more gives -1, which releases the slot and
        /// resets the count to 0.
        /// </summary>
        public void TakeFromUnit(int _count)
        {
            GetResourceCount -= _count;
            if (GetResourceCount <= 0) ReleaseUnit();
        }

        public void ReleaseUnit()
        {
            UnitInit();
        }

        public void ShowToy()
        {
            if (needToShow) unitVariant.UnitShow(GetUnitType, HeadInUnit, TorsoInUnit, LegsInUnit);
        }

        public string GetResourceType() => GetUnitType.ToString();

        public bool IsUsed() => isUsed;

        public void SetUseStatus(bool _used)
        {
            isUsed = _used;
        }

        public int GetVisitorRequest() => GetResourceCount;

        /// <summary>
        /// Looks only at the physical list, not at IsFree or the reserved count.
        /// </summary>
        public bool HaveFreePosition() => storedResources.Count == 0;

        public Transform GetSpawnPosition() => UnitTransform;

        public StorageUnitMarker ReturnMarker() => unitMarker;

        public void StopInteraction()
        {
            CanTake = false;
        }

        public void TryPutResource(GameObject _resource)
        {
            ResourceMover resource = _resource.GetComponent<ResourceMover>();
            // Objects without a ResourceMover and ones already held are ignored.
            if (resource == null || storedResources.Contains(resource)) return;
            
            storedResources.Add(resource);
            _resource.transform.SetParent(transform, true);
            IsFree = false;
            // Replaces any reserved count: a slot reserved for 5 reads 1 after its first object
            // arrives.
            GetResourceCount = storedResources.Count;
            PutInUnit();
        }

        /// <summary>
        /// Hands out the last resource put in and gives the slot one count less; null when the
        /// slot holds none.
        /// </summary>
        public ResourceMover TryReturnResource()
        {
            if (storedResources.Count == 0) return null;
            
            ResourceMover resource = storedResources[storedResources.Count - 1];
            // Removing from the end makes the hand-out last-in first-out; SetParent(null) moves
            // the object to the scene root.
            storedResources.RemoveAt(storedResources.Count - 1);
            resource.transform.SetParent(null);
            // Reaching zero here releases the slot, so its type returns to None.
            TakeFromUnit(1);
            return resource;
        }

        public void AddCount(int _count)
        {
            GetResourceCount += _count;
        }

        public bool CanGiveCount(int _count) => GetResourceCount >= _count;

        /// <summary>
        /// The slot has no renderer of its own, so there is nothing to tint.
        /// </summary>
        public void SetColor(Color _color)
        {
        }

        public void CallCargoAction()
        {
            // Reserves one of CargoType and shows it at once; toy parts already set are kept
            // because this ReservedUnit overload leaves them alone.
            ReservedUnit(CargoType, 1);
            PutInUnit();
        }

        public void DestroyCargo()
        {
            storedResources.ForEach(_resource => Destroy(_resource.gameObject));
            // The list is cleared after the objects are destroyed so no references to them remain
            // before the slot resets.
            storedResources.Clear();
            ReleaseUnit();
        }
    }
}
