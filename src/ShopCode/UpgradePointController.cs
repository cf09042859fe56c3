/*
 * Opens the upgrade panel while the player stands in its activator zone and hides it on exit. The
 * zone starts interactive only if the stored tutorial flag says passed, and is switched on when
 * the tutorial starts its UpgradeSkill step.
 */
using CodeBase.PlayerCode;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ShopCode
{
    public class UpgradePointController : MonoBehaviour
    {
        [SerializeField, Header("Components")] private ActivatorZone activator;
        [SerializeField] private PlayerStorage playerStorage;
        
        private TutorialSystem tutorialSystem;

        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }

        /// <summary>
        /// Before the tutorial is passed the zone stays off until the tutorial's upgrade step.
        /// </summary>
        private void Awake()
        {
            // The storage type is None, and the enter and exit handlers ignore the type they get.
            activator.Configure(playerStorage.IsTutorialPassed, playerStorage, StorageType.None);
        }

        private void OnEnable()
        {
            // Handlers are added here and removed in OnDisable, so a disabled controller no longer
            // reacts to the tutorial or the zone.
            tutorialSystem.StartTutorialStepAction += StartTutorialStepReaction;
            activator.PlayerEnterAction += PlayerEnterReaction;
            activator.PlayerExitAction += PlayerExitReaction;
        }

        private void OnDisable()
        {
            tutorialSystem.StartTutorialStepAction -= StartTutorialStepReaction;
            activator.PlayerEnterAction -= PlayerEnterReaction;
            activator.PlayerExitAction -= PlayerExitReaction;
        }
        
        private void StartTutorialStepReaction(TutorialType _tutorialType)
        {
            // Only enables the zone; nothing in this class turns it off again.
            if (_tutorialType == TutorialType.UpgradeSkill)
                activator.InteractiveStatus(true);
        }

        private void PlayerEnterReaction(StorageType _storageType) => UIHandler.Instance.ShowPanelAlone(UIPanelType.Upgrade);

        private void PlayerExitReaction(StorageType _storageType) => UIHandler.Instance.HidePanel(UIPanelType.Upgrade);
    }
}
