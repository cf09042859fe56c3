/*
 * Runs a linear tutorial whose progress index is saved through PlayerStorage. On level start the
 * saved index selects the current step, or ends the tutorial at 13. A FinishTutorialStepAction
 * matching the active step's type saves the next index and selects that step. Selecting a step
 * stores its message, points the arrow at its target and announces the step through
 * StartTutorialStepAction. Finishing step 12 saves 13, marks the player complete and raises
 * TutorialCompleteAction. A single arrow object is created once and moved each frame by one
 * coroutine that follows the active step's target.
 */
using System;
using System.Collections;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using UnityEngine;
namespace CodeBase.Tutorial
{
    public class TutorialSystem : MonoBehaviour
    {
        [Header("Объекты")]
        [SerializeField] private PlayerStorage playerStorage;
        /// <summary>
        /// Overwritten in Awake with the storage from playerStorage, so any value assigned in the
        /// Inspector is not used.
        /// </summary>
        [field: SerializeField]
        public TutorialStorage GetTutorialStorage { get; private set; }

        //ВИЗУАЛ ОБУЧЕНИЯ
        [Header("Стрелка")]
        [SerializeField] private GameObject arrowPrefab;
        /// <summary>
        /// Serves as the arrow's vertical step per frame in world units and also as the Lerp
        /// fraction for its rotation.
        /// </summary>
        [SerializeField] private float arrowMoveSpeed;
        /// <summary>
        /// Created on the first PlaceArrow and reused for every later step.
        /// </summary>
        private Transform tutorialArrow;
        /// <summary>
        /// Starting height handed to the coroutine, which then works on its own copy, so this field
        /// is not updated while the arrow moves.
        /// </summary>
        private float deltaY;
        /// <summary>
        /// Handle of the running arrow loop, kept so PlaceArrow can stop it before starting
        /// another.
        /// </summary>
        private Coroutine arrowCoroutine;

        //## СИГНАЛЫ ##
        public Action TutorialCompleteAction;
        /// <summary>
        /// FinishTutorialStepAction is the input that advances progress; StartTutorialStepAction
        /// announces None and then the new step's type.
        /// </summary>
        public Action<TutorialType> StartTutorialStepAction, FinishTutorialStepAction;
        /// <summary>
        /// Of these, only OnLevelStartReaction is raised here, at the start of ReactToLevelStart.
        /// </summary>
        public Action OnLevelStartReaction, OnEnterToForestReaction, OnEnterToShopReaction;
        public static Action cargoTaskIsInProcess;

        //## ШАГИ ОБУЧЕНИЯ ##
        [field: SerializeField]
        [field: Header("DEBUG ШАГОВ ОБУЧЕНИЯ")]
        public TutorialStep ActiveTutorialStep { get; private set; }
        /// <summary>
        /// Position in the storage's step list; it follows the saved index while the tutorial runs
        /// and is reset to 0 once the tutorial is done.
        /// </summary>
        [SerializeField] private int tutorialStepIndex;

        public TutorialStorage CurrentTutorialUnit => GetTutorialStorage;
        public int TutorialIndex => tutorialStepIndex;

        /// <summary>
        /// Awake runs before OnEnable and level start, so the storage is set before
        /// ReactToLevelStart, SendMessage or PlaceArrow use it.
        /// </summary>
        private void Awake()
        {
            GetTutorialStorage = playerStorage.GetTutorialStorage();
        }

