/*
 * Runs game startup and the level cycle, and its static Action fields act as a shared event hub
 * that other classes raise and subscribe to. Start loads the player profile, marks it loaded,
 * raises game start and asks the scene loader for the base scene. When the loader reports that a
 * scene has finished loading, the level is prepared and started only if the profile is already
 * loaded. The manager also holds static special-toy state, which the production mini-game sets and
 * CompleteSpecial clears. It saves the profile when a level finishes, on pause and on quit, but
 * only once the profile is loaded.
 */
using System;
using UnityEngine;
using Zenject;

namespace CodeBase.CommonCode
{
    public class GameManager : MonoBehaviour
    {
        // Fields
        [SerializeField]
        private CodeBase.PlayerCode.PlayerStorage playerStorageSO;
        [SerializeField]
        private bool isDevMode;

        /// <summary>
        /// Static events outlive any one scene object, so each subscriber must remove its handlers,
        /// as OnEnable and OnDisable do here, or the handlers stay attached after the object is
        /// destroyed.
        /// </summary>
        public static Action GameStartAction;
        public static Action PlayerLoadedAction;
        public static Action LevelPrepareAction;
        public static Action LevelStartAction;
        public static Action ShopItemOpenAction;
        public static Action HideStartInfoAction;
        public static Action<LevelResult> LevelFinishAction;
        public static Action FirstMoveAction;
        public static Action<Transform> ShowTutorialTarget;
        public static Action ShowPlayer;
        public static Action PlayerNoMoneyAction;
        public static Action FinishMiniGameAction;
        public static Action<CodeBase.ResourceCode.ResourceType, CodeBase.ResourceCode.ResourceType, CodeBase.ResourceCode.ResourceType> SwipeAction;
        public static Action<CodeBase.ResourceCode.ResourceType, CodeBase.ResourceCode.ResourceType, CodeBase.ResourceCode.ResourceType> SelectToyAction;
        public static Action<bool, bool, bool> AssemblyMachineStatus;
        public static Action HaveResourcesAction;
        public static Action NoResourcesAction;
        public static Action ClearCargoAction;
        public static Action<int, int> HeroCargoAction;
        public static Action<float> EnemyDieAction;
        public static Action<Transform> StartSelectionProcessAction;
        public static Action CutPartAction;
        public static Action CalculateBuyersAction;
        public static Action<string> HeroSplashAction;

        private bool playerIsLoaded;
        private SceneLoader sceneLoader;

        // Properties
        public static bool IsDevMode { get; private set; }

        /// <summary>
        /// HaveSpecial is true between SetSpecialToy and CompleteSpecial; while it is false, the
        /// three parts are None.
        /// </summary>
        public static bool HaveSpecial { get; private set; }

        public static CodeBase.ResourceCode.ResourceType SpecialHead { get; private set; }

        public static CodeBase.ResourceCode.ResourceType SpecialTorso { get; private set; }

        public static CodeBase.ResourceCode.ResourceType SpecialLegs { get; private set; }

        /// <summary>
        /// OnEnable and OnDisable use the scene loader that is stored here.
        /// </summary>
        [Inject]
        private void Construct(SceneLoader _sceneLoader)
        {
            sceneLoader = _sceneLoader;
        }

        private void Awake()
        {
            IsDevMode = isDevMode;
        }
        private void OnEnable()
        {
            sceneLoader.FinishSceneLoadingAction += LevelLoaded;
            LevelFinishAction += LevelFinish;
            FinishMiniGameAction += FinishMiniGameReaction;
            SelectToyAction += SelectToyReaction;
            StartSelectionProcessAction += StartProductionReaction;
        }
        private void Start()
        {
            // The profile is loaded before the loaded flag is set, so any save or level start that
            // follows has a profile to work on.
            playerStorageSO.LoadPlayer();
            PlayerLoaded();
            // StartGame comes last because it begins the base scene load, and the level can only
            // be prepared once the profile is loaded.
            StartGame();
        }
        private void OnDisable()
        {
            sceneLoader.FinishSceneLoadingAction -= LevelLoaded;
            LevelFinishAction -= LevelFinish;
            FinishMiniGameAction -= FinishMiniGameReaction;
            SelectToyAction -= SelectToyReaction;
            StartSelectionProcessAction -= StartProductionReaction;
        }

