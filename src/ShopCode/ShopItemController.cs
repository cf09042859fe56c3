/*
 * Gates a purchasable shop item behind a take zone. In Awake, an item already in player storage
 * has its obstacles and hidden objects switched off; any other item locks its zone and listens to
 * the zone's counter. Each counter event, and the tutorial's finish step, runs CheckItemStatus.
 * That check unlocks an owned item, buys the item when the zone is already unlocked, or otherwise
 * decides whether to unlock the zone from the blocking item and the tutorial state. OnEnable
 * dereferences tutorialSystem, so Construct has to run before it.
 */
using System.Collections;
using System.Collections.Generic;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.Tutorial;
using CodeBase.WorldCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ShopCode
{
    public class ShopItemController : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField] protected PlayerStorage playerStorage;
        
        [SerializeField, Header("Item")] protected ShopItemType thisItemType = ShopItemType.simpleScale;
        /// <summary>
        /// When player storage already holds this type, RegisterShopItem unlocks this item's zone.
        /// </summary>
        [SerializeField] private ShopItemType blockItemType;
        
        /// <summary>
        /// Money taken on purchase and copied onto the new HeroShopItem.
        /// </summary>
        [SerializeField] private int openingCost;
        
        [SerializeField, Header("TakeZone")]private TakeZone itemOpeningZone;

        [SerializeField] private List<GameObject> inItemHiddenObjects;
        [SerializeField] private List<GameObject> obstacles;

        private HeroShopItem concretePlayerItem;
        
        private HeroController heroController;
        private Transform playerResPosition;

        protected TutorialSystem tutorialSystem;
        protected CameraController mainCam;
        
        /// <summary>
        /// Set once the item is owned or bought, which stops the tutorial finish step from checking
        /// it again.
        /// </summary>
        private bool isOpened;

        [Inject]
        private void Construct(HeroController _heroController, TutorialSystem _tutorialSystem, CameraController _cameraController)
        {
            heroController = _heroController;
            tutorialSystem = _tutorialSystem;
            mainCam = _cameraController;
        }

        private void OnValidate()
        {
        }

        protected virtual void Awake()
        {
            if (playerStorage.IsAvailableItemType(thisItemType))
            {
                isOpened = true;
                StartCoroutine(DisableItemInEndTutorialFrame());
            }
            else 
                OpenShopItem();
        }

        private void OnEnable()
        {
            tutorialSystem.StartTutorialStepAction += StartTutorialStepReaction;
        }
        
        private void StartTutorialStepReaction(TutorialType _tutorialType)
        {
            if (gameObject.activeSelf == false) return;
            // Only an active, unopened item is rechecked, and only while the hero state isn't
            // Focused.
            if(_tutorialType == TutorialType.finish && heroController.GetHeroState() != HeroState.Focused & !isOpened) CheckItemStatus();
        }

        private void OnDisable()
        {
            tutorialSystem.StartTutorialStepAction -= StartTutorialStepReaction;
            // Owned items never subscribe in OpenShopItem, and removing a handler that was never
            // added leaves the event unchanged.
            itemOpeningZone.CounterEvent -= CheckItemStatus;
        }

        public Transform GetContactTransform() => itemOpeningZone.transform;

        private void RegisterShopItem()
        {
            bool isOpeningFirstItemStep = tutorialSystem.CheckTutorialState(TutorialType.openingFirstItem);
            bool _thisItemOpenAction = tutorialSystem.CheckActionTutorialListener(TutorialActionType.openFirstShopItem);
                    
            // Unlocking here doesn't buy; the next counter event finds the zone unlocked and buys.
            // For example, a first count with the blocking item owned unlocks the zone, and a
            // second count with openingCost 50 and 80 money buys the item, leaving 30.
            if (playerStorage.IsAvailableItemType(blockItemType) == true) {
                UnlockShopItem();
                return;
            }
            // During the openingFirstItem step, the zone unlocks unless the openFirstShopItem
            // listener check returns true.
            if(isOpeningFirstItemStep & !_thisItemOpenAction) {
                UnlockShopItem();
                return;
            }
            CloseShopItem();
        }
        
        private void CheckItemStatus()
        {
            if (playerStorage.IsAvailableItemType(thisItemType) == true) {
                isOpened = true;
                UnlockShopItem();
                return;
            }

            // A count in an unlocked zone buys the item when the player has the opening cost.
            if (itemOpeningZone.IsUnlocked)
            {
                BuyShopItem();
                return;
            }
                
            RegisterShopItem();
        }

        private void BuyShopItem()
        {
            // Without enough money, the zone stays unlocked and isOpened stays false, so a later
            // count retries the purchase.
            if (!playerStorage.IsEnough(ResourceType.Money, openingCost)) return;

            playerStorage.RemoveResource(ResourceType.Money, openingCost);
            concretePlayerItem = new HeroShopItem(thisItemType);
            concretePlayerItem.ItemOpeningCost = openingCost;
            concretePlayerItem.OpeningStatus = 1;
            playerStorage.GetPlayer().AddShopItem(concretePlayerItem);
            isOpened = true;
            StartCoroutine(DisableItemInEndTutorialFrame());
            GameManager.ShopItemOpenAction?.Invoke();
        }
        
        private void CloseShopItem() => itemOpeningZone.IsUnlocked = false;

        private void UnlockShopItem() => itemOpeningZone.IsUnlocked = true;
        
        protected virtual void OpenShopItem()
        {
            // The zone always starts locked; the first counter event reaches RegisterShopItem to
            // decide whether to unlock it.
            itemOpeningZone.IsUnlocked = false;
            itemOpeningZone.CounterEvent += CheckItemStatus;
        }

        private IEnumerator DisableItemInEndTutorialFrame()
        {
            // Hiding is deferred by two frames.
            yield return null;
            yield return null;
            obstacles.ForEach(obj => obj.SetActive(false));
            inItemHiddenObjects.ForEach(obj => obj.SetActive(false));
        }
    }
}
