/*
 * Runs a part-selection mini-game panel for head, torso and legs. GameManager's selection-start
 * event shows the panel and one special sub-panel, chosen from the player's current direction and
 * suit size. The assembly-status event records which parts the machine already holds. Each swipe
 * that passes the check reveals that part's arrow buttons, advances its type, tells Player and
 * GameManager, and closes the tutorial. The assembly button sends the chosen types and then ends
 * the game the same way as the exit button.
 */
using System.Collections.Generic;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.Tutorial;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace CodeBase.UserInterface
{
    public partial class ProductionGame : MonoBehaviour, IInterfacePanel
    {
        [Header("Config")]
        [SerializeField] private UIPanelType uiPanelType;

        [Header("References")] 
        [SerializeField] private Transform panelContainer;
        /// <summary>
        /// Supplies the direction and suit count that ConfigureSpecialPanel reads.
        /// </summary>
        [SerializeField] private PlayerStorage playerStorage;
        
        [Header("Exit Button")]
        [SerializeField] private Button exitButton;

        [Header("Head Controls")] 
        [SerializeField] private EventTrigger headEventTrigger;
        [SerializeField] private Button headLeftButton;
        [SerializeField] private Button headRightButton;
        
        [Header("Torso Controls")] 
        [SerializeField] private EventTrigger torsoEventTrigger;
        [SerializeField] private Button torsoLeftButton;
        [SerializeField] private Button torsoRightButton;
        
        [Header("Legs Controls")] 
        [SerializeField] private EventTrigger legsEventTrigger;
        [SerializeField] private Button legsLeftButton;
        [SerializeField] private Button legsRightButton;
        
        [Header("Assembly")]
        [SerializeField] private Button assemblyButton;
        
        [Header("Swipe")]
        [SerializeField] private Transform swipeText;
        [SerializeField] private Transform swipeTutorial;
        [SerializeField] private Transform tapTutorial;

        [Header("Special Panels")] 
        [SerializeField] private Transform specialContainer;
        /// <summary>
        /// Each of these lists is indexed by suit count minus one, and at most one entry is active.
        /// </summary>
        [SerializeField] private List<GameObject> heads;
        [SerializeField] private List<GameObject> torsos;
        [SerializeField] private List<GameObject> legs;

        [Header("Checks")] 
        [SerializeField] private List<GameObject> checks;

        [Header("Configs")] 
        [SerializeField] private List<GameDirection> availableDirections;
        [SerializeField] private float minimalDistance;

        private Vector3 startPointSwipe;
        private Vector3 endPointSwipe;

        /// <summary>
        /// Starting types that the arrow buttons and swipes step from.
        /// </summary>
        private ResourceType headType = ResourceType.Head13;
        private ResourceType torsoType = ResourceType.Torso13;
        private ResourceType legsType = ResourceType.Legs13;
        
        /// <summary>
        /// These flags are set only by AssemblyMachineStatusReaction and stay false until that
        /// event arrives.
        /// </summary>
        private bool haveHead = false;
        private bool haveTorso = false;
        private bool haveLegs = false;

        private TutorialSystem tutorialSystem;

        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }
        
        public UIPanelType UIPanelType => UIPanelType.ProductionGame;

        public void Hide()
        {
            panelContainer.gameObject.SetActive(false);
            
            // The special container is also switched off whenever it is visible.
            if (specialContainer.gameObject.activeInHierarchy)
            {
                specialContainer.gameObject.SetActive(false);
            }
        }

        public void Init()
        {
            // Tweens the container's scale to 1 over 0.3 seconds with an overshoot; it does not
            // activate the container.
            panelContainer.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        }

        public void Show()
        {
            panelContainer.gameObject.SetActive(true);
        }

        private void Awake()
        {
            ConfigureButtons();
        }
        
        private void OnEnable()
        {
            // Each subscription made here has a matching removal in OnDisable.
            GameManager.StartSelectionProcessAction += ShowPanel;
            GameManager.AssemblyMachineStatus += AssemblyMachineStatusReaction;

            // Swipe handlers are added on every enable, and OnDisable clears every trigger entry
            // on these EventTriggers, including any set in the Inspector.
            AddSwipeTrigger(headEventTrigger, PointerHeadUp);
            AddSwipeTrigger(torsoEventTrigger, PointerTorsoUp);
            AddSwipeTrigger(legsEventTrigger, PointerLegsUp);
        }

        private void OnDisable()
        {
            GameManager.StartSelectionProcessAction -= ShowPanel;
            GameManager.AssemblyMachineStatus -= AssemblyMachineStatusReaction;

            headEventTrigger.triggers.Clear();
            torsoEventTrigger.triggers.Clear();
            legsEventTrigger.triggers.Clear();
        }
        
        private void ShowPanel(Transform _assemblyMachine)
        {
            Show();
            // The special sub-panel is chosen after the container is activated.
            ConfigureSpecialPanel();
        }

        private void ConfigureSpecialPanel()
        {
            // Example: with Head direction and a suit count of 2, only heads[1] is active. A count
            // of 0 gives index -1, and a count larger than the list does too, so every head is
            // hidden. Any other direction value changes nothing.
            switch (playerStorage.PlayerStatusDirection)
            {
                case PlayerStatusDirection.Head:
                    
                    for (var index = 0; index < heads.Count; index++)
                        heads[index].gameObject.SetActive(index == playerStorage.PlayerSuit.Count - 1);
                    break;
                
                case PlayerStatusDirection.Legs:
                    for (var index = 0; index < legs.Count; index++)
                        legs[index].gameObject.SetActive(index == playerStorage.PlayerSuit.Count - 1);
                    break;
                
                case PlayerStatusDirection.Torso:
                    for (var index = 0; index < torsos.Count; index++)
                        torsos[index].gameObject.SetActive(index == playerStorage.PlayerSuit.Count - 1);
                    break;
            }
        }

        private void AssemblyMachineStatusReaction(bool _haveHead, bool _haveTorso, bool _haveLegs)
        {
            // These values decide which placeholder part goes with each swipe event.
            haveHead = _haveHead;
            haveTorso = _haveTorso;
            haveLegs = _haveLegs;
        }
        
        private void ConfigureButtons()
        {
            // Each click stores the stepped value back into the field. For example, pressing
            // head-right goes Head13 → Head14 → Head15 and then stays at Head15. The torso and
            // legs arrows leave Torso13 and Legs13 unchanged.
            headLeftButton.onClick.AddListener(() => headType = SelectLeftType(headType));
            headRightButton.onClick.AddListener(() => headType = SelectRightType(headType));
        
            torsoLeftButton.onClick.AddListener(() => torsoType = SelectLeftType(torsoType));
            torsoRightButton.onClick.AddListener(() => torsoType = SelectRightType(torsoType));
        
            legsLeftButton.onClick.AddListener(() => legsType = SelectLeftType(legsType));
            legsRightButton.onClick.AddListener(() => legsType = SelectRightType(legsType));

            exitButton.onClick.AddListener(FinishGame);
            assemblyButton.onClick.AddListener(AssemblyToy);

            // Only Down and Top directions are kept.
            availableDirections = new List<GameDirection>
            {
                GameDirection.DownDirection, GameDirection.TopDirection
            };
        }
        
        /// <summary>
        /// Both steps run on the swiped part on every call, so Head13 becomes Head14 and every
        /// other type stays.
        /// </summary>
        private void SelectNewPart(ref ResourceType _partType)
        {
            _partType = SelectLeftType(_partType);
            _partType = SelectRightType(_partType);
        }

        /// <summary>
        /// Steps one head type left, stopping at Head13; Torso13 and Legs13 are the only torso and
        /// legs and stay; any other type becomes None.
        /// </summary>
        private ResourceType SelectLeftType(ResourceType _partType)
        {
            return _partType switch
            {
                ResourceType.Head13 => ResourceType.Head13,
                ResourceType.Head14 => ResourceType.Head13,
                ResourceType.Head15 => ResourceType.Head14,
                ResourceType.Torso13 => ResourceType.Torso13,
                ResourceType.Legs13 => ResourceType.Legs13,
                _ => ResourceType.None
            };
        }
        
        /// <summary>
        /// Steps one head type right, stopping at Head15; Torso13 and Legs13 are the only torso and
        /// legs and stay; any other type becomes None.
        /// </summary>
        private ResourceType SelectRightType(ResourceType _partType)
        {
            return _partType switch
            {
                ResourceType.Head13 => ResourceType.Head14,
                ResourceType.Head14 => ResourceType.Head15,
                ResourceType.Head15 => ResourceType.Head15,
                ResourceType.Torso13 => ResourceType.Torso13,
                ResourceType.Legs13 => ResourceType.Legs13,
                _ => ResourceType.None
            };
        }

        private void PointerHeadUp()
        {
            // A failed swipe check leaves the buttons, the types and the tutorial untouched.
            if (!Swipe()) 
                return;
            
            headLeftButton.gameObject.SetActive(true);
            headRightButton.gameObject.SetActive(true);
            // From Head13, the first swipe gives Head14, and later swipes keep it.
            SelectNewPart(ref headType);

            // The head is paired with Torso01 when the machine already has a torso; otherwise it
            // is paired with None.
            ResourceType part = haveTorso ? ResourceType.Torso01 : ResourceType.None;

            Player.EventHead?.Invoke(headType, part);
            // Carries all three current types, not only the swiped one.
            GameManager.SwipeAction?.Invoke(headType, torsoType, legsType);
            
            // The tutorial is closed after every successful swipe on any part.
            tutorialSystem.CloseTutorial();
        }
        
        private void PointerTorsoUp()
        {
            if (!Swipe()) 
                return;
            
            torsoLeftButton.gameObject.SetActive(true);
            torsoRightButton.gameObject.SetActive(true);
            SelectNewPart(ref torsoType);
            
            // The torso is paired with Head01 only when the machine already has a head.
            ResourceType part = haveHead ? ResourceType.Head01 : ResourceType.None;

            // Torso13 is the only torso, so SelectNewPart keeps it.
            Player.EventTorso?.Invoke(part , torsoType);
            GameManager.SwipeAction?.Invoke(headType, torsoType, legsType);
            
            tutorialSystem.CloseTutorial();
        }

        private void PointerLegsUp()
        {
            if (!Swipe()) 
                return;
            
            legsLeftButton.gameObject.SetActive(true);
            legsRightButton.gameObject.SetActive(true);
            SelectNewPart(ref legsType);
            
            // Legs are also paired through haveTorso, giving Torso01 or None.
            ResourceType part = haveTorso ? ResourceType.Torso01 : ResourceType.None;

            // Legs13 is the only legs, so SelectNewPart keeps them.
            Player.EventLegs?.Invoke(part, legsType);
            GameManager.SwipeAction?.Invoke(headType, torsoType, legsType);
            
            tutorialSystem.CloseTutorial();
        }

        private void AssemblyToy()
        {
            // Sends the currently selected types before the panel is hidden.
            GameManager.SelectToyAction?.Invoke(headType, torsoType, legsType);
            FinishGame();
        }

        private void FinishGame()
        {
            // Both the exit and assembly buttons end here: the panel is hidden first, then the
            // finish event is raised.
            Hide();
            GameManager.FinishMiniGameAction?.Invoke();
        }
    }
}
