using CodeBase.PlayerCode;
using CodeBase.Tutorial;
using CodeBase.WorldCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Upgrade point that reacts to player activator zones and to tutorial steps.
    /// </summary>
    public class UpgradePointController : MonoBehaviour
    {
        [SerializeField, Header("Components")] private ActivatorZone activator;
        [SerializeField] private PlayerStorage playerStorage;
        
        private TutorialSystem tutorialSystem;

        /// <summary>
        /// Zenject calls this to supply the tutorial system.
        /// </summary>
        [Inject]
        private void Construct(TutorialSystem _tutorialSystem) { }

        private void Awake() { }

        private void OnEnable() { }

        private void OnDisable() { }
        
        /// <summary>
        /// Reacts to a tutorial step by its type.
        /// </summary>
        private void StartTutorialStepReaction(TutorialType _tutorialType) { }
    }
}
