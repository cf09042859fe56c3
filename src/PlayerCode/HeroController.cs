/*
 * Moves the hero from joystick input, keeps its cargo as a list of storage units, and passes
 * caught resources to the cargo tower. Game, tutorial and tower events switch movement on and off,
 * change the hero's stats and drive cargo changes. Every resource event is queued and handled
 * after a delay by its own coroutine. Each coroutine hands one entry to the tower, and the tower
 * calls back when it catches that resource. Most cargo queries keep only units tagged with the
 * current hero, which Awake and level preparation set to Minigun. The component also registers
 * itself as the hero target in the shared target storage.
 */
using System.Collections.Generic;
using System.Linq;
using Additional.Joystick_Pack.Scripts.Joysticks;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using Codebase.PlayerCode;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

namespace CodeBase.PlayerCode
{
    /// <summary>
    /// Acts as the level's hero target. The target storage gets this instance, and other code reads
    /// its transforms, its state and its cargo through the ITarget members.
    /// </summary>
    public class HeroController : MonoBehaviour, ITarget
    {
        [Header("Поля только для кода")][SerializeField] private PlayerStorage playerStorage;
        [SerializeField] private TutorialStorage tutorialStorage;
        [SerializeField] private ResourcesStorage resourcesStorage;
        [SerializeField] private TechnologyStorage technologyStorage;
        [Space(15)]
        [Header("Поля для заполнения")] [SerializeField] private CharacterController characterController;
        [SerializeField] private Transform targeter;
        [SerializeField] private NavMeshAgent navAgent;
        [SerializeField] private Transform heroBody;
        [SerializeField] private HeroAnimationController heroAnimatorController;
        [SerializeField] private CargoTowerController cargoTowerController;
        [SerializeField] private ItemSelector itemSelector;
        /// <summary>
        /// Units of several item types (resource, head, torso, legs, cargo, weapon) share this one
        /// list, and each unit is tagged with a Player. The cargo tower and any HeroStorage from
        /// GetHeroStorage work on this same list.
        /// </summary>
        [SerializeField] private List<StorageUnit> cargo;

        private Transform shotPosition;
        [Header("========Фичи игрока========")] [SerializeField]
        private float speedFactor;
        [SerializeField] private float rotationFactor;
        [SerializeField] private float changeResDelay;
        private Vector3 moveVector;
        private bool canMove;
        private bool inOperation;
        private bool inSpecialCam;
        private bool hasMoved;
        /// <summary>
        /// Set once in Awake from the cargo tower. ResourceTarget exposes it to other code.
        /// </summary>
        public Transform GetResourceTarget { get; private set; }
        private Vector3 rotateTargeterVector;
        private CameraController mainCam;
        private Transform cameraTransform;
        private Joystick mainJoystick;
        private Transform currentTarget;
        private ItemType currentItem;
        /// <summary>
        /// Every cargo filter compares against this value, so units tagged with another Player stay
        /// in the list but are not counted or returned.
        /// </summary>
        private Player thisPlayer;
        private float additionalSpeed;
        private Vector3 tmpPosition;
        
        private TargetStorage targetStorage;
        private ParticlePool particlePool;
        private ResourcesPool resourcesPool;
        private InfoSplashPool infoSplashPool;
        
        private Coroutine changeResourcesCoroutine;
        private WaitForSeconds resourcesChangeWait;
        /// <summary>
        /// Resource events wait here until a delayed coroutine takes them, first in, first out.
        /// </summary>
        private List<ResourceUnit> tmpResources = new List<ResourceUnit>();
        private TutorialSystem tutorialSystem;
        /// <summary>
        /// Stays at its previous value, zero at start, while the Backpack technology is locked.
        /// </summary>
        private int cargoCapacity;

