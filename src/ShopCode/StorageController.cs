/*
 * Runs one shop storage made of StorageUnit objects. Resources arriving through
 * ObservedResourcesMethod become new units placed by ReservedPosition, up to a capacity that grows
 * with the storage technology level. Units leave when the hero, ordinary visitors or special
 * visitors take them. A hand-off to the hero goes through the shared tmpUnit field and
 * TakeResourceCoroutine, which marks the unit used at once and removes it only after its resource
 * has flown to the hero. After each change, counts of free units per type feed the StorageViewer,
 * and the same counts answer visitors' stock queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Codebase.PlayerCode;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.VisitorCode;
using CodeBase.WorldCode;
using UnityEngine;
using UnityEngine.Events;
using Zenject;
using Random = UnityEngine.Random;

namespace CodeBase.ShopCode
{
    public partial class StorageController : MonoBehaviour
    {
        [Header("Storage parameters")]
        [SerializeField]
        private PlayerStorage playerStorage;
        [SerializeField] 
        private TechnologyStorage technologyStorage;
        [Header("Storage type")]
        [SerializeField]
        private StorageType thisStorageType;
        /// <summary>
        /// Configured resource types in order. Some members index it directly: the last entry is
        /// used by GiveResourceToPoint, the first by TakeMoney and the second by
        /// ResourcesInStorage, so those paths need enough entries.
        /// </summary>
        [SerializeField]
        private List<ResourceType> storageResources;
        [SerializeField]
        private bool isManual;
        [SerializeField]
        private List<Transform> manualPositions;
        /// <summary>
        /// Width and depth of one cell; OnValidate and ReservedPosition offset unit positions by
        /// it.
        /// </summary>
        [SerializeField]
        private Vector3 storageSize;
        /// <summary>
        /// Capacity at technology level 1; SetCapacity multiplies it by the level.
        /// </summary>
        [SerializeField]
        private int storageCapacity;
        [SerializeField]
        private Vector3 cellsDistanceVector;
        
        [SerializeField]
        private StorageUnit unitPrefab;
        [SerializeField]
        private Transform startingPosition;

        [Header("Activator zone")] 
        [SerializeField]
        private ActivatorZone activatorZone;
        
        [SerializeField]
        private StorageViewer storageViewer;
        
        [SerializeField] 
        private ShopGrid visitorsGrid;
        [SerializeField] 
        private Collider obstacle;

        private ResourcesPool resourcesPool;
        private HeroController heroController;

        private TutorialSystem tutorialSystem;

        private HeroStorage concretePlayerStorage;
        
        /// <summary>
        /// Written by OnValidate and again by ReservedPosition each time a unit is created; only
        /// the x of the latest value feeds the random spawn range.
        /// </summary>
        private Vector3 placePosition;

        /// <summary>
        /// All units currently held, in creation order. A unit stays here while its resource is
        /// flying to the hero and counts toward capacity until TakeResourceCoroutine removes it.
        /// </summary>
        private List<StorageUnit> storageUnits = new List<StorageUnit>();
        /// <summary>
        /// Hand-off slot: TakeFromUnit writes the chosen unit here just before StartCoroutine, and
        /// TakeResourceCoroutine copies it at its start.
        /// </summary>
        private StorageUnit tmpUnit;

        /// <summary>
        /// Where resources fly when given to the hero. TakeFromUnit sets it from the hero storage's
        /// spawn point, and other methods read whatever value was last set.
        /// </summary>
        private Transform heroResPosition;

        /// <summary>
        /// Effective capacity, storageCapacity times technology level, recomputed by SetCapacity.
        /// </summary>
        private int currentCapacity;

        public StorageType StorageType => thisStorageType;

        /// <summary>
        /// Raised by ObservedResourcesMethod when an accepted resource leaves no free space.
        /// </summary>
        public UnityEvent StorageFilled { get; } = new UnityEvent();

        /// <summary>
        /// True once units of configured types reach currentCapacity, counting used units too.
        /// </summary>
        public bool IsFilled => !HaveFreeSpace();

        /// <summary>
        /// Free units of each configured type, the stock customers can still take.
        /// </summary>
        public Dictionary<ResourceType, int> CurrentResources => storageResources.Distinct()
            .ToDictionary(_resourceType => _resourceType, _resourceType => storageUnits.Count(_someUnit =>
                _someUnit.GetResourceType() == _resourceType.ToString() && !_someUnit.IsUsed()));

        [Inject]
        private void Construct(ResourcesPool _resourcesPool, HeroController _heroController, TutorialSystem _tutorialSystem)
        {
            // The hero storage is read once here, but most methods ask heroController for it again
            // on each call.
            heroController = _heroController;
            concretePlayerStorage = heroController.GetHeroStorage();
            resourcesPool = _resourcesPool;
            tutorialSystem = _tutorialSystem;
        }

        private void OnValidate()
        {
            // Runs in the editor when values change. It keeps the y of cellsDistanceVector and
            // copies the cell width and depth into x and z. It dereferences startingPosition, so
            // that reference must be assigned.
            cellsDistanceVector = new Vector3(storageSize.x, cellsDistanceVector.y, storageSize.z);
            placePosition = new Vector3(startingPosition.position.x + storageSize.x,
                startingPosition.position.y, startingPosition.position.z + storageSize.z);
        }
        
        private void Awake()
        {
            // Registering, configuring the zone and computing capacity all read serialized
            // references and the technology level; SetCapacity also draws the viewer for the first
            // time.
            RegisterStorage();
            ConfigureZone();
            SetCapacity();
        }

        private void OnEnable()
        {
            // Player.ChangeTechAction is a static event, so the matching removal in OnDisable
            // keeps a disabled or destroyed controller from still being called.
            tutorialSystem.StartTutorialStepAction += StartTutorialStepReaction;
            Player.ChangeTechAction += ChangeTechReaction;
            activatorZone.PlayerEnterAction += PlayerEnterReaction;
            
            technologyStorage.ChangeTechnology();
        }

        private void OnDisable()
        {
            tutorialSystem.StartTutorialStepAction -= StartTutorialStepReaction;
            Player.ChangeTechAction -= ChangeTechReaction;
            activatorZone.PlayerEnterAction -= PlayerEnterReaction;
        }

        /// <summary>
        /// The hero in the zone gets the goods of each type, as many as his cargo has room for.
        /// </summary>
        private void PlayerEnterReaction(StorageType _storageType)
        {
            // Room is shared across types. For example, with room 5 and free stocks of 3 and 4,
            // the first type visited gives 3, the next gives 2, and any later type gives none.
            int freeRoom = heroController.HowMuchCanGet();
            foreach (KeyValuePair<ResourceType, int> stock in CurrentResources)
            {
                int count = Math.Min(stock.Value, freeRoom);
                if (count <= 0) continue;
                TakeFromUnit(stock.Key, count);
                freeRoom -= count;
            }
        }

        private void StartTutorialStepReaction(TutorialType _tutorialType)
        {
            // The zone becomes interactive at this tutorial step only when the storage technology
            // is already at level 2.
            if (_tutorialType == TutorialType.StorageEnableTech && technologyStorage.GetTechLevel() == 2) 
                activatorZone.InteractiveStatus(true);
        }

        private void ChangeTechReaction(TechnologyType _technologyType)
        {
            if (_technologyType != TechnologyType.StorageTech) return;
            
            // Dropping back to level 1 switches the zone off; other levels leave it as it is
            // before capacity is recomputed.
            if (technologyStorage.GetTechLevel() == 1) activatorZone.InteractiveStatus(false);
            SetCapacity();
        }

        private void SetCapacity()
        {
            // Capacity scales linearly with the storage technology level: with storageCapacity 10,
            // level 1 gives 10 and level 2 gives 20.
            currentCapacity = storageCapacity * technologyStorage.GetTechLevel();
            RefreshViewer();
        }
        
        public Transform GetContactTransform()
        {
            // In manual mode the first manual position is the contact point, so manualPositions
            // needs at least one entry then.
            return isManual ? manualPositions[0] : activatorZone.transform;
        }

        public bool ContainResource(ResourceType _resourceType)
        {
            return storageResources.Contains(_resourceType);
        }

        private void RegisterStorage()
        {
            playerStorage.RegisterStorage(thisStorageType);
        }

        private void ConfigureZone()
        {
            // The zone is told whether the technology level is exactly 2, along with the player
            // storage and this storage's type.
            activatorZone.Configure(technologyStorage.GetTechLevel() == 2, playerStorage, thisStorageType);
        }

        public void GiveResourcesToVisitor(VisitorController _visitor)
        {
            // A visitor who takes a product gets a grid cell; otherwise the grid's temporary
            // position is used. The resource type handed over is whatever GiveResourceToPoint
            // produced.
            GridCell cell = _visitor.TryTakeProduct() ? visitorsGrid.TryGetCell() : visitorsGrid.GetTempPosition();
            _visitor.TakeResource(GiveResourceToPoint(cell.GetWorldPosition()), cell.GetWorldPosition(), _visitor.GlobalPosition().position);
        }
        
        public void GiveResourcesToVisitor(SpecialVisitorController _visitor, StorageUnit _unit)
        {
            _visitor.TakeResource(_unit, transform);
            StopCoroutine(TakeResourceCoroutine());
            // The unit is removed from the list before it is destroyed, so counts and the viewer
            // refresh no longer include it.
            storageUnits.Remove(_unit);
            Destroy(_unit.gameObject);
            RefreshViewer();
        }

        public GridCell GetVisitorPosition()
        {
            return visitorsGrid.TryGetCell();
        }

        public GridCell GetSpecialVisitorPosition()
        {
            return visitorsGrid.TryGetSpecialCell();
        }

        public bool HaveFreeSpace()
        {
            // A storage holding its capacity or more has no free space.
            return currentCapacity - AllResourcesInStorage() > 0;
        }

        public bool HaveToyHead(ResourceType _partType)
        {
            // The part type must match and must itself be a head type. Passing a body or legs type
            // therefore always gives false, even when such units exist.
            Predicate<StorageUnit> predicate = _someUnit => _someUnit.GetResourceType() == _partType.ToString() && !_someUnit.IsUsed() && 
                       (_someUnit.GetResourceType() == ResourceType.RedHead.ToString() ||
                      _someUnit.GetResourceType() == ResourceType.GreenHead.ToString());

            return storageUnits.Exists(predicate);
        }
        
        public bool HaveToyTorso(ResourceType _partType)
        {
            Predicate<StorageUnit> predicate = _someUnit => _someUnit.GetResourceType() == _partType.ToString() && !_someUnit.IsUsed() && 
                       (_someUnit.GetResourceType() == ResourceType.RedBody.ToString() ||
                      _someUnit.GetResourceType() == ResourceType.GreenBody.ToString());

            return storageUnits.Exists(predicate);
        }
        
        public bool HaveToyLegs(ResourceType _partType)
        {
            Predicate<StorageUnit> predicate = _someUnit => _someUnit.GetResourceType() == _partType.ToString() && !_someUnit.IsUsed() && 
                       (_someUnit.GetResourceType() == ResourceType.RedLegs.ToString() ||
                      _someUnit.GetResourceType() == ResourceType.GreenLegs.ToString());

            return storageUnits.Exists(predicate);
        }

        // Not called, nor the next: nothing hands a storage a customer with a spot.
        private void TakeResourcesFromTargetInShop(ITarget _target)
        {
            if (!_target.IsVisitor())
            {
                _target.SetIsHolding(false);
            }
            _target.ToCarry().transform.SetParent(transform, true);
            _target.ToCarry().transform.position = heroResPosition.position;
                
            _target.ToCarry().TakeResource();
            
            _target.Spot().RemoveResourceFromPlace();
            
            if (_target.Spot().IsFree() == false)
            {
                _target.Spot().TemporaryPosition.RemoveResourceFromPlace();
                if (_target.Spot().NearestPosition != null)
                    _target.Spot().NearestPosition.RemoveResourceFromPlace();
                ReservedPosition(_target.Spot().GetResourceType(), true, 1)
                    .TryPutResource(_target.ToCarry().gameObject);
            }
            
            _target.ToCarry().PickUp(transform, _target.Spot().GetSpawnPosition(), GetContactTransform().position);
            _target.Spot().ReturnTemporarySpawnPosition();
            // When the carried object reaches its end, GiveResourcesToTarget runs for the same
            // target.
            _target.ToCarry().ReachEndReaction = GiveResourcesToTarget;
        }
        
        private void TakeResourcesFromTargetInAssembly(ITarget _target)
        {
            _target.ToCarry().transform.SetParent(transform, true);
            _target.ToCarry().PickUp(transform, _target.Spot().GetSpawnPosition(), 
                GetContactTransform().position);
            _target.Spot().ReadyForBuilding();
        }

        public int HeadInStorage()
        {
            // Counts free units of either head colour; the torso and legs counters below follow
            // the same pattern.
            return storageUnits.Count(_someUnit =>
                (_someUnit.GetResourceType() == ResourceType.RedHead.ToString() ||
                _someUnit.GetResourceType() == ResourceType.GreenHead.ToString()) && _someUnit.IsUsed() == false);
        }
        
        public int TorsoInStorage()
        {
            return storageUnits.Count(_someUnit =>
                (_someUnit.GetResourceType() == ResourceType.RedBody.ToString() ||
                _someUnit.GetResourceType() == ResourceType.GreenBody.ToString()) && _someUnit.IsUsed() == false);
        }
        
        public int LegsInStorage()
        {
            return storageUnits.Count(_someUnit =>
                (_someUnit.GetResourceType() == ResourceType.RedLegs.ToString() ||
                _someUnit.GetResourceType() == ResourceType.GreenLegs.ToString()) && _someUnit.IsUsed() == false);
        }
        
        public ResourceType GiveResourceToPoint(Vector3 _toPosition)
        {
            ResourceType givenType = ResourceType.Toy;

            // If no unit of type Toy exists, a new unit is made from the last configured type,
            // filled from the pool and marked used, and then the first Toy unit is read. This path
            // creates a unit without checking capacity.
            if (storageUnits.Count(_someUnit => _someUnit.GetResourceType() == ResourceType.Toy.ToString()) == 0)
            {
                tmpUnit = ReservedPosition(storageResources[storageResources.Count - 1], true, 1);
                tmpUnit.TryPutResource(resourcesPool.GetResource(storageResources[storageResources.Count - 1]).gameObject);
                tmpUnit.SetUseStatus(true);
            }
            
            ResourceMover temp =  storageUnits.First((_someUnit =>
                _someUnit.GetResourceType() == ResourceType.Toy.ToString())).TryReturnResource();

            temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            temp.gameObject.transform.position = _toPosition;
            
            temp.gameObject.SetActive(true);
            // The type is read from the mover before it is destroyed, so the caller still learns
            // what was given.
            givenType = temp.CurrentType;
            Destroy(temp.gameObject);
            RefreshViewer();

            return givenType;
        }

        public void GiveToyHeadToPoint(ResourceType _partType, StorageUnit _storageUnit)
        {
            // The unit passed in is used as is; nothing checks that it holds the requested part
            // type.
            ResourceMover temp = _storageUnit.TryReturnResource();
            
            temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            temp.gameObject.transform.position = GetContactTransform().position;
            Destroy(temp.gameObject);
            RefreshViewer();
            // Each part handed over reports the OrderToyEnd tutorial step.
            tutorialSystem.CheckTutorialStep(TutorialType.OrderToyEnd);
        }

        
        public void GiveToyTorsoToPoint(ResourceType _partType, StorageUnit _storageUnit)
        {
            ResourceMover temp = _storageUnit.TryReturnResource();

            temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            temp.gameObject.transform.position = GetContactTransform().position;
            Destroy(temp.gameObject);
            RefreshViewer();
            tutorialSystem.CheckTutorialStep(TutorialType.OrderToyEnd);
        }
        
        public void GiveToyLegsToPoint(ResourceType _partType, StorageUnit _storageUnit)
        {
            ResourceMover temp =  _storageUnit.TryReturnResource();
            
            temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            temp.gameObject.transform.position = GetContactTransform().position;
            Destroy(temp.gameObject);
            RefreshViewer();
            tutorialSystem.CheckTutorialStep(TutorialType.OrderToyEnd);
        }
        
        private void GiveMoneyToTarget(ITarget _target)
        {
            MoneyCarry giveMoney;
            giveMoney = resourcesPool.GetMoney();
            // One coin flies from the contact point to the target's storage for the player;
            // non-visitor targets also finish their order and release the mother position.
            giveMoney.Init(GetContactTransform().position, _target.ReturnStorage().transform.position, heroController.transform, playerStorage, 1);

            if (_target.IsVisitor() == false)
            {
                _target.FinishOrderReaction();
                _target.Spot().ReserveMotherPosition(false);
                _target.Spot().ReturnMotherTakingMoney();
            }
        }

        public bool TakeResourcesFromPosition(Vector3 _position, ResourceType _resourceType)
        {
            bool result = false;
            // Returns false and changes nothing when no free unit of the type exists.
            Predicate<StorageUnit> isFreeOfType = _someUnit => _someUnit.GetResourceType() == _resourceType.ToString() && 
                                        _someUnit.IsUsed() == false;
            if (storageUnits.Exists(isFreeOfType))
            {
                result = true;
                // Picks the free unit nearest along x only. For example, with _position.x 4 and
                // units at x 1 and x 6, the distances are 3 and 2, so the unit at x 6 is chosen.
                List<StorageUnit> tempStorage = storageUnits.FindAll(isFreeOfType).OrderBy(_someUnit =>
                    Mathf.Abs(_position.x - _someUnit.transform.position.x)).ToList();
                ResourceMover temp = tempStorage[0].TryReturnResource();
                temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                temp.gameObject.transform.position = heroResPosition.position;
                temp.gameObject.SetActive(true);
                // The hero's storage is credited with the requested type.
                heroController.GetHeroStorage().TakeResources(_resourceType);
                Destroy(temp.gameObject);
                temp = tempStorage[0].TryReturnResource();
                temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                temp.gameObject.transform.position = _position;
                temp.gameObject.SetActive(true);
                Destroy(temp.gameObject);
                RefreshViewer();
            }

            return result;
        }
        
        public void TakeToyFromPosition(Vector3 _position, ResourceType _head, ResourceType _body,
            ResourceType _legs)
        {
            // Nothing happens unless a free unit of the head type exists; the body and legs steps
            // run only inside this check.
            Predicate<StorageUnit> isHead = _someUnit => _someUnit.GetResourceType() == _head.ToString() && _someUnit.IsUsed() == false;
            
            if (storageUnits.Exists(isHead))
            {
                List<StorageUnit> tempStorage = storageUnits.FindAll(isHead).OrderBy(_someUnit =>
                    Mathf.Abs(_position.x - _someUnit.transform.position.x)).ToList();
                ResourceMover temp =  tempStorage[0].TryReturnResource();
                temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                temp.gameObject.transform.position = heroResPosition.position;
                temp.gameObject.SetActive(true);
                heroController.GetHeroStorage().TakeResources(temp.CurrentType);
                     
                temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                temp.gameObject.transform.position = _position;
                Destroy(temp.gameObject);
                // Unlike the hand-off coroutine, these units are set back to unused and their
                // interaction and marker are stopped.
                tempStorage[0].SetUseStatus(false);
                tempStorage[0].StopInteraction();
                
                tempStorage[0].ReturnMarker().StopSendMessage();
                tempStorage[0].ReturnMarker().DelResource();
                
                // Each part taken brings a special visitor from the grid's first point, set up
                // with that part type and 0.5f. TakeFromUnit then gives the hero as many units as
                // the chosen unit's visitor request.
                SpecialVisitorController newVisitor = visitorsGrid.ReachFirstPoint().GetComponent<SpecialVisitorController>();
                newVisitor.InitialSetting(_head, 0.5f);
                StartCoroutine(TakeResourceCoroutine());
                TakeFromUnit(_head, tempStorage[0].GetVisitorRequest());
                
                Predicate<StorageUnit> isBody = _someUnit => _someUnit.GetResourceType() == _body.ToString() && _someUnit.IsUsed() == false;
                
                // The body step runs only when the body type differs from the head type.
                if (_head != _body)
                {
                    tempStorage = storageUnits.FindAll(isBody).OrderBy(_someUnit =>
                        Mathf.Abs(_position.x - _someUnit.transform.position.x)).ToList();
                    temp =  tempStorage[0].TryReturnResource();
                    temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    temp.gameObject.transform.position = heroResPosition.position;
                    temp.gameObject.SetActive(true);
                    heroController.GetHeroStorage().TakeResources(temp.CurrentType);
                     
                    temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    temp.gameObject.transform.position = _position;
                    Destroy(temp.gameObject);
                    tempStorage[0].SetUseStatus(false);
                    tempStorage[0].StopInteraction();
                    tempStorage[0].ReturnMarker().StopSendMessage();
                    tempStorage[0].ReturnMarker().DelResource();
                    newVisitor = visitorsGrid.ReachFirstPoint().GetComponent<SpecialVisitorController>();
                    newVisitor.InitialSetting(_body, 0.5f);
                    StartCoroutine(TakeResourceCoroutine());
                    TakeFromUnit(_body, tempStorage[0].GetVisitorRequest());
                }

                Predicate<StorageUnit> isLegs = _someUnit => _someUnit.GetResourceType() == _legs.ToString() && _someUnit.IsUsed() == false;

                // The legs step is compared with the head type only, not with the body type.
                if (_legs != _head)
                {
                    tempStorage = storageUnits.FindAll(isLegs).OrderBy(_someUnit =>
                        Mathf.Abs(_position.x - _someUnit.transform.position.x)).ToList();
                    temp =  tempStorage[0].TryReturnResource();
                    temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    temp.gameObject.transform.position = heroResPosition.position;
                    temp.gameObject.SetActive(true);
                    heroController.GetHeroStorage().TakeResources(temp.CurrentType);
                    temp.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    temp.gameObject.transform.position = _position;
                    Destroy(temp.gameObject);
                    tempStorage[0].SetUseStatus(false);
                    tempStorage[0].StopInteraction();
                    tempStorage[0].ReturnMarker().StopSendMessage();
                    tempStorage[0].ReturnMarker().DelResource();
                    newVisitor = visitorsGrid.ReachFirstPoint().GetComponent<SpecialVisitorController>();
                    newVisitor.InitialSetting(_legs, 0.5f);
                    StartCoroutine(TakeResourceCoroutine());
                    TakeFromUnit(_legs, tempStorage[0].GetVisitorRequest());
                }
            }
        }

        private void GiveResourcesToTarget(ITarget _target)
        {
            _target.TakeResourceReaction(ResourceType.Toy);
            
            // Payment and order completion happen only when the spot needs nothing further.
            if (!_target.Spot().NeedNext())
            {
                _target.FinishOrderReaction();
                GiveMoneyToTarget(_target);
                if (!_target.IsVisitor())  _target.Spot().SetOrder();
            }
            
            if (_target.Spot().TemporaryPosition != null || _target.Spot().NearestPosition != null)
            {
                _target.Spot().TemporaryPosition?.SetHavePosition(false);
                _target.Spot().NearestPosition?.SetHavePosition(false);
                
                if (_target.Spot().NearestPosition != null)
                {
                    // A reference to a nearest or temporary position is dropped when the hero
                    // holds none of its unit type.
                    if (heroController.GetHeroStorage().ResourceCount(_target.Spot().NearestPosition.GetUnitType()) == 0)
                        _target.Spot().NearestPosition = null;
                }

                if (_target.Spot().TemporaryPosition != null)
                {
                    if (heroController.GetHeroStorage().ResourceCount(_target.Spot().TemporaryPosition.GetUnitType()) == 0)
                        _target.Spot().TemporaryPosition = null;
                }

                // The temporary position is rebuilt every time, reading IsToy from the old one, or
                // false if the code above set it to null.
                _target.Spot().TemporaryPosition = new PlacesInBuilding
                {
                    UniqueName = "HumanPosition",
                    ResourceType = _target.Spot().GetUnitType(),
                    UseRotation = false,
                    IsToy = _target.Spot().TemporaryPosition?.IsToy == true,
                    Order = -1,
                    NeedResources = 1,
                    Appeared = true,
                    AvailableAmount = 1
                };
            }
        }

        public void TakeMoney(Vector3 _position, int _count)
        {
            // Spawns a pooled resource of the first configured type at the player storage and
            // sends it as money carrying _count. That pooled object must have a MoneyCarry
            // component.
            GridCell cell = visitorsGrid.TryGetCell();

            ResourceMover resource;
            resource = resourcesPool.GetResource(storageResources[0]);
            resource.transform.SetParent(null);
            resource.transform.position = playerStorage.transform.position;
            // The coin is turned 90 degrees back about its x axis.
            resource.transform.rotation = resource.transform.rotation * Quaternion.Euler(-90f, 0f, 0f);
            resource.gameObject.SetActive(true);

            MoneyCarry giveMoney = resource.GetComponent<MoneyCarry>();
            giveMoney.Init(resource.transform.position,
                playerStorage.transform.position, playerStorage.transform, heroController.PlayerStorage(), _count);
        }

        public int ResourcesInStorage()
        {
            // Counts free units of the second configured type only.
            return storageUnits.Count(_someUnit => _someUnit.GetResourceType() == storageResources[1].ToString() 
                                           && !_someUnit.IsUsed());
        }
        
        private int AllResourcesInStorage()
        {
            // Counts units of each configured type except ShopItem, used ones included, so units
            // on their way to the hero still fill capacity.
            return storageResources.Sum(_resourceType => storageUnits.Count(_unit => _unit.GetResourceType() != ResourceType.ShopItem.ToString() 
                && _unit.GetResourceType() == _resourceType.ToString()));
        }

        public ResourceType GetAvailableResource()
        {
            // Finds the first non-ShopItem unit with a free position and parses its type string
            // back into the enum. Enumerable.First throws InvalidOperationException when no unit
            // qualifies.
            return (ResourceType)Enum.Parse(typeof(ResourceType), storageUnits.First(_storageUnit => _storageUnit.GetResourceType() != 
                ResourceType.ShopItem.ToString() && _storageUnit.HaveFreePosition()).GetResourceType());
        }
        
        public bool TryTakeResource(VisitorController _visitor)
        {
            // A unit matches only when its visitor request equals the visitor's needed count
            // exactly, its type matches and it is unused. The coroutine started after a match
            // works on whatever unit tmpUnit holds at that moment.
            bool takeResult = storageUnits.Exists(_unit =>
                _unit.GetVisitorRequest() == _visitor.NeedCount() &&
                _unit.GetResourceType() == _visitor.NeedResource().ToString() && _unit.IsUsed() == false);
            if(takeResult) StartCoroutine(TakeResourceCoroutine());
            return takeResult;
        }
        
        public StorageUnit TryTakeSpecialToy(SpecialVisitorController _visitor)
        {
            // Gives the first free unit of the visitor's type, or null when there is none.
            return storageUnits.Exists(_someUnit => _someUnit.GetResourceType() == _visitor.GetResourceType().ToString() && _someUnit.IsUsed() == false) ? 
                storageUnits.First(_someUnit => _someUnit.GetResourceType() == _visitor.GetResourceType().ToString() && _someUnit.IsUsed() == false) : null;
        }

        // Not called: the resources it shows go in no unit, so none could be given out.
        private void PrepareStorage()
        {
            ResourceMover resource;
            // Integer division sets the rounds. For example, capacity 10 with three types gives 3
            // rounds of three resources, 9 in all.
            for (int i = 0; i < currentCapacity / storageResources.Count; i++)
            {
                foreach (ResourceType resourceType in storageResources)
                {
                    resource = resourcesPool.GetResource(resourceType);
                    resource.transform.SetParent(transform);
                    resource.transform.localPosition = startingPosition.localPosition;
                    resource.gameObject.SetActive(true);
                    resource.transform.SetParent(null);
                }
            }
        }

        public void TakeFromUnit(ResourceType _resourceType, int _count = 1)
        {
            // Every unit given here flies to the spawn point of the hero storage's unit for this
            // type.
            heroResPosition = heroController.GetHeroStorage().GetStorageUnit(_resourceType.ToString()).GetSpawnPosition();
            
            for (int i = 0; i < _count; ++i)
            {
                // The coroutine runs up to its first yield inside StartCoroutine and marks the
                // unit used there, so the next iteration's search skips it. With fewer free units
                // than _count, Enumerable.First throws InvalidOperationException.
                tmpUnit = storageUnits.First((_someUnit => _someUnit.GetResourceType() == _resourceType.ToString()
                    && _someUnit.IsUsed() == false));

                StartCoroutine(TakeResourceCoroutine());
            }
        }
        
        public void TakeResource(ResourceType _resourceType, int _count = 1)
        {
            // Takes _count resources of the type, one from each of the first units holding one.
            for (int i = 0; i < _count; ++i)
                storageUnits.First((_someUnit => _someUnit.GetResourceType() == _resourceType.ToString() && !_someUnit.HaveFreePosition())).TryReturnResource();
        }
        
        // Not called: its viewer copies are never updated; RefreshViewer uses storageViewer.
        private void SpawnResources()
        {
            Vector3 position = startingPosition.position;
            
            StorageViewer tempViewer;
            for (int i = 0; i < storageResources.Count; ++i)
            {
                tempViewer = Instantiate(storageViewer, transform);
                // Viewers at index 0 and 1 sit 3 units ahead of the start z, and later ones sit 3
                // units behind.
                tempViewer.transform.localPosition =
                    new Vector3(tempViewer.transform.localPosition.x, tempViewer.transform.localPosition.y,
                        i > 1 ? position.z - 3 : position.z + 3);
                tempViewer.Init(storageResources[i].ToString());
            }

            if (playerStorage != null)
            {
                if (thisStorageType == StorageType.Common) playerStorage.ConfigurePoints(resourcesPool);
                if (thisStorageType == StorageType.Components) playerStorage.ConfigureComponents(resourcesPool);
            }
            else
            {
                for (int i = 0; i < currentCapacity; ++i)
                {
                    position = new Vector3(position.x, position.y, position.z);
                    ResourceMover temp = resourcesPool.GetResource(storageResources[i < currentCapacity / storageResources.Count ? 0 : 1]);
                    temp.transform.parent = startingPosition;
                    temp.transform.position = position;
                    temp.gameObject.SetActive(true);
                }
            }
        }

        // Not called: it would hide storageViewer, the viewer RefreshViewer updates.
        private void ShowViewer()
        {
            storageViewer.transform.parent.gameObject.SetActive(false);
        }
        
        public StorageUnit ReservedPosition(ResourceType _resourceType, bool _isNew, int _count)
        {
            // A unit is created when fewer than _count units of the type exist, or always when
            // _isNew is set. Otherwise the first existing unit of that type is returned.
            if (storageUnits.Count(_someUnit => _someUnit.GetResourceType() == _resourceType.ToString()) < _count
                || _isNew)
            {
                // The offset grows with the unit count. For example, with 3 units, storageSize.x 2
                // and the storage at x 10, placePosition.x is 16 and the spawn x is random between
                // 14 and the player storage's x plus 2.
                Vector3 unitPosition =
                    new Vector3(storageUnits.Count * storageSize.x, transform.position.y,
                        0);
                placePosition = transform.position + unitPosition;
                // The z argument is placePosition.z minus the storage z, which is the zero z
                // offset; the y is the storage's own y.
                tmpUnit = Instantiate(unitPrefab,
                    new Vector3(
                        Random.Range(placePosition.x - 2, playerStorage.transform.position.x + 2),
                        transform.position.y, placePosition.z - transform.position.z)
                    , Quaternion.identity, transform);
                tmpUnit.transform.localRotation = new Quaternion(0, 0, 0, 0);
                // Units get a half-cell offset, plus the first manual position's local position in
                // manual mode.
                tmpUnit.Init(_resourceType, isManual
                    ? new Vector3(storageSize.x / 2, 0,
                        storageSize.z / 2) + manualPositions[0].localPosition
                    : new Vector3(storageSize.x / 2, 0,
                        storageSize.z / 2));
                storageUnits.Add(tmpUnit);
                tmpUnit = null;
                // With _isNew set the unit just created is the one handed back.
                if (_isNew) return storageUnits[storageUnits.Count - 1];
            }

            return storageUnits.First(_someStorage =>
                _someStorage.GetResourceType() == _resourceType.ToString());
        }

        /// <summary>
        /// Takes a resource in as a new unit of its type; a full storage refuses it and it hides
        /// again. Reaching capacity raises StorageFilled.
        /// </summary>
        public void ObservedResourcesMethod(ResourceMover _resource)
        {
            // The full check comes before any unit is created, so this path never takes a storage
            // past capacity.
            if (!HaveFreeSpace())
            {
                _resource.gameObject.SetActive(false);
                return;
            }

            ReservedPosition(_resource.CurrentType, true, 1).TryPutResource(_resource.gameObject);
            RefreshViewer();
            if (IsFilled) StorageFilled.Invoke();
        }

        /// <summary>
        /// Gives the unit picked in tmpUnit to the hero: the unit is marked used at once, so it is
        /// not given twice, its resource flies to the hero and the unit goes when it lands.
        /// </summary>
        public IEnumerator TakeResourceCoroutine()
        {
            // The unit is copied to a local because callers overwrite tmpUnit as soon as
            // StartCoroutine returns. A unit that is missing or already used ends the coroutine.
            StorageUnit unit = tmpUnit;
            if (unit == null || unit.IsUsed()) yield break;

            unit.SetUseStatus(true);
            ResourceType resourceType = unit.GetUnitType;
            ResourceMover resource = unit.TryReturnResource();
            bool landed = false;
            // The callback sets the flag when the flight ends, and WaitUntil checks it once per
            // frame.
            resource.TakeResourceToPlayer(heroResPosition.position, () => landed = true);
            yield return new WaitUntil(() => landed);

            // The hero is credited, and the unit leaves the list, only after landing, so capacity
            // stays taken during the flight.
            heroController.GetHeroStorage().TakeResources(resourceType);
            Destroy(resource.gameObject);
            storageUnits.Remove(unit);
            Destroy(unit.gameObject);
            RefreshViewer();
        }

        private void RefreshViewer()
        {
            // The viewer gets the effective capacity and the free count of each configured type.
            storageViewer.ShowStorage(currentCapacity, CurrentResources.Values.ToList());
        }
    }
}