        /// <summary>
        /// The component listens to its own FinishTutorialStepAction, so StepCompleted and
        /// CheckTutorialStep advance progress by going through the event.
        /// </summary>
        private void OnEnable()
        {
            GameManager.LevelStartAction += ReactToLevelStart;

            //РЕАКЦИЯ НА СОБЫТИЯ
            FinishTutorialStepAction += FinishTutorialStepReaction;
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Shared by OnDisable and the completed-tutorial path; removing a handler that is no
        /// longer attached leaves the delegate unchanged.
        /// </summary>
        private void Unsubscribe()
        {
            GameManager.LevelStartAction -= ReactToLevelStart;
            FinishTutorialStepAction -= FinishTutorialStepReaction;
        }

        #region Реакция на начало уровня
        private void ReactToLevelStart()
        {
            OnLevelStartReaction?.Invoke();

            int _tutorialIndex = playerStorage.GetTutorialIndex();
            // 13 is the value saved after step 12 finishes, so a completed tutorial stops
            // listening and selects no step.
            if (_tutorialIndex == 13)
            {
                // A completed tutorial selects no step.
                Unsubscribe();
                tutorialStepIndex = 0;
                return;
            }

            //если 0й шаг обучения
            if (_tutorialIndex == 0)
            {
                // Step 0 only shows its target: it stores no message and raises no
                // StartTutorialStepAction, unlike SelectTutorialStep.
                tutorialStepIndex = 0;

                //описываем и запускаем сразу
                ActiveTutorialStep = GetTutorialStorage.GetTutorialStep(0);
                ShowStepTarget();
            }
            else
            {
                // Any other saved value resumes at that step; a saved 5, for example, selects step
                // 5 and raises its start events.
                tutorialStepIndex = _tutorialIndex;
                SelectTutorialStep();
            }
        }
        #endregion

        #region Реакция на шаг обучения
        private void FinishTutorialStepReaction(TutorialType _tutorialType)
        {
            // Completions for any type other than the active step's are ignored, so a late or
            // repeated signal cannot skip a step.
            if (ActiveTutorialStep.GetTutorialType == _tutorialType)
            {
                //ПРОВЕРКА НА ЗАВЕРШЕНИЕ ОБУЧЕНИЯ
                if (tutorialStepIndex == 12)
                {
                    // Saves 13 (12 + 1), the value ReactToLevelStart treats as finished;
                    // tutorialStepIndex stays 12 and no further step is selected.
                    playerStorage.UpdateTutorialIndex(tutorialStepIndex + 1);
                    playerStorage.GetPlayer().IsTutorialCompleted = true;
                    TutorialCompleteAction?.Invoke();
                    return;
                }

                //ОБНОВЛЕНИЕ ИНДЕКСА
                tutorialStepIndex++;
                playerStorage.UpdateTutorialIndex(tutorialStepIndex);
                SelectTutorialStep();
            }
        }

        /// <summary>
        /// Completes whichever step is active, whatever its type.
        /// </summary>
        public void StepCompleted() =>
            FinishTutorialStepAction?.Invoke(ActiveTutorialStep.GetTutorialType);

        /// <summary>
        /// Advances progress only when the given type matches the active step.
        /// </summary>
        public void CheckTutorialStep(TutorialType _tutorialType) =>
            FinishTutorialStepAction?.Invoke(_tutorialType);

        public void StartNextTutorial() => StepCompleted();

        /// <summary>
        /// Advances progress only while the active step is DirectToAssembly.
        /// </summary>
        public void CloseTutorial() => CheckTutorialStep(TutorialType.DirectToAssembly);

        /// <summary>
        /// Returns false before any step is active instead of throwing.
        /// </summary>
        public bool CheckTutorialState(TutorialType _tutorialType) =>
            ActiveTutorialStep != null && ActiveTutorialStep.GetTutorialType == _tutorialType;

        public bool CheckActionTutorialListener(TutorialActionType _actionType) =>
            ActiveTutorialStep != null && ActiveTutorialStep.ActionListener == _actionType;

        private void SelectTutorialStep()
        {
            // Listeners receive None before the new step is chosen, then the step's own type from
            // CheckTutorialStep.
            StartTutorialStepAction?.Invoke(TutorialType.None);

            //ВЫБИРАЕМ ШАГ
            ActiveTutorialStep = GetTutorialStorage.GetTutorialStep(tutorialStepIndex);

            // Runs in order: store the message, show the target, then announce the step.
            CheckTutorialStep();
        }

        private void CheckTutorialStep()
        {
            //отправляем сообщение
            if (ActiveTutorialStep.HaveMessageToSend)
                SendMessage();

            ShowStepTarget();

            //ЗАПУСКАЕМ ШАГ ОБУЧЕНИЯ
            switch (ActiveTutorialStep.GetTutorialType)
            {
                // Each known type is re-announced through StartTutorialStepAction; types with no
                // case only log a warning and announce nothing.
                case TutorialType.CollectStuffing:
                    CollectStuffing();
                    break;
                case TutorialType.CollectRedMaterial:
                    CollectRedMaterial();
                    break;
                case TutorialType.CollectPartsFromFirstMachine:
                    CollectPartsFromFirstMachine();
                    break;
                case TutorialType.CollectPartsFromSecondMachine:
                    CollectPartsFromSecondMachine();
                    break;
                case TutorialType.DeliverToFirstMachine:
                    DeliverToFirstMachine();
                    break;
                case TutorialType.DeliverToAssemblyMachine:
                    DeliverToAssemblyMachine();
                    break;
                case TutorialType.DeliverToFirstShelf:
                    DeliverToFirstShelf();
                    break;
                case TutorialType.CalculateBuyers:
                    CalculateBuyers();
                    break;
                case TutorialType.DirectToAssembly:
                    DirectToAssembly();
                    break;
                case TutorialType.TakeMoney:
                    TakeMoney();
                    break;
                case TutorialType.OpenSecondMachine:
                    OpenSecondMachine();
                    break;
                case TutorialType.OpenAssemblyMachine:
                    OpenAssemblyMachine();
                    break;
                case TutorialType.UpgradeSkill:
                    UpgradeSkill();
                    break;
                default:
                    Debug.LogWarning("Несуществующее обучение");
                    break;
            }
        }
        #endregion

        #region Обращения к событиям обучения
        private void CollectStuffing() =>
            StartTutorialStepAction?.Invoke(TutorialType.CollectStuffing);

        private void CollectRedMaterial() =>
            StartTutorialStepAction?.Invoke(TutorialType.CollectRedMaterial);

        private void CollectPartsFromFirstMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.CollectPartsFromFirstMachine);

