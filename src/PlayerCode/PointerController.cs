/*
 * Drives an on-screen pointer toward a target. During the tutorial this is the tutorial storage's
 * target; otherwise, in the forest, it is the nearest enemy from TargetStorage. Tutorial-system
 * events switch between tutorial, forest and shop modes, and TargetStorage add and remove events
 * refresh the cached nearest enemy. Each frame, Update calls SetPointer, which moves and rotates
 * the pointer and scales the arrow to one or zero to show or hide it. Zenject must inject
 * TutorialSystem and TargetStorage before OnEnable subscribes to them.
 */
using Zenject;
using UnityEngine;
using CodeBase.Tutorial;
using CodeBase.WorldCode;
using CodeBase.CommonCode;

namespace CodeBase.PlayerCode
{
    public class PointerController : MonoBehaviour
    {
        [SerializeField, Header("Storages")] private TutorialStorage tutorialStorage;
        [SerializeField] private PlayerStorage playerStorage;
        [SerializeField, Header("Right Arrow")] private Transform arrowContainer;
        [SerializeField] private Transform pointerContainer;
        [SerializeField, Header("Pointer")] private float pointerRotationSpeed;
        [SerializeField] private float pointerMoveSpeed;
        [SerializeField] private float minimumPointerDistance;
        [SerializeField] private float maximumPointerDistance;
        
        private TutorialSystem tutorialSystem;
        private Transform currentTarget;
        private Vector3 newLocalPosition;
        private Vector3 rotatePointerVector;
        /// <summary>
        /// Set by any target add or remove and cleared when the tutorial completes. While it is
        /// false, the arrow is hidden at the start of every SetPointer.
        /// </summary>
        private bool inCollision;
        private bool inTutorial;
        private bool inForest;
        private TargetStorage targetStorage;
        private ITarget nearestEnemy;

        [Inject]
        private void Construct(TutorialSystem _tutorialSystem, TargetStorage _targetStorage)
        {
            tutorialSystem = _tutorialSystem;
            targetStorage = _targetStorage;
        }

        private void OnEnable()
        {
            targetStorage.OnTargetAddAction += SelectTarget;
            targetStorage.OnTargetRemoveAction += SelectTarget;

            tutorialSystem.OnLevelStartReaction += LevelStartReaction;
            tutorialSystem.OnEnterToForestReaction += EnterToForestReaction;
            tutorialSystem.OnEnterToShopReaction += EnterToShopReaction;
            tutorialSystem.TutorialCompleteAction += TutorialCompleteReaction;

            // Targets that existed before enabling raise no add event, so one is picked now.
            if(targetStorage.AllTargets.Count > 0) SelectTarget();
        }

        private void OnDisable()
        {
            targetStorage.OnTargetAddAction -= SelectTarget;
            targetStorage.OnTargetRemoveAction -= SelectTarget;

            tutorialSystem.OnLevelStartReaction -= LevelStartReaction;
            tutorialSystem.OnEnterToForestReaction -= EnterToForestReaction;
            tutorialSystem.OnEnterToShopReaction -= EnterToShopReaction;
            tutorialSystem.TutorialCompleteAction -= TutorialCompleteReaction;
        }

        private void Update()
        {
            // Tutorial mode takes precedence; the forest block below runs only when it is off.
            if (inTutorial)
            {
                if (tutorialStorage.TutorialTarget != null) SetPointer();
                else if (tutorialStorage.TutorialTarget == null) SwitchPointer(false);
            }

            if (inForest && !inTutorial)
            {
                // Needs both a cached enemy and a live hero, since SetPointer reads the enemy's
                // transform.
                if (nearestEnemy != null && playerStorage.GetCurrentHero != null) SetPointer();
                else if (nearestEnemy == null || playerStorage.GetCurrentHero == null) SwitchPointer(false);
            }
        }

        private void TutorialCompleteReaction()
        {
            inTutorial = false;
            NormalMode();
        }
        private void EnterToForestReaction()
        {
            inForest = true;
            inTutorial = false;
        }
        private void EnterToShopReaction()
        {
            inForest = false;
            SwitchPointer(false);
        }
        private void LevelStartReaction()
        {
            inForest = true;
            // Until the player has passed the tutorial the arrow shows the tutorial's target.
            inTutorial = !playerStorage.IsTutorialPassed;
        }
        private void SetPointer()
        {
            currentTarget = inTutorial ? tutorialStorage.TutorialTarget : nearestEnemy.Transform;

            var localPosition = transform.localPosition;
            
            arrowContainer.position = currentTarget.position;

            // The pointer is pulled toward the mirror of its own local position in x and y, at a
            // fixed depth of 6.5: from (2, -1) it heads to (-2, 1, 6.5).
            newLocalPosition = new Vector3(-localPosition.x, -localPosition.y, 6.5f);

            rotatePointerVector = transform.localPosition - currentTarget.localPosition;

            // Angle of the offset in degrees about the z axis: an offset of (1, 1) gives 45.
            float angle = Mathf.Atan2(rotatePointerVector.y, rotatePointerVector.x) * Mathf.Rad2Deg;

            pointerContainer.localRotation = Quaternion.Slerp(pointerContainer.rotation, Quaternion.AngleAxis(angle, Vector3.forward),
                                                pointerRotationSpeed * Time.deltaTime);

            // pointerMoveSpeed is the fraction of the remaining gap closed each frame and is not
            // scaled by frame time: 0.1 closes 10 percent per frame.
            transform.localPosition = Vector3.Lerp(transform.localPosition, newLocalPosition, pointerMoveSpeed);

            var distance = Vector3.Distance(transform.localPosition, currentTarget.localPosition);

            if (!inCollision) arrowContainer.localScale = Vector3.zero;

            // Within maximumPointerDistance the arrow is shown. Beyond it, the arrow is hidden
            // only when the distance is also at least minimumPointerDistance.
            if(distance <= maximumPointerDistance)
            {
                if (arrowContainer.localScale != Vector3.one) 
                    SwitchPointer(true);
            }
            else if (distance >= minimumPointerDistance)
            {
                if (arrowContainer.localScale == Vector3.one) 
                    SwitchPointer(false);
            }
        }
        private void SwitchPointer(bool _canShow) => arrowContainer.localScale = _canShow ? Vector3.one : Vector3.zero;

        private void SelectTarget()
        {
            inCollision = true;

            // An already cached enemy is kept while it is still a target. A new search happens
            // only in the forest with no enemy cached or the cached one removed.
            if (inForest && (nearestEnemy == null || !targetStorage.AllTargets.Contains(nearestEnemy)))
            {
                nearestEnemy = targetStorage.FindNearestEnemy();
            }
        }

        private void NormalMode()
        {
            inCollision = false;

            SwitchPointer(false);
        }
    }
}
