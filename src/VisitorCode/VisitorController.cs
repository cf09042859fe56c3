/*
 * Runs one shop visitor. While IsFree is true, each Update asks ShopController.CalculateResult for
 * a plan and, for queue-type results, claims a QueuePoint by setting that point's Visitor to this
 * one. Move steers a CharacterController with the NavMeshAgent's desired velocity, and arrival
 * within 2 units calls MovementCompleted. That method steps the visitor forward point by point,
 * and at the last point it takes a product, pays and starts LeaveShop, which walks to the exit and
 * deactivates the object. The int field result is the shared plan state: 0 means "ask the shop
 * again", and several methods reset it to 0.
 */
using System.Collections;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Zenject;

namespace CodeBase.VisitorCode
{
    public partial class VisitorController : MonoBehaviour
    {
        /// <summary>
        /// CargoType None means the visitor is empty-handed, and SelectDestination and
        /// MovementCompleted branch on that.
        /// </summary>
        [field: SerializeField] public StorageUnit Cargo { get; private set; }
        /// <summary>
        /// While true, Update calls SelectDestination every frame; it goes false once a point is
        /// claimed and true again through ShowVisitor or CalculateBuyersReaction.
        /// </summary>
        public bool IsFree { get; protected set; }
        public VisitorState GetVisitorState { get; protected set; }

        [Header("COMPONENTS")]
        [SerializeField] protected GameObject body;
        [SerializeField] protected NavMeshAgent navMeshAgent;
        [SerializeField] protected CharacterController characterController;
        [SerializeField] protected VisitorAnimatorController animatorController;

        [Header("STATE")][SerializeField, Range(0, 10)] protected float checkDistance;
        [SerializeField] protected float idleTime;
        [SerializeField] protected float normalSpeed;
        [SerializeField] protected float buySpeed;
        /// <summary>
        /// Passed to PutInMoney as the amount paid and also returned by NeedCount.
        /// </summary>
        [SerializeField] private int needCount = 1;

        [SerializeField] protected ResourcesStorage resourcesStorage;
        [SerializeField] protected TechnologyStorage technologyStorage;
        [SerializeField] protected PlayerStorage playerStorage;

        [Header("UI")] [SerializeField] public Transform visitorUIContainer;
        [SerializeField] protected Image meatIcon;
        [SerializeField] protected TMP_Text moneyText;
        [SerializeField] private Sprite partIcon;


        protected Transform currentTarget;
        protected ParticlePool particlePool;
        protected ShopController shopController;

        protected CameraController mainCam;
        protected QueuePoint tmpPoint;
        private ResourceType needResource = ResourceType.Toy;
        protected QueuePoint targetPoint;
        protected float someTime;
        protected GridCell tmpCell;
        protected StorageController targetStorage;
        private TutorialSystem tutorialSystem;
        
        /// <summary>
        /// Holds the last ResultType from the shop as an int; 0 means no plan is pending, so the
        /// next free frame queries the shop again.
        /// </summary>
        protected int result;
        
        /// <summary>
        /// Zenject calls this when the visitor is created through a DiContainer, which fills the
        /// shop, particle pool, camera and tutorial references used below.
        /// </summary>
        [Inject]
        private void Construct(ParticlePool _particlePool, ShopController _shopController, CameraController _cameraController, TutorialSystem _tutorialSystem)
        {
            particlePool = _particlePool;
            shopController = _shopController;
            mainCam = _cameraController;
            tutorialSystem = _tutorialSystem;
        }

        protected void Awake()
        {
            SetAnimationSpeed(0f);
            IsFree = true;
            navMeshAgent.enabled = true;
            // With updatePosition off, the agent only plans paths and reports desiredVelocity; the
            // CharacterController does the actual moving in Move and LeaveShop.
            navMeshAgent.updatePosition = false;
            // The controller starts disabled and is switched on by the first Move call.
            characterController.enabled = false;
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means a visitor deactivated by
            // LeaveShop stops reacting until it is spawned again.
            GameManager.CalculateBuyersAction += CalculateBuyersReaction;
        }