        private void CollectPartsFromSecondMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.CollectPartsFromSecondMachine);

        private void DeliverToFirstMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.DeliverToFirstMachine);

        private void DeliverToAssemblyMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.DeliverToAssemblyMachine);

        private void DeliverToFirstShelf() =>
            StartTutorialStepAction?.Invoke(TutorialType.DeliverToFirstShelf);

        private void CalculateBuyers()
        {
            StartTutorialStepAction?.Invoke(TutorialType.CalculateBuyers);
            // CalculateBuyers also triggers the game manager's buyer calculation after announcing
            // the step.
            GameManager.CalculateBuyersAction?.Invoke();
        }

        private void DirectToAssembly() =>
            StartTutorialStepAction?.Invoke(TutorialType.DirectToAssembly);

        private void TakeMoney() =>
            StartTutorialStepAction?.Invoke(TutorialType.TakeMoney);

        private void OpenSecondMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.OpenSecondMachine);

        private void OpenAssemblyMachine() =>
            StartTutorialStepAction?.Invoke(TutorialType.OpenAssemblyMachine);

        private void UpgradeSkill() =>
            StartTutorialStepAction?.Invoke(TutorialType.UpgradeSkill);
        #endregion

        #region Обращения к событиям сигналов
        /// <summary>
        /// LastMessage keeps only the latest step message; each new message overwrites it.
        /// </summary>
        private void SendMessage() =>
            GetTutorialStorage.LastMessage = ActiveTutorialStep.GetMessage;
        #endregion


        #region ВИЗУАЛ ОБУЧЕНИЯ

        /// <summary>
        /// The player reference is applied before PlaceArrow reads the step's target.
        /// </summary>
        private void ShowStepTarget()
        {
            if (ActiveTutorialStep.NeedPlayerReference)
                ActiveTutorialStep.SetPlayerReference(playerStorage.transform);

            if (ActiveTutorialStep.IsArrowTarget)
                PlaceArrow();
        }

        private void PlaceArrow()
        {
            // Stopping the previous loop keeps a single coroutine writing the arrow's position.
            if (arrowCoroutine != null)
                StopCoroutine(arrowCoroutine);

            GetTutorialStorage.TutorialTarget = ActiveTutorialStep.TutorialTarget;
            // Start height is target height plus offset; a target at y 2 with offset 1.5 gives
            // 3.5.
            deltaY = ActiveTutorialStep.TutorialTarget.
                position.y + ActiveTutorialStep.ArrowOffset;

            // Unity's object check treats a destroyed arrow as missing, so a new one is created.
            if (!tutorialArrow)
                tutorialArrow = Instantiate(
                    arrowPrefab).transform;

            // Snaps the arrow to the start height so the loop begins with no gap to close.
            tutorialArrow.position = ActiveTutorialStep.TutorialTarget.
                position + Vector3.up * ActiveTutorialStep.ArrowOffset;
            arrowCoroutine = StartCoroutine(
                MoveTutorialArrow(deltaY));
        }

        private IEnumerator MoveTutorialArrow(float _deltaY)
        {
            // Each frame x and z snap to the target while the height moves one arrowMoveSpeed step
            // toward target height plus offset. With speed 0.1, current height 3.0 and goal 3.25,
            // the height goes 3.1, 3.2, 3.3 and then alternates between 3.2 and 3.3. Rotation
            // eases toward 180 degrees about z by the fraction arrowMoveSpeed each frame.
            while (true)
            {
                // A missing or destroyed target is replaced by a new empty object at the origin,
                // so the arrow then heads toward the world origin.
                if (!ActiveTutorialStep.TutorialTarget)
                {
                    ActiveTutorialStep.TutorialTarget =
                        Instantiate(tutorialStepIndex == 0 ?
                        new GameObject() { name = "0/zero step/" } :
                        new GameObject() { name = $"-/empty step/ {tutorialStepIndex}" }).transform;
                }

                //ТАРГЕТ ОБЪЕКТА
                float _newY = ActiveTutorialStep.TutorialTarget.
                    position.y + ActiveTutorialStep.ArrowOffset;

                //СРАВНИВАЕМ ПОЗИЦИИ
                if (_newY > _deltaY)
                    _deltaY += arrowMoveSpeed;
                else if (_newY < _deltaY)
                    _deltaY -= arrowMoveSpeed;

                //СМЕНЯЕМ ПОЗИЦИЮ
                tutorialArrow.position = new Vector3(
                    ActiveTutorialStep.TutorialTarget.
                        position.x, _deltaY, ActiveTutorialStep.TutorialTarget.
                            position.z);

                //РАЗВОРАЧИВАЕМ
                tutorialArrow.
                    rotation = Quaternion.Lerp(
                        tutorialArrow.rotation,
                        Quaternion.Euler(0, 0, 180),
                        arrowMoveSpeed);

                // Waits one frame; the loop ends only when PlaceArrow stops it or the GameObject
                // is deactivated or destroyed.
                yield return null;
            }
        }

        #endregion
    }
}
