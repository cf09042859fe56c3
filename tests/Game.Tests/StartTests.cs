using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Additional.Joystick_Pack.Scripts.Joysticks;
using Cinemachine;
using CodeBase.CommonCode;
using CodeBase.CommonCode.Infrastructure;
using CodeBase.Effects;
using CodeBase.Game.Infrastructure;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class StartTests
    {
        private GameObject assets;
        private PlayerStorage playerStorage;
        private int levelStarts;
        private int finishedLoads;

        // Builds what the boot scene, its prefabs and the base scene hold, and starts the boot scene.
        private void Start(string _savePath)
        {
            EngineHost.Reset();
            Application.persistentDataPath = _savePath;
            foreach (FieldInfo field in typeof(GameManager).GetFields().Concat(typeof(Player).GetFields()))
                field.SetValue(null, null);
            GameManager.LevelStartAction += () => levelStarts++;

            assets = new GameObject("Assets");
            assets.SetActive(false);
            Object.DontDestroyOnLoad(assets);
            var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();
            Set(tutorialStorage, "tutorial", new List<TutorialStep> { new TutorialStep() });
            var technologyStorage = ScriptableObject.CreateInstance<TechnologyStorage>();
            Set(technologyStorage, "technologies", new List<TechnologyUnit>());

            GameObject playerObject = Root("Player");
            var profile = new Player { IsActive = true, Parameters = new PlayerParameters { MovingSpeed = 5f, RotationSpeed = 10f } };
            playerStorage = Add<PlayerStorage>(playerObject, "player", profile, "tutorialStorage", tutorialStorage);
            Add<GameManager>(Root("GameManager"), "playerStorageSO", playerStorage);

            GameObject loader = Child(assets, "SceneLoader");
            GameObject curtain = Child(loader, "Curtain");
            Add<SceneLoader>(loader, "loadingScreen", Add<LoadingCurtain>(curtain, "progressBar", curtain.AddComponent<Slider>()));
            GameObject cameraPrefab = Child(assets, "Camera");
            Child(cameraPrefab, "Brain").AddComponent<CinemachineBrain>();
            Add<CameraController>(cameraPrefab, "GetMainCamera", cameraPrefab.AddComponent<Camera>(), "playerCamera", VirtualCamera(cameraPrefab),
                "otherUnitCamera", VirtualCamera(cameraPrefab), "productionTableCamera", VirtualCamera(cameraPrefab));
            GameObject joy = Child(assets, "Joy");
            GameObject stick = Child(joy, "Stick");
            stick.AddComponent<RectTransform>();
            GameObject background = Child(stick, "Background");
            background.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
            GameObject handle = Child(background, "Handle");
            Add<FloatingJoystick>(stick, "background", background.GetComponent<RectTransform>(), "handle", handle.AddComponent<RectTransform>());
            Add<JoyPanelController>(joy, "joyCanvas", joy.AddComponent<Canvas>(), "joyImage", joy.AddComponent<Image>(), "canvasImage", joy.GetComponent<Image>());
            GameObject metric = Child(assets, "Metric");
            GameObject projectContext = new GameObject("ProjectContext");
            projectContext.AddComponent<ProjectContext>().Installers = new List<MonoInstaller>
            {
                Add<BootstrapInstaller>(projectContext, "sceneLoaderPrefab", loader, "uiPrefab", Child(assets, "UI", typeof(UIHandler)), "cameraPrefab", cameraPrefab,
                    "joyPrefab", joy, "tutorialPrefab", Add<TutorialSystem>(Child(assets, "Tutorial"), "playerStorage", playerStorage).gameObject,
                    "metricPrefab", Add<MetricController>(metric, "safeAreaPanel", metric.AddComponent<RectTransform>()).gameObject)
            };
            GameObject bootContext = Root("SceneContext");
            bootContext.AddComponent<SceneContext>().Installers = new List<MonoInstaller> { bootContext.AddComponent<LoaderInstaller>() };

            GameObject hero = Child(assets, "Hero", typeof(CharacterController));
            GameObject body = Child(hero, "Body", typeof(Animator));
            GameObject tower = Child(hero, "Tower", typeof(Animator));
            Add<HeroController>(hero, "playerStorage", playerStorage, "tutorialStorage", tutorialStorage, "technologyStorage", technologyStorage,
                "characterController", hero.GetComponent<CharacterController>(), "targeter", Child(hero, "Targeter").transform, "heroBody", body.transform,
                "heroAnimatorController", Add<HeroAnimationController>(body, "heroAnimator", body.GetComponent<Animator>(), "ShotPosition", body.transform),
                "cargoTowerController", Add<CargoTowerController>(tower, "towerAnimator", tower.GetComponent<Animator>(), "cargoTarget", tower.transform),
                "itemSelector", Add<ItemSelector>(body));
            SceneManager.RegisterSceneBuilder("Base", () =>
            {
                GameObject world = Root("World");
                GameObject spawn = Root("Spawn");
                spawn.transform.position = new Vector3(3f, 0f, 2f);
                GameObject context = Root("SceneContext");
                context.AddComponent<SceneContext>().Installers = new List<MonoInstaller>
                {
                    Add<BaseInstaller>(context, "heroSpawn", spawn.transform, "heroPrefab", hero, "targetStorage", Add<TargetStorage>(world),
                        "particlePool", Add<ParticlePool>(world), "resourcesPool", Add<ResourcesPool>(world, "playerStorage", playerStorage),
                        "infoSplashPool", Add<InfoSplashPool>(world), "shopController", Add<ShopController>(world))
                };
                Run(context);
            });

            Run(bootContext);
            Loader.FinishSceneLoadingAction += _scene => finishedLoads++;
        }

        private static SceneLoader Loader => ProjectContext.Instance.Container.Resolve<SceneLoader>();

        private static void Tick(int _frames)
        {
            for (int i = 0; i < _frames; i++)
                EngineHost.Tick(0.02f);
        }

        private static string NewSavePath() => Path.Combine(Path.GetTempPath(), "start-" + Path.GetRandomFileName());

        [Fact]
        public void StartReachesLevelStartWithTheHeroBoundAndInjected()
        {
            EngineHost.Reset();
            Start(NewSavePath());
            Tick(10);

            Assert.Equal(1, levelStarts);
            Assert.Equal(1f, ProjectContext.Instance.Container.Resolve<LoadingCurtain>().Progress);
            var hero = Object.FindObjectOfType<HeroController>();
            Assert.Same(hero, Object.FindObjectOfType<BaseInstaller>().GetComponent<SceneContext>().Container.Resolve<HeroController>());
            Assert.Equal(new Vector3(3f, 0f, 2f), hero.transform.position);

            // The injected joystick moves the hero.
            FloatingJoystick joystick = ProjectContext.Instance.Container.Resolve<JoyPanelController>().GetJoystick;
            var pointer = new PointerEventData(null) { position = new Vector2(500f, 500f) };
            joystick.OnPointerDown(pointer);
            pointer.position += new Vector2(100f, 0f);
            joystick.OnDrag(pointer);
            Tick(50);
            Assert.InRange(hero.transform.position.x, 7.5f, 8.5f);

            // Production takes the joystick until the mini-game ends, and its toy becomes the
            // special one (the hero's own reaction to the toy is HeroTests' concern).
            GameManager.StartSelectionProcessAction(hero.transform);
            joystick.OnDrag(pointer);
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
            EngineHost.Reset();
            string savePath = NewSavePath();
            Start(savePath);
            Tick(10);
            playerStorage.AddResource(ResourceType.Money, 25);
            GameManager.LevelFinishAction(LevelResult.Win);

            Start(savePath);
            Tick(1);

            Assert.Equal(1, playerStorage.CurrentLevel.levelID);
            Assert.Equal(25, playerStorage.GetResourceCount(ResourceType.Money));
        }

        [Fact]
        public void PauseAndQuitSaveTheProfile()
        {
            EngineHost.Reset();
            string savePath = NewSavePath();
            Start(savePath);
            Tick(10);
            playerStorage.AddResource(ResourceType.Money, 7);
            EngineHost.SendApplicationPause(true);

            Start(savePath);
            Tick(1);
            Assert.Equal(7, playerStorage.GetResourceCount(ResourceType.Money));
            playerStorage.AddResource(ResourceType.BlueMaterial, 3);
            EngineHost.SendApplicationQuit();

            Start(savePath);
            Tick(1);
            Assert.Equal(3, playerStorage.GetResourceCount(ResourceType.BlueMaterial));
        }

        [Fact]
        public void SecondLoadBaseWhileOneRunsStartsTheLevelOnce()
        {
            EngineHost.Reset();
            Start(NewSavePath());
            Tick(2);
            Loader.LoadBase(false);
            Tick(10);

            Assert.Equal(1, finishedLoads);
            Assert.Equal(1, levelStarts);
            Assert.Single(Object.FindObjectsOfType<HeroController>());
        }

        [Fact]
        public void LoadBaseOnceTheBaseSceneIsCurrentLoadsNothing()
        {
            EngineHost.Reset();
            Start(NewSavePath());
            Tick(10);
            Loader.LoadBase();
            Tick(10);

            Assert.Equal(1, finishedLoads);
            Assert.Equal(1f, Loader.LoadingProgress);
            Assert.Single(Object.FindObjectsOfType<HeroController>());
        }

        private static GameObject Root(string _name)
        {
            var gameObject = new GameObject(_name);
            gameObject.SetActive(false);
            return gameObject;
        }

        private static GameObject Child(GameObject _parent, string _name, params Type[] _components)
        {
            var gameObject = new GameObject(_name);
            gameObject.transform.SetParent(_parent.transform, false);
            foreach (Type component in _components)
                gameObject.AddComponent(component);
            return gameObject;
        }

        private static Component VirtualCamera(GameObject _parent) => Child(_parent, "Virtual").AddComponent<CinemachineVirtualCamera>();

        private static void Run(GameObject _context)
        {
            _context.GetComponent<SceneContext>().Run();
            foreach (GameObject root in _context.scene.GetRootGameObjects())
                root.SetActive(true);
        }

        // Serialized fields as the scene holds them; lists left out are empty, as Unity loads them.
        private static T Add<T>(GameObject _gameObject, params object[] _fields) where T : Component
        {
            T component = _gameObject.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            for (int i = 0; i < _fields.Length; i += 2)
                Set(component, (string)_fields[i], _fields[i + 1]);
            return component;
        }

        private static void Set(object _target, string _field, object _value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = _target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(_field, flags) ?? type.GetField("<" + _field + ">k__BackingField", flags);
                if (field != null)
                {
                    field.SetValue(_target, _value);
                    return;
                }
            }
            throw new MissingFieldException(_target.GetType().Name, _field);
        }
    }
}
