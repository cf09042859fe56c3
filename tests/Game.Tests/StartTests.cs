/*
 * Boots the game in an emulated engine host and checks the path from the boot scene to the base
 * level. Start first clears the static state with Reset. It then hand-builds the project context,
 * the boot scene context and the prefab templates, registers a builder that makes the "Base"
 * scene, and runs the boot context. Each test advances time with Run in 0.02 s frames. It then
 * inspects the project container, the objects it finds, and two counters fed by static game
 * events. Because Reset clears every static delegate, the handlers subscribed in Start are the
 * only ones live for that boot.
 */
using System.Collections.Generic;
using Additional.Joystick_Pack.Scripts.Joysticks;
using CodeBase.CommonCode;
using CodeBase.CommonCode.Infrastructure;
using CodeBase.Effects;
using CodeBase.Game.Infrastructure;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;
using static Game.Tests.TestKit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The profile component from the latest Start. Tests add resources to it or reload it, and
        /// a second Start replaces it.
        /// </summary>
        private PlayerStorage playerStorage;
        /// <summary>
        /// Counts LevelStartAction calls. It is not zeroed by a second Start within the same test.
        /// </summary>
        private int levelStarts;
        /// <summary>
        /// Counts the project SceneLoader's finished loads from the subscription at the end of
        /// Start onward.
        /// </summary>
        private int finishedLoads;

        // Builds what the boot scene, its prefabs and the base scene hold, and starts the boot scene.
        private void Start(string _savePath = null)
        {
            // Must come before the subscription below, because Reset nulls every static delegate
            // field and would drop the handler.
            Reset(_savePath);
            GameManager.LevelStartAction += () => levelStarts++;

            // The inactive holder keeps every template under it from running. It survives scene
            // loads so the installers can still instantiate from it.
            GameObject assets = Off("Assets");
            Object.DontDestroyOnLoad(assets);
            // The tutorial storage holds a single default step.
            var tutorialStorage = Set(ScriptableObject.CreateInstance<TutorialStorage>(), "tutorial", new List<TutorialStep> { new TutorialStep() });
            var technologyStorage = Technologies();

            // MovingSpeed 5 drives the joystick test: from x = 3, one second at 5 units/s ends
            // near x = 8.
            var profile = new Player { IsActive = true, Parameters = new PlayerParameters { MovingSpeed = 5f, RotationSpeed = 10f, GearAnimationCorrector = 1f } };
            playerStorage = Add<PlayerStorage>(Off("Player"), "player", profile, "tutorialStorage", tutorialStorage);
            Add<GameManager>(Off("GameManager"), "playerStorageSO", playerStorage);

            // The loader sits under Assets, so it is an inactive template handed to
            // BootstrapInstaller rather than a live object.
            GameObject loader = Make<Transform>("SceneLoader", assets.transform).gameObject;
            var curtain = Make<Slider>("Curtain", loader.transform);
            Add<SceneLoader>(loader, "loadingScreen", Add<LoadingCurtain>(curtain.gameObject, "progressBar", curtain));
            JoyPanelController joy = MakeJoyPanel(assets.transform);
            // Only the template's own flag is set; the inactive Assets parent still keeps it from
            // running.
            joy.gameObject.SetActive(true);
            var metric = Make<RectTransform>("Metric", assets.transform);
            GameObject projectContext = new GameObject("ProjectContext");
            // BootstrapInstaller is the only project installer, and its fields point at the
            // templates built above.
            projectContext.AddComponent<ProjectContext>().Installers = new List<MonoInstaller>
            {
                Add<BootstrapInstaller>(projectContext, "sceneLoaderPrefab", loader, "uiPrefab", Make<UIHandler>("UI", assets.transform).gameObject,
                    "cameraPrefab", MakeCamera(assets.transform).gameObject, "joyPrefab", joy.gameObject,
                    "tutorialPrefab", Add<TutorialSystem>(Make<Transform>("Tutorial", assets.transform).gameObject, "playerStorage", playerStorage).gameObject,
                    "metricPrefab", Add<MetricController>(metric.gameObject, "safeAreaPanel", metric).gameObject)
            };
            // The boot SceneContext and its LoaderInstaller share one inactive object, so nothing
            // wakes before Play runs the context.
            GameObject bootContext = Off("SceneContext");
            bootContext.AddComponent<SceneContext>().Installers = new List<MonoInstaller> { bootContext.AddComponent<LoaderInstaller>() };

            HeroController hero = MakeHero(playerStorage, tutorialStorage, technologyStorage, assets.transform);
            // The hero template is switched on for the same reason as the joystick panel, while
            // Assets keeps it dormant.
            hero.gameObject.SetActive(true);
            // Runs when the scene named Base is loaded. It places the spawn at (3, 0, 2), which
            // the first test checks, and gives BaseInstaller the hero template and the pools on
            // World.
            SceneManager.RegisterSceneBuilder("Base", () =>
            {
                GameObject world = Off("World");
                GameObject spawn = Off("Spawn");
                spawn.transform.position = new Vector3(3f, 0f, 2f);
                GameObject context = Off("SceneContext");
                context.AddComponent<SceneContext>().Installers = new List<MonoInstaller>
                {
                    Add<BaseInstaller>(context, "heroSpawn", spawn.transform, "heroPrefab", hero.gameObject, "targetStorage", Add<TargetStorage>(world),
                        "particlePool", Add<ParticlePool>(world), "resourcesPool", Add<ResourcesPool>(world, "playerStorage", playerStorage),
                        "infoSplashPool", Add<InfoSplashPool>(world), "shopController", Add<ShopController>(world))
                };
                Play(context);
            });

            // Frames only advance in Run, so loads started by the boot context finish later, after
            // the subscription below.
            Play(bootContext);
            Loader.FinishSceneLoadingAction += _scene => finishedLoads++;
        }

        /// <summary>
        /// Resolves the SceneLoader from the project container on every access.
        /// </summary>
        private static SceneLoader Loader => ProjectContext.Instance.Container.Resolve<SceneLoader>();

        /// <summary>
        /// The context is run first so installs and injection happen while its scene's roots are
        /// still inactive. Turning every root on afterwards lets the components wake with their
        /// fields already injected.
        /// </summary>
        private static void Play(GameObject _context)
        {
            _context.GetComponent<SceneContext>().Run();
            foreach (GameObject root in _context.scene.GetRootGameObjects())
                root.SetActive(true);
        }

        [Fact]
        public void StartReachesLevelStartWithTheHeroBoundAndInjected()
        {
            Start();
            // 0.2 s is ten frames.
            Run(0.2f);

            Assert.Equal(1, levelStarts);
            Assert.True(Get<Canvas>(ProjectContext.Instance.Container.Resolve<JoyPanelController>(), "joyCanvas").enabled);
            Assert.Equal(1f, ProjectContext.Instance.Container.Resolve<LoadingCurtain>().Progress);
            var hero = Object.FindObjectOfType<HeroController>();
            // The scene's only hero is the very instance bound in the base scene's container.
            Assert.Same(hero, Object.FindObjectOfType<BaseInstaller>().GetComponent<SceneContext>().Container.Resolve<HeroController>());
            Assert.Equal(new Vector3(3f, 0f, 2f), hero.transform.position);
        }

        [Fact]
        public void JoystickHeldRightMovesTheHeroRightAtItsSpeedWithTheCameraOnIt()
        {
            Start();
            Run(0.2f);
            var firstMoves = 0;
            GameManager.FirstMoveAction += () => firstMoves++;
            var hero = Object.FindObjectOfType<HeroController>();
            FloatingJoystick joystick = ProjectContext.Instance.Container.Resolve<JoyPanelController>().GetJoystick;
            // Passing a null event system works because the joystick handlers are called directly
            // with this event.
            var pointer = new PointerEventData(null) { position = new Vector2(500f, 500f) };
            joystick.OnPointerDown(pointer);
            // The pointer is dragged 100 px right inside a 200 px background, pushing the joystick
            // along +x only.
            pointer.position += new Vector2(100f, 0f);
            joystick.OnDrag(pointer);
            Run(1f);

            Assert.Equal(1, firstMoves);
            // Fifty frames at 5 units/s move the hero from x = 3 to about 8; the range allows for
            // the start-up frames.
            Assert.InRange(hero.transform.position.x, 7.8f, 8.1f);
            Assert.InRange(hero.transform.position.z, 1.99f, 2.01f);
            Assert.Same(hero.transform, ProjectContext.Instance.Container.Resolve<CameraController>().GetLockTarget);

            // Let go, the targeter keeps facing right.
            joystick.OnPointerUp(pointer);
            Run(0.5f);
            // A rotation within 1° of a 90° yaw means the targeter still faces +x.
            Assert.InRange(Quaternion.Angle(Get<Transform>(hero, "targeter").rotation, Quaternion.Euler(0f, 90f, 0f)), 0f, 1f);

            // Production takes the joystick until the mini-game ends, and its toy becomes the special one.
            GameManager.StartSelectionProcessAction(hero.transform);
            joystick.OnDrag(pointer);
            // While selection runs, a drag gives a zero direction.
            Assert.Equal(Vector3.zero, joystick.Direction());
            hero.gameObject.SetActive(false);
            GameManager.SelectToyAction(ResourceType.Head14, ResourceType.Torso13, ResourceType.Legs13);
            GameManager.FinishMiniGameAction();
            joystick.OnDrag(pointer);
            Assert.NotEqual(Vector3.zero, joystick.Direction());
            Assert.True(GameManager.HaveSpecial);
            Assert.Equal(ResourceType.Legs13, GameManager.SpecialLegs);
        }

        [Fact]
        public void ProfileSavedAtTheLevelEndIsReadBackByTheNextStart()
        {
            // This first boot saves under the fresh temporary path that Reset picks.
            Start();
            Run(0.2f);
            playerStorage.AddResource(ResourceType.Money, 25);
            GameManager.LevelFinishAction(LevelResult.Win);

            // Application.persistentDataPath still holds the first boot's path, so this boot reads
            // the profile the first one saved. A single frame is enough for the values below.
            Start(Application.persistentDataPath);
            Run(0.02f);

            Assert.Equal(1, playerStorage.CurrentLevel.levelID);
            Assert.Equal(25, playerStorage.GetResourceCount(ResourceType.Money));
        }

        [Fact]
        public void PauseAndQuitSaveTheProfile()
        {
            Start();
            Run(0.2f);
            playerStorage.AddResource(ResourceType.Money, 7);
            // Pausing saves 7 coins. The coin added after that is lost when LoadPlayer rereads the
            // file.
            EngineHost.SendApplicationPause(true);
            playerStorage.AddResource(ResourceType.Money, 1);
            playerStorage.LoadPlayer();
            Assert.Equal(7, playerStorage.GetResourceCount(ResourceType.Money));

            playerStorage.AddResource(ResourceType.BlueMaterial, 3);
            // Quitting saves 3 units, so the extra unit added after it is discarded on reload: 3 +
            // 1 reads back as 3.
            EngineHost.SendApplicationQuit();
            playerStorage.AddResource(ResourceType.BlueMaterial, 1);
            playerStorage.LoadPlayer();
            Assert.Equal(3, playerStorage.GetResourceCount(ResourceType.BlueMaterial));
        }

        [Fact]
        public void SecondLoadBaseWhileOneRunsStartsTheLevelOnce()
        {
            Start();
            // After two frames the boot load of Base is still running, so the second LoadBase
            // arrives mid-load.
            Run(0.04f);
            Loader.LoadBase(false);
            Run(0.2f);

            Assert.Equal(1, finishedLoads);
            Assert.Equal(1, levelStarts);
            Assert.Single(Object.FindObjectsOfType<HeroController>());
        }

        [Fact]
        public void LoadBaseOnceTheBaseSceneIsCurrentLoadsNothing()
        {
            Start();
            Run(0.2f);
            // Base is already the current scene here, so no load finishes and progress stays at 1.
            Loader.LoadBase();
            Run(0.2f);

            Assert.Equal(1, finishedLoads);
            Assert.Equal(1f, Loader.LoadingProgress);
            Assert.Single(Object.FindObjectsOfType<HeroController>());
        }
    }
}