        /// <summary>
        /// OnEnable subscribes to resourcesPool and registers with targetStorage, so this injection
        /// has to run before the component is enabled.
        /// </summary>
        [Inject]
        private void Construct(CameraController _cameraController, JoyPanelController _joyPanel, TargetStorage _targetStorage, ParticlePool _particlePool, ResourcesPool _resourcesPool, InfoSplashPool _infoSplashPool, TutorialSystem _tutorialSystem)
        {
            mainCam = _cameraController;
            mainJoystick = _joyPanel.GetJoystick;
            targetStorage = _targetStorage;
            particlePool = _particlePool;
            resourcesPool = _resourcesPool;
            infoSplashPool = _infoSplashPool;
            tutorialSystem = _tutorialSystem;
        }

        private void Awake()
        {
            thisPlayer = Player.Minigun;
            itemSelector.Init();
            shotPosition = heroAnimatorController.ShotPosition;
            GetResourceTarget = cargoTowerController.ReturnTarget();
            // This is the default delay. SetParameters rebuilds it on every level preparation and
            // technology change.
            resourcesChangeWait = new WaitForSeconds(changeResDelay);
        }

        private void OnEnable()
        {
            GameManager.LevelPrepareAction += LevelPrepareReaction;
            GameManager.LevelStartAction += SelectItem;
            GameManager.StartSelectionProcessAction += StopOperation;
            GameManager.LevelFinishAction += StopOperation;
            GameManager.FinishMiniGameAction += FinishMiniGameReaction;
            GameManager.SelectToyAction += SelectToyReaction;
            GameManager.ClearCargoAction += ClearCargo;
            resourcesPool.ResourceChangeAction += ResourceChangeReaction;
            EventBus.SubscribeEvent<EventBus.EventShowUIPanelAlone>(ShowUIPanelAloneAction);
            TutorialSystem.cargoTaskIsInProcess += ArrangeTheCargo;
            CargoTowerController.emptyTowerIsTouched += EnterToShopReaction;
            cargoTowerController.UnitPreparedAction += AddCargoUnit;
            Player.ChangeTechAction += ChangeTechReaction;
            // OnDisable removes the registration, so the hero is a target only while the component
            // is enabled.
            targetStorage.AddTarget(this, TargetType.Hero);
        }

        private void OnDisable()
        {
            GameManager.LevelPrepareAction -= LevelPrepareReaction;
            GameManager.LevelStartAction -= SelectItem;
            GameManager.StartSelectionProcessAction -= StopOperation;
            GameManager.LevelFinishAction -= StopOperation;
            GameManager.FinishMiniGameAction -= FinishMiniGameReaction;
            GameManager.SelectToyAction -= SelectToyReaction;
            GameManager.ClearCargoAction -= ClearCargo;
            resourcesPool.ResourceChangeAction -= ResourceChangeReaction;
            EventBus.UnsubscribeEvent<EventBus.EventShowUIPanelAlone>(ShowUIPanelAloneAction);
            TutorialSystem.cargoTaskIsInProcess -= ArrangeTheCargo;
            CargoTowerController.emptyTowerIsTouched -= EnterToShopReaction;
            cargoTowerController.UnitPreparedAction -= AddCargoUnit;
            Player.ChangeTechAction -= ChangeTechReaction;
            targetStorage.RemoveTarget(this);
        }

        /// <summary>
        /// Nothing moves until SelectItem sets canMove at level start or after a mini-game. Any
        /// StopOperation overload clears it again.
        /// </summary>
        private void Update()
        {
            if (!canMove)
            {
                return;
            }
            Step(mainJoystick.Direction());
            SetCorrectRotationVector();
            MovePlayer();
            if (cargoTowerController != null)
            {
                // The tower follows the ground position and the facing direction worked out by
                // MovePlayer and SetCorrectRotationVector in this same frame.
                cargoTowerController.MoveCargo(tmpPosition, rotateTargeterVector);
            }
        }