        private void OnDisable()
        {
            GameManager.CalculateBuyersAction -= CalculateBuyersReaction;
        }

        private void LateUpdate()
        {
            // Turns the overhead UI toward the camera every frame so it stays readable.
            visitorUIContainer.LookAt(mainCam.transform.position);
        }

        protected virtual void Update()
        {
            // SelectDestination runs before Move, so a point claimed in this frame is walked
            // toward in the same frame.
            if (IsFree == true)
                SelectDestination();
            Move();
            ShowUI();
        }

        protected virtual void SelectDestination()
        {
            // The shop is queried only when no plan is pending; these four results are turned back
            // into 0, so the visitor simply asks again next frame.
            if (result == 0)
            {
                result = shopController.CalculateResult(Cargo, out tmpPoint);
                if (result 
                    is (int)ResultType.Market
                    or (int)ResultType.MarketDontHaveGirdFreeCell
                    or (int)ResultType.WithoutReaction
                    or (int)ResultType.MarketDontHaveFreeStorage)
                    result = 0;
            }
            
            if (Cargo.CargoType == ResourceType.None)
            {
                // OnlyQueue claims the returned point itself, while Queue and Stage1 claim the
                // point after it when one is linked; a claim sets that point's Visitor to this
                // visitor.
                if (result == (int)ResultType.OnlyQueue)
                {
                    targetPoint = tmpPoint;
                    tmpPoint.Visitor = this;
                }

                if (result == (int)ResultType.Queue || result == (int)ResultType.Stage1)
                {
                    if (tmpPoint.next == null)
                    {
                        targetPoint = tmpPoint;
                        tmpPoint.Visitor = this;
                    }
                    else
                    {
                        targetPoint = tmpPoint.next;
                        tmpPoint.next.Visitor = this;
                    }
                }

                if (result == (int)ResultType.Market || result == (int)ResultType.WithoutReaction)
                {
                    HideVisitor();
                    someTime = 0;
                    result = 0;
                }
                else if (result != 0)
                {
                    IsFree = false;
                }
            }
            else if (Cargo.CargoType != ResourceType.None && 0 < result && result <= 5) 
            {
                if (result == (int)ResultType.OnlyQueue)
                {
                    tmpPoint.Visitor = this;
                    targetPoint = tmpPoint;
                }
                if (result == (int)ResultType.Queue || result == (int)ResultType.Stage1)
                {
                    if (tmpPoint.next == null)
                    {
                        tmpPoint.Visitor = this;
                        targetPoint = tmpPoint;
                    }
                    else
                    {
                        targetPoint = tmpPoint.next;
                        tmpPoint.next.Visitor = this;
                    }
                }

                IsFree = false;
            }
        }

        /// <summary>
        /// The CharacterController is re-enabled here because Awake and HideVisitor switch it off.
        /// </summary>
        protected void Move()
        {
            if (!characterController.enabled)
            {
                characterController.enabled = true;
            }
            if (targetPoint == null)
                return;
            
            if (navMeshAgent.enabled == false)
            {
                navMeshAgent.enabled = true;
            }

            MoveTowardsPoint(targetPoint);

            // Within 2 units counts as arrival, and MovementCompleted then runs every frame the
            // visitor stays there. Clearing result does not make the visitor free again.
            if (Vector3.Distance(transform.position, targetPoint.transform.position)
                <= 2f)
            {
                MovementCompleted();
                result = 0;
            }
            else
            {
                // Only horizontal velocity counts as walking, so falling or vertical motion alone
                // keeps the idle speed of 0.
                if (characterController.velocity.x > 0f || characterController.velocity.x < 0f ||
                    characterController.velocity.z > 0f || characterController.velocity.z < 0f)
                {
                    SetAnimationSpeed(normalSpeed);
                }
                else
                    SetAnimationSpeed(0f);
            }
        }

