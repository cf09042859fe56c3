/*
 * Coordinates the shop side for visitors: it decides where an arriving visitor may queue, picks
 * storages and grid cells for them, and spawns cash objects for payments. Tutorial steps, received
 * through the injected TutorialSystem, toggle the cash register and the assembly machine slot and
 * point the tutorial at the concrete storage when it holds the needed colour. Storage lookups
 * filter the serialized shopStorages list by StorageType, so list order decides ties and which
 * concrete storage counts. Queue queries are passed straight to shopQueue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeBase.CommonCode;
using CodeBase.ResourceCode;
using CodeBase.Tutorial;
using CodeBase.VisitorCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ShopCode
{
    public partial class ShopController : MonoBehaviour
    {
        [field:SerializeField]
        [field:Header("Visitor Exit Point")]
        public Transform VisitorExitPoint { get; private set; }
        [SerializeField]
        private QueueController shopQueue;
        [SerializeField]
        private ShopGrid visitorsGrid;
        
        [SerializeField]
        private List<StorageController> shopStorages;
        [SerializeField]
        private StorageController moneyStorage;
        [SerializeField]
        private CashRegisterController cashRegister;
        [SerializeField]
        private MachineController secondMachine;
        [SerializeField]
        private AssemblyMachineController assemblyMachine;

        private TutorialSystem tutorialSystem;

        /// <summary>
        /// OnEnable dereferences tutorialSystem, so this injection must run before the component is
        /// enabled.
        /// </summary>
        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }

        private void OnEnable()
        {
            tutorialSystem.StartTutorialStepAction += StartTutorialStepReaction;
        }

        private void OnDisable()
        {
            tutorialSystem.StartTutorialStepAction -= StartTutorialStepReaction;
        }

        private void StartTutorialStepReaction(TutorialType _tutorialType)
        {
            switch (_tutorialType)
            {
                // Checking red and blue one after the other shows the concrete storage if it holds
                // either; if it holds both, the target event fires twice with the same transform.
                case TutorialType.MoveToRedAndBlueSpecialStorage:
                    cashRegister.IsActiveAction = true;
                    CheckAvailableConcreteStorage(ResourceType.RedMaterial);
                    CheckAvailableConcreteStorage(ResourceType.BlueMaterial);
                    break;
                
                case TutorialType.BuildingFirstMachine:
                    cashRegister.IsActiveAction = false;
                    CheckAvailableConcreteStorage(ResourceType.GreenMaterial);
                    break;
                
                case TutorialType.PutSecondMachine:
                    assemblyMachine.IsFullSlot(false);
                    break;
                
                case TutorialType.BuilingSecondMachine:
                    cashRegister.IsActiveAction = true;
                    assemblyMachine.IsFullSlot(true);
                    CheckAvailableConcreteStorage(ResourceType.GreenMaterial);
                    break;
            }
        }
        
        /// <summary>
        /// Sends the visitor to the frontmost free queue point: straight there when nobody waits
        /// ahead of it, otherwise it returns the point of the last one waiting, whose next point is
        /// the free one. A visitor without goods also needs stock and a free grid cell.
        /// </summary>
        public int CalculateResult(StorageUnit _cargo, out QueuePoint _point)
        {
            // A null free point means the queue has no room, which ends the check before any
            // storage or grid test.
            _point = shopQueue.GetFreePoint();
            if (_point == null)
                return (int)ResultType.WithoutReaction;

            if (_cargo.CargoType == ResourceType.None)
            {
                // TrueForAll is also true for an empty storage list, so a shop with no storages
                // reports no stock as well.
                if (shopStorages.TrueForAll(_someStorage => _someStorage.CurrentResources.Values.Sum() == 0))
                    return (int)ResultType.MarketDontHaveFreeStorage;
                // TryGetCell only looks and does not reserve the cell; GetFreeCell is what marks
                // one taken.
                if (visitorsGrid.TryGetCell() == null)
                    return (int)ResultType.MarketDontHaveGirdFreeCell;
            }

            // If the free point has no next point, _point stays the free point with OnlyQueue;
            // otherwise _point is replaced by that next point and the result is Queue.
            QueuePoint pointAhead = shopQueue.GetNextPoint(_point);
            if (pointAhead == null)
                return (int)ResultType.OnlyQueue;

            _point = pointAhead;
            return (int)ResultType.Queue;
        }

        /// <summary>
        /// Shows the concrete storage as the tutorial's target when it keeps the given resource.
        /// </summary>
        public void CheckAvailableConcreteStorage(ResourceType _resourceType)
        {
            StorageController concreteStorage = GetConcreteStorage();
            if (concreteStorage != null && concreteStorage.ContainResource(_resourceType))
                GameManager.ShowTutorialTarget?.Invoke(concreteStorage.GetContactTransform());
        }

        public QueuePoint GetQueueLastPoint()
        {
            return shopQueue.GetFreeLastPoint();
        }
        
        public QueuePoint GetQueueFirstPoint()
        {
            return shopQueue.GetFreeFirstPoint();
        }
        
        public QueuePoint GetNextPoint(QueuePoint _queuePoint)
        {
            return shopQueue.GetNextPoint(_queuePoint);
        }

        public void PutInMoney(Vector3 _from, int _count)
        {
            // The coroutine runs on this component, so the cash keeps appearing over later frames
            // after this call returns.
            StartCoroutine(Put(_from, _count));
            
            IEnumerator Put(Vector3 _from, int _count)
            {
                var cashFlowHelper = SystemsWrapper.GetUnitView(GameMonobeh.CashFlow);
                
                Vector3 spawnedPosition = _from;
                GameObject[] cash = new GameObject[_count];
    
                for (int i = 0; i < _count; i++)
                { 
                    var cashPlus = cashFlowHelper.GetCash();
                    cash[i] = cashPlus;
                    // Cash stacks upward 0.3 units apart, one every 0.1 seconds: for a count of 3
                    // the objects sit at y, y+0.3 and y+0.6 and are handed on after about 0.3
                    // seconds.
                    cashPlus.transform.position = new Vector3(spawnedPosition.x, spawnedPosition.y + (i * 0.3f), spawnedPosition.z);
                    yield return new WaitForSeconds(0.1f);
                }

                // TryOn is called only after every object of this batch exists, so the batch is
                // handed over together rather than one by one.
                foreach (GameObject cashObj in cash)
                {
                    cashFlowHelper.TryOn(cashObj);
                }
            }
        }

        public GridCell GetFreeCell()
        {
            var gridCell = visitorsGrid.GetRandomPoint();
            // Marking the cell taken removes it from later GetRandomPoint draws and from
            // ShopGrid's TryGetCell.
            gridCell.IsEmpty = false;
            
            return gridCell;
        }

        public ResourceType GetAvailableResource()
        {
            ResourceType resourceTypeReturn = ResourceType.None;
            // Special storages are tried in list order, reading only the first entry of each one's
            // resources; the first with a positive count wins, and None is returned when none has
            // any.
            var specStorageList = this.shopStorages.FindAll(_someStorage => _someStorage.StorageType == StorageType.Special);

            foreach (var specStorage in specStorageList)
            {
                var resourceType = specStorage.CurrentResources.First().Key;  
                var count = specStorage.CurrentResources.Values.First();

                if (count > 0)
                {
                    resourceTypeReturn = resourceType;
                    break;
                }
            }

            return resourceTypeReturn;
        }

        public StorageController GetConcreteStorage()
        {
            // The last concrete storage in list order, or null when the list has none.
            var concreteStorages = this.shopStorages.FindAll(_someStorage => _someStorage.StorageType == StorageType.Concrete);

            return concreteStorages.LastOrDefault();
        }
        
        public StorageController GetSpecialStorage()
        {
            var specialStorages = this.shopStorages.FindAll(_someStorage => _someStorage.StorageType == StorageType.Special);
           
            var lastCount = 0;
            StorageController specialStorage = null;

            foreach (var storage in specialStorages)
            {
                // Only strictly smaller counts are skipped and lastCount starts at 0, so ties go
                // to the later storage and an all-empty set still yields its last storage; null
                // comes back only when no special storage exists. For first counts 3, 5, 5 the
                // third storage is returned.
                if (storage.CurrentResources.Values.First() < lastCount)
                    continue;
                
                lastCount = storage.CurrentResources.Values.First();
                specialStorage = storage;
            }
            
            return specialStorage;
        }
    }
}