        private void ClearCargo()
        {
            // The count is read once because the list shrinks on every pass. Each pass destroys
            // the tower's i-th child (Destroy waits for the end of the frame, so the children
            // keep their places) and drops cargo[0], so this relies on the tower's children
            // being in the same order as the cargo list.
            int oldCount = cargo.Count;
            for (int i = 0; i < oldCount; i++)
            {
                Destroy(cargoTowerController.gameObject.transform.GetChild(i).gameObject);
                cargoTowerController.RemoveFromList(cargo[0]);
                cargo.RemoveAt(0);
            }
            ReportCargo();
        }

        private void EnterToShopReaction()
        {
            // Back in the shop with an empty tower the hero leaves cargo mode.
            inOperation = false;
            targeter.gameObject.SetActive(true);
        }

        private void ShowUIPanelAloneAction(UIPanelType _uiPanelType)
        {
            // A panel shown alone takes the joystick away, so the hero stops where it stands.
            Step(Vector3.zero);
        }

        private void LevelPrepareReaction()
        {
            thisPlayer = Player.Minigun;
            // Cargo is cleared before the tower is reactivated and the item selector is reset.
            // SetParameters comes after them so the hero's stats and backpack capacity match the
            // active hero.
            ClearCargo();
            if (cargoTowerController != null)
            {
                cargoTowerController.gameObject.SetActive(true);
            }
            
            itemSelector.Init();
            SetParameters();
            // The camera then follows the hero for the level.
            mainCam.SetHeroFollowAction?.Invoke(characterController.transform);
        }

        private void ChangeTechReaction(TechnologyType _technology)
        {
            // Unlocking any technology can change the backpack capacity or the gear animation
            // speed, so all parameters are read again.
            SetParameters();
        }

        private void SetParameters()
        {
            // The stats come from whichever hero in the stack is flagged active, not from
            // thisPlayer.
            Player activePlayer = playerStorage.HeroStack.Find(_player => _player.IsActive);
            PlayerParameters parameters = activePlayer.Parameters;
            speedFactor = parameters.MovingSpeed;
            rotationFactor = parameters.RotationSpeed;

            TechnologiesData technologies = technologyStorage.Technologies;
            
            if (technologies.IsUnlocked(TechnologyType.Backpack))
            {
                cargoCapacity = technologies.Backpack.Capacity;
            }
            // With Gear unlocked the animations run at the hero's gear multiplier. Without it they
            // run at 1, the normal speed.
            heroAnimatorController.SetAnimationSpeeds(technologies.IsUnlocked(TechnologyType.Gear) ? parameters.GearAnimationCorrector : 1);
            
            // During the shop-visit tutorial stage, resources wait one second before reaching the
            // tower. At any other stage they wait changeResDelay.
            if (tutorialStorage.TutorialData.GetTutorialStage == TutorialType.ShopVisit)
            {
                resourcesChangeWait = new WaitForSeconds(1f);
            }
            else
            {
                resourcesChangeWait = new WaitForSeconds(changeResDelay);
            }
            // The UI gets the count against the capacity again, since the capacity may have just
            // changed.
            ReportCargo();
        }

        private void ReportCargo()
        {
            // For example, 3 resources held with a capacity of 10 sends (3, 10).
            GameManager.HeroCargoAction?.Invoke(CargoCount(), cargoCapacity);
        }

        /// <summary>
        /// Every resource the current hero carries, the count shown against the backpack's capacity.
        /// </summary>
        private int CargoCount() => cargo.Where(_someUnit => _someUnit.Type == ItemType.resource && _someUnit.Player == thisPlayer).Sum(_someUnit => _someUnit.Count);

        private void AddCargoUnit(StorageUnit _unit)
        {
            // A unit the tower prepares belongs to the current hero.
            _unit.Player = thisPlayer;
            cargo.Add(_unit);
        }

        /// <summary>
        /// Puts the item into the hero's hands at most once, and only if the current hero carries a
        /// weapon unit. Movement is enabled either way.
        /// </summary>
        private void SelectItem()
        {
            foreach (StorageUnit unit in cargo)
            {
                if (unit.Type == ItemType.weapon && unit.Player == thisPlayer)
                {
                    itemSelector.SelectItemInWorld(thisPlayer);
                    break;
                }
            }
            canMove = true;
        }