        /// <summary>
        /// Returns at once while there is no current target. With no cell, no storage or a fee
        /// count of 0 or less, it shows the UI and the cargo income info. Otherwise it hides the
        /// storage's income info and picks the UI by target type: a BuyPoint shows the part icon
        /// and the price of the first level phase, a MarketStorage shows the cargo sprite, and any
        /// other target shows the UI without money text.
        /// </summary>
        protected void ShowUI()
        {
            if (currentTarget == null)
                return;
            if (tmpCell == null || tmpCell.storage == null || tmpCell.StorageFeeCount <= 0)
            {
                visitorUIContainer.gameObject.SetActive(true);

                if (Cargo.CargoType != ResourceType.None)
                    Cargo.incomeInfo.SetActive(true);
            }
            else
            {
                tmpCell.storage.incomeInfo.SetActive(false);
                if (!currentTarget.GetComponent<BuyPoint>())
                {
                    if (currentTarget.GetComponent<MarketStorage>())
                    {
                        // The sprite name comes from the cargo enum's numeric value; a cargo type
                        // of 2, for example, loads cargo_2 under AssetPath.CargoSpritePath.
                        meatIcon.sprite = Resources.Load<Sprite>($"{AssetPath.CargoSpritePath}cargo_{(int)Cargo.CargoType}");
                    }
                    else
                    {
                        visitorUIContainer.gameObject.SetActive(true);
                        moneyText.gameObject.SetActive(false);
                    }
                }
                else
                {
                    meatIcon.sprite = partIcon;
                    moneyText.text = "Pay off: " +
                                     currentTarget.GetComponent<BuyPoint>().levelData.levelPhaseSettings[0]
                                         .correctData;
                    visitorUIContainer.gameObject.SetActive(true);
                    moneyText.gameObject.SetActive(true);
                    // A uniform scale of 0.004 shrinks the UI on each axis.
                    visitorUIContainer.localScale = Vector3.one*0.004f;
                }
            }
        }

        protected void SetAnimationSpeed(float _speed)
        {
            animatorController.SetSpeed(_speed);
        }

        /// <summary>
        /// A visitor without goods and without a point asks the shop again.
        /// </summary>
        protected void CalculateBuyersReaction()
        {
            // A visitor that holds a point or carries cargo keeps its plan; any other visitor
            // drops its result and becomes free, so its next Update asks the shop again.
            if (targetPoint != null || Cargo.CargoType != ResourceType.None)
                return;
            result = 0;
            IsFree = true;
        }