        private void OnDestroy()
        {
        }
        private void OnApplicationQuit()
        {
            SavePlayer();
        }

        private void OnApplicationPause(bool _pause)
        {
            // A save happens only when the app goes into pause, not when it resumes.
            if (_pause)
                SavePlayer();
        }

        public static void SetSpecialToy(CodeBase.ResourceCode.ResourceType _specialHead, CodeBase.ResourceCode.ResourceType _specialTorso, CodeBase.ResourceCode.ResourceType _specialLegs)
        {
            // A call replaces any earlier special toy without checking HaveSpecial.
            SpecialHead = _specialHead;
            SpecialTorso = _specialTorso;
            SpecialLegs = _specialLegs;
            HaveSpecial = true;
        }
        public static void CompleteSpecial()
        {
            SpecialHead = CodeBase.ResourceCode.ResourceType.None;
            SpecialTorso = CodeBase.ResourceCode.ResourceType.None;
            SpecialLegs = CodeBase.ResourceCode.ResourceType.None;
            HaveSpecial = false;
        }

        private void SavePlayer()
        {
            // Before the profile is loaded there is nothing of the player's to save.
            if (playerIsLoaded)
                playerStorageSO.SavePlayer();
        }
        private void StartProductionReaction(Transform _productionTable)
        {
            // The swipes of the production game need the screen, so the joystick hides until the
            // mini-game is over.
            EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(false));
        }
        private void LevelLoaded(SceneType _sceneType)
        {
            // If a scene finishes loading before the profile is loaded, that scene's level is not
            // prepared here.
            if (playerIsLoaded)
                PrepareLevel(_sceneType);
        }

        private void PrepareLevel(SceneType _sceneType)
        {
            LevelPrepareAction?.Invoke();
            StartLevel();
        }
        private void PlayerLoaded()
        {
            playerIsLoaded = true;
            PlayerLoadedAction?.Invoke();
        }
        private void FinishMiniGameReaction()
        {
            // This shows the joystick again after StartProductionReaction hid it.
            EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(true));
        }

        private void SelectToyReaction(CodeBase.ResourceCode.ResourceType _head, CodeBase.ResourceCode.ResourceType _torso, CodeBase.ResourceCode.ResourceType _legs)
        {
            // The toy assembled in the production game is the special toy the special visitor
            // comes for.
            SetSpecialToy(_head, _torso, _legs);
        }
        private void StartLevel()
        {
            // The player's state for a new level is set before any listener hears that the level
            // has started. The start is raised through the static action first and then through
            // the EventBus, and the joystick is shown last.
            playerStorageSO.GetPlayer().StartNewLevel();
            LevelStartAction?.Invoke();
            EventBus.RaiseEvent<EventBus.EventLevelStart>(_callBack => _callBack());
            EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(true));
        }
        private void StartGame()
        {
            GameStartAction?.Invoke();
            // The boot scene holds this manager, so it stays loaded under the base scene.
            sceneLoader.LoadBase(false);
        }
        private void LevelFinish(LevelResult _result)
        {
            // Only a win calls CompleteDungeon, but every result, loss included, leads to a save.
            if (_result == LevelResult.Win)
                playerStorageSO.GetPlayer().CompleteDungeon();
            SavePlayer();
        }

        /// <summary>
        /// The static constructor runs once, before the first use of any static member, so the
        /// special-toy parts start as None and HaveSpecial starts as false.
        /// </summary>
        static GameManager()
        {
            CompleteSpecial();
        }
    }
}