        private void MovePlayer()
        {
            // The hero's horizontal position at the targeter's height. Update passes it to the
            // tower.
            tmpPosition = new Vector3(characterController.transform.position.x, targeter.position.y, characterController.transform.position.z);
            // The interpolation factor is rotationFactor times the frame time. For example, 10 at
            // 0.02 s turns the targeter a fifth of the way toward its target each frame.
            targeter.transform.rotation = Quaternion.Slerp(targeter.transform.rotation, Quaternion.LookRotation(rotateTargeterVector), rotationFactor * Time.deltaTime);

            // For example, a direction of (1, 0, 0) with speedFactor 5 at 0.02 s moves the hero
            // 0.1 units along x.
            characterController.Move(moveVector * (speedFactor + additionalSpeed) * Time.deltaTime);
        }

        /// <summary>
        /// Public so that other code can feed a direction as well. Update calls it each frame with
        /// the joystick direction, and a zero vector stops the hero.
        /// </summary>
        public void Step(Vector3 _direction)
        {
            if (_direction != Vector3.zero)
            {
                moveVector = _direction;
                SetRunAnimator();
                // FirstMoveAction fires only on the first non-zero direction. hasMoved is never
                // cleared here, so it fires once per component instance.
                if (hasMoved) return;
                hasMoved = true;
                GameManager.FirstMoveAction?.Invoke();
            }
            else
            {
                // With no input the walk animation is set and the zero vector is stored, so
                // MovePlayer moves by nothing.
                heroAnimatorController.SetWalkAnimation();
                moveVector = _direction;
                return;
            }
        }

        private void SetRunAnimator()
        {
            // The hero's forward is turned toward the move direction by at most rotationFactor
            // times the frame time, in radians. Only its x component drives the moving animation
            // blend.
            Vector3 rotateMove = Vector3.RotateTowards(heroBody.forward, moveVector, rotationFactor * Time.deltaTime, 0.0f);
            if(!inOperation)
            {
                heroAnimatorController.SetMovingAnimation(rotateMove.x);
            } 
            else
            {
                // In cargo mode the cargo walk animation replaces the directional one.
                heroAnimatorController.SetCargoWalkAnimation();
            }
        }

        private void SetCorrectRotationVector()
        {
            // While in operation, or with the joystick released, the targeter direction stays
            // frozen at its last value.
            if(!inOperation && moveVector != Vector3.zero) 
            {
                rotateTargeterVector = moveVector;
            }
        }

        private void StopOperation()
        {
            canMove = false;
        }

        /// <summary>
        /// The other overloads let handlers whose event signatures carry a table or a level result
        /// share the same stop.
        /// </summary>
        private void StopOperation(Transform _productionTable) => StopOperation();

        private void StopOperation(LevelResult _levelResult) => StopOperation();

        public void Init()
        {
            cargoTowerController.Init();
        }

        private void FinishMiniGameReaction()
        {
            // Restores the animation speed corrector before control returns through SelectItem.
            heroAnimatorController.StopCorrector();
            SelectItem();
        }

        private void SelectToyReaction(ResourceType _head, ResourceType _torso, ResourceType _legs)
        {
            cargoTowerController.PrepareSelectors(_head, _torso, _legs);
            // Choosing a toy resets the tutorial's cargo-made flag.
            tutorialStorage.TutorialData.CargoWasMade(false);
        }

        internal void FinishAttackAnimation()
        {
            heroAnimatorController.StopShootAnimation();
        }

        private void ResourceChangeReaction(ResourceType _resource, int _count)
        {
            // Every resource event starts its own delayed coroutine. After the wait, each
            // coroutine takes the first pending entry off the list, so three quick events give
            // three passes, one per entry.
            changeResourcesCoroutine = StartCoroutine(ResourcesCoroutine());
            tmpResources.Add(new ResourceUnit(_resource, _count));
        }