        /// <summary>
        /// Clears both targets and turns off the agent and the controller so the visitor neither
        /// steers nor collides. The GameObject stays active and IsFree is unchanged; only LeaveShop
        /// deactivates the object.
        /// </summary>
        protected void HideVisitor()
        {
            currentTarget = null;
            targetPoint = null;
            navMeshAgent.enabled = false;
            characterController.enabled = false;
            
            body.gameObject.SetActive(false);
            visitorUIContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Setting IsFree makes the next Update start asking the shop for a plan.
        /// </summary>
        protected void ShowVisitor()
        {
            body.gameObject.SetActive(true);
            visitorUIContainer.gameObject.SetActive(true);
            IsFree = true;
        }

        /// <summary>
        /// Reactivates a pooled visitor, places it at the entry point and empties its cargo before
        /// showing it, so it always starts empty-handed and free.
        /// </summary>
        public virtual void Spawn(Transform _startTransform)
        {
            gameObject.SetActive(true);
            transform.position = _startTransform.position;
            Cargo.DestroyCargo();
            ShowVisitor();
        }

        /// <summary>
        /// Called by the animator controller's foot methods with the step marker's position.
        /// </summary>
        internal void Step(Vector3 _position)
        {
            particlePool.PopParticle(_position);
        }

        /// <summary>
        /// Sets the cargo from _legs, whitens it and fires its cargo action. Clearing result makes
        /// a free visitor plan again, this time with cargo.
        /// </summary>
        public virtual void GetResource(ResourceType _head, ResourceType _torso, ResourceType _legs)
        {
            Debug.Log(_torso);
            Cargo.CargoType = _legs;
            Cargo.SetColor(Color.white);
            Cargo.CallCargoAction();
            result = 0;
        }

        public Vector3 PlacementPoint => Cargo.transform.position;

        public Transform GlobalPosition() => transform;

        public int NeedCount() => needCount;

        public ResourceType NeedResource() => needResource;

        /// <summary>
        /// Sets the destination on every call, then moves the controller by one frame of the
        /// agent's desired velocity, because the agent does not move the transform itself.
        /// </summary>
        public void MoveTowardsPoint(QueuePoint _point)
        {
            navMeshAgent.SetDestination(_point.PointTransform.position);
            characterController.Move(navMeshAgent.desiredVelocity * Time.deltaTime);
        }

        /// <summary>
        /// Runs every frame the visitor stands at its point: it steps up as soon as the point ahead
        /// is free; at a final point it takes its goods, pays and leaves.
        /// </summary>
        public void MovementCompleted()
        {
            targetPoint.ArrivedAtThePoint();
            SetAnimationSpeed(0f);

            // When a point lies ahead, the visitor waits here until that point is free, then
            // releases its current point and claims the next one; Move walks it there over the
            // following frames.
            QueuePoint pointAhead = shopController.GetNextPoint(targetPoint);
            if (pointAhead != null)
            {
                if (!pointAhead.IsFree)
                    return;
                targetPoint.DroppedOutOfThePoint();
                targetPoint.Visitor = null;
                pointAhead.Visitor = this;
                targetPoint = pointAhead;
                return;
            }

            // At the final point an empty-handed visitor tries to take a product; if it is still
            // empty afterward it returns and tries again next frame.
            if (Cargo.CargoType == ResourceType.None)
                TakeProduct();
            if (Cargo.CargoType == ResourceType.None)
                return;

            // Pays needCount and releases the point. A null targetPoint makes Move return early,
            // so MovementCompleted does not run again while the visitor leaves.
            shopController.PutInMoney(transform.position, needCount);
            targetPoint.DroppedOutOfThePoint();
            targetPoint.Visitor = null;
            targetPoint = null;
            StartCoroutine(LeaveShop());
        }

        /// <summary>
        /// Remembers the storage the shop picked, so TryTakeProduct later queries the same one;
        /// that call needs TakeProduct to have run first.
        /// </summary>
        protected virtual void TakeProduct()
        {
            targetStorage = shopController.GetConcreteStorage();
            targetStorage.GiveResourcesToVisitor(this);
        }

        /// <summary>
        /// Only a product the storage holds for this visitor's need gets a real grid cell.
        /// </summary>
        public bool TryTakeProduct() => targetStorage.TryTakeResource(this);

        public void TakeResource(ResourceType _resourceType, Vector3 _cellPosition, Vector3 _visitorPosition)
        {
            // Looking at the cell at the visitor's own height turns the body only around the
            // vertical axis, with no tilt.
            transform.LookAt(new Vector3(_cellPosition.x, _visitorPosition.y, _cellPosition.z));
            Cargo.CargoType = _resourceType;
            Cargo.SetColor(Color.white);
            Cargo.CallCargoAction();
        }

        public void UpdateRoutes()
        {
            // Resetting the plan makes a free visitor query the shop on its next Update; IsFree is
            // left as it is.
            result = 0;
        }

        private IEnumerator LeaveShop()
        {
            // Frees any grid cell this visitor occupied before it waits and walks out.
            if (tmpCell != null)
            {
                tmpCell.IsEmpty = true;
                tmpCell.Visitor = null;
                tmpCell = null;
            }

            yield return new WaitForSeconds(idleTime);
            // The exit is fixed, so the destination is set once and the loop below only applies
            // the desired velocity each frame until the visitor is within 2 units.
            navMeshAgent.SetDestination(shopController.VisitorExitPoint.position);
            SetAnimationSpeed(normalSpeed);
            while (Vector3.Distance(transform.position, shopController.VisitorExitPoint.position) > 2f)
            {
                characterController.Move(navMeshAgent.desiredVelocity * Time.deltaTime);
                yield return null;
            }
            SetAnimationSpeed(0f);
            HideVisitor();
            // Deactivation triggers OnDisable and marks the visitor as reusable for
            // VisitorManager's search for inactive visitors.
            gameObject.SetActive(false);
        }
    }
}