        private System.Collections.IEnumerator ResourcesCoroutine()
        {
            yield return resourcesChangeWait;
            // The wait is read when the coroutine resumes, so a delay changed by SetParameters
            // applies to coroutines started after the change.
            PrepareTmpResources();
        }

        private void PrepareTmpResources()
        {
            // Only the first pending entry is handled, because both branches remove it and break
            // after one iteration. Later entries wait for their own coroutine.
            foreach (var _actualResource in tmpResources)
            {
                if(cargoTowerController == null)
                {
                    // On the first pass the first entry is _actualResource, so its actor is
                    // destroyed and the entry dropped without any tower animation.
                    Destroy(tmpResources[0].Actor);
                    tmpResources.Remove(_actualResource);
                    break;
                }
                // The tower calls this back when it catches the resource. It destroys that entry's
                // actor, puts the resource in the cargo, and clears the resource tutorial flags.
                void CatchResource(ResourceType _resource)
                {
                    Destroy(_actualResource.Actor);
                    cargoTowerController.PrepareSelectors(ItemType.head, ItemType.torso, ItemType.legs, ItemType.cargo, _resource);
                    AddResource(_resource, _actualResource.ResourceCount);
                    Animator animator = cargoTowerController.ReturnTarget().parent.GetComponent<Animator>();
                    animator.SetTrigger(CameraControlAnimations.Gilded);
                    tutorialStorage.TutorialData.ActivateResourcesTutor(false);
                    tutorialStorage.TutorialData.ResourcesAreAvailable(false);
                }
         
                // The tower gets the resource type and the CatchResource callback. The camera then
                // frames the tower target and the resource actor while it flies.
                cargoTowerController.ActivateTower(_actualResource.GetResourceType, CatchResource);
                mainCam.ChangeTargetOnResource(cargoTowerController.ReturnTarget(), _actualResource.Actor);
                tmpResources.Remove(_actualResource);
                break;
            }
        }

        private void AddResource(ResourceType _resourceType, int _count)
        {
            // Adds to the first matching unit of the current hero. That unit has to exist already;
            // PrepareSelectors with ItemType.cargo runs first in both CatchResource and the
            // HeroStorage callback.
            GetUnitWithResources(_resourceType)[0].AddCount(_count);
            ReportCargo();
        }

        public Transform TargetTransform => transform;
        public Transform ShotTarget => shotPosition;
        public Transform ResourceTarget => GetResourceTarget;
        public Transform Transform => transform;

        /// <summary>
        /// Focused covers both cargo mode and holding, because CargoMode and SetIsHolding set the
        /// same flag.
        /// </summary>
        public HeroState GetHeroState() => inOperation ? HeroState.Focused : HeroState.None;

        /// <summary>
        /// The hero's cargo seen as a storage; it reads and fills the same units and makes a
        /// resource's unit as a caught resource does.
        /// </summary>
        public HeroStorage GetHeroStorage() => new HeroStorage(cargo, TakeResourceReaction,
            _resourceType => cargoTowerController.PrepareSelectors(ItemType.head, ItemType.torso, ItemType.legs, ItemType.cargo, _resourceType));

        public PlayerStorage PlayerStorage() => playerStorage;

        /// <summary>
        /// Only the first Core unit of the current hero is asked whether it can give that count.
        /// </summary>
        public bool CanTakeResource(int _count)
        {
            return GetUnitWithResources(ResourceType.Core)[0].CanGiveCount(_count);
        }

        /// <summary>
        /// Hides the targeter and freezes its direction. EnterToShopReaction undoes both.
        /// </summary>
        public void CargoMode()
        {
            inOperation = true;
            targeter.gameObject.SetActive(false);
        }

        /// <summary>
        /// Free room in the cargo. For example, a capacity of 10 with 3 resources held gives 7.
        /// </summary>
        public int HowMuchCanGet()
        {
            return cargoCapacity - CargoCount();
        }

        public List<StorageUnit> GetUnitWithResources(ResourceType _resourceType)
        {
            // The filter keeps only units of the current hero (thisPlayer).
            return cargo.FindAll(_someUnit => _someUnit.Type == ItemType.resource && _someUnit.ResourceType == _resourceType && _someUnit.Player == thisPlayer);
        }

        public List<StorageUnit> GetUnitWithHead()
        {
            return cargo.FindAll(_someUnit => _someUnit.Type == ItemType.head && _someUnit.Player == thisPlayer);
        }

        public List<StorageUnit> GetUnitWithTorso()
        {
            return cargo.FindAll(_someUnit => _someUnit.Type == ItemType.torso && _someUnit.Player == thisPlayer);
        }

        public List<StorageUnit> GetUnitWithLegs()
        {
            return cargo.FindAll(_someUnit => _someUnit.Type == ItemType.legs && _someUnit.Player == thisPlayer);
        }

        /// <summary>
        /// Returns the first cargo unit of the current hero whose resource type matches and whose
        /// count is at least _count, or null if none does.
        /// </summary>
        public StorageUnit GetCargoUnit(ResourceType _resourceType, int _count)
        {
            return cargo.Find(_someUnit => _someUnit.Type == ItemType.cargo && _someUnit.ResourceType == _resourceType && _someUnit.Count >= _count && _someUnit.Player == thisPlayer);
        }

        public bool IsAlive { get; }

        public void GetDamage(int _damage, System.Action<Vector3, ResourceType> _action)
        {
            
        }

        public void Treat(int _health)
        {
            
        }

        public void SelectTarget(bool _select)
        {
            
        }

        public bool IsVisitor() => false;

        /// <summary>
        /// Holding uses the same flag as cargo mode, so it also freezes the targeter direction and
        /// plays the cargo walk animation.
        /// </summary>
        public void SetIsHolding(bool _holding)
        {
            inOperation = _holding;
        }

        /// <summary>
        /// Looks up the first such component on this object or its children, and returns null if
        /// there is none.
        /// </summary>
        public TargetCarry ToCarry() => GetComponentInChildren<TargetCarry>();

        public TargetSpot Spot() => GetComponentInChildren<TargetSpot>();

        public Component ReturnStorage() => playerStorage;

        /// <summary>
        /// One resource taken through HeroStorage counts as one unit of cargo.
        /// </summary>
        public void TakeResourceReaction(ResourceType _resourceType)
        {
            AddResource(_resourceType, 1);
        }

        public void FinishOrderReaction()
        {
        }

        /// <summary>
        /// Prepares only the first missing piece, checked in the order head, torso, legs, cargo.
        /// Unlike the queries above, these checks ignore which Player a unit belongs to.
        /// </summary>
        public void ArrangeTheCargo()
        {
            if(cargo.Find(_someUnit => _someUnit.Type == ItemType.head) == null)
            {
                cargoTowerController.PrepareSelectors(ItemType.head);
                tutorialStorage.TutorialData.ActivateCargoTaskTutor(false);
                tutorialStorage.TutorialData.ButtonTutorialStage(false);
                return;
            }
            if(cargo.Find(_someUnit => _someUnit.Type == ItemType.torso) == null)
            {
                cargoTowerController.PrepareSelectors(ItemType.torso);
                tutorialStorage.TutorialData.ActivateCargoTaskTutor(false);
                tutorialStorage.TutorialData.ButtonTutorialStage(false);
                return;
            }
            if (cargo.Find(_someUnit => _someUnit.Type == ItemType.legs) == null)
            {
                cargoTowerController.PrepareSelectors(ItemType.legs);
                tutorialStorage.TutorialData.ActivateCargoTaskTutor(false);
                tutorialStorage.TutorialData.ButtonTutorialStage(false);
                return;
            }
            // When only the cargo unit is missing, the tutorial flags are left as they are.
            if(cargo.Find(_someUnit => _someUnit.Type == ItemType.cargo) == null)
            {
                cargoTowerController.PrepareSelectors(ItemType.cargo);
                return;
            }
        }
    }
}
