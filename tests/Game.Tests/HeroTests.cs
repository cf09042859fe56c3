using System;
using System.Collections.Generic;
using System.Reflection;
using Additional.Joystick_Pack.Scripts.Joysticks;
using Cinemachine;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class HeroTests
    {
        private static T Set<T>(T _target, params object[] _pairs)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (int i = 0; i < _pairs.Length; i += 2)
            {
                var name = (string)_pairs[i];
                var type = _target.GetType();
                while (type.GetField(name, flags) == null && type.GetField("<" + name + ">k__BackingField", flags) == null)
                    type = type.BaseType ?? throw new MissingFieldException(_target.GetType().Name, name);
                (type.GetField(name, flags) ?? type.GetField("<" + name + ">k__BackingField", flags)).SetValue(_target, _pairs[i + 1]);
            }
            return _target;
        }

        private static T Make<T>(string _name, Transform _parent) where T : Component
        {
            var gameObject = new GameObject(_name);
            if (_parent != null) gameObject.transform.SetParent(_parent, false);
            return typeof(T) == typeof(Transform) ? (T)(Component)gameObject.transform : gameObject.AddComponent<T>();
        }

        private static GameObject Off(string _name)
        {
            var gameObject = new GameObject(_name);
            gameObject.SetActive(false);
            return gameObject;
        }

        private static void Tick(float _seconds)
        {
            for (float time = 0; time < _seconds - 0.001f; time += 0.02f) EngineHost.Tick(0.02f);
        }

        private static void ResetGame()
        {
            EngineHost.Reset();
            foreach (var field in typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Static))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            Player.ChangeTechAction = null;
            TutorialSystem.cargoTaskIsInProcess = null;
            CargoTowerController.emptyTowerIsTouched = null;
        }

        private static CameraController MakeCamera()
        {
            var root = Off("Camera");
            var camera = root.AddComponent<CameraController>();
            Set(camera, "GetMainCamera", root.AddComponent<Camera>(), "showTargetTime", 1f);
            foreach (var name in new[] { "playerCamera", "otherUnitCamera", "productionTableCamera" })
                Set(camera, name, Make<CinemachineVirtualCamera>(name, root.transform));
            root.AddComponent<CinemachineBrain>();
            root.SetActive(true);
            return camera;
        }

        private HeroController hero;
        private FloatingJoystick joystick;
        private CameraController mainCamera;
        private PlayerStorage playerStorage;
        private ResourcesPool pool;
        private TechnologyStorage technologies;
        private CargoTowerController tower;
        private Animator catcher;
        private int max = -1;

        private void Build(int _backpackLevel)
        {
            ResetGame();
            playerStorage = Make<PlayerStorage>("Player", null);
            Set(playerStorage.GetPlayer(), "IsActive", true, "Parameters", new PlayerParameters { MovingSpeed = 5, RotationSpeed = 10, GearAnimationCorrector = 1 });
            for (int i = 0; i < _backpackLevel; i++) playerStorage.UpgradeTechnology(TechnologyType.Backpack);

            var backpack = Set(new TechnologyUnit(), "GetTechnologyType", TechnologyType.Backpack, "skillValueCurve", AnimationCurve.Linear(0, 0, 10, 100));
            technologies = Set(ScriptableObject.CreateInstance<TechnologyStorage>(), "technologies", new List<TechnologyUnit> { backpack });
            var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();

            mainCamera = MakeCamera();
            var panelObject = Off("JoyPanel");
            var panel = panelObject.AddComponent<JoyPanelController>();
            Set(panel, "joyCanvas", panelObject.AddComponent<Canvas>(), "joyImage", Make<Image>("JoyImage", panelObject.transform),
                "canvasImage", Make<Image>("CanvasImage", panelObject.transform));
            joystick = Make<FloatingJoystick>("Joystick", panelObject.transform);
            var background = Make<RectTransform>("Background", joystick.transform);
            Set(joystick, "background", background, "handle", Make<RectTransform>("Handle", background));

            var services = Off("Services");
            pool = services.AddComponent<ResourcesPool>();
            var container = new DiContainer();
            container.Bind<CameraController>().FromInstance(mainCamera);
            container.Bind<JoyPanelController>().FromInstance(panel);
            container.Bind<TargetStorage>().FromInstance(Make<TargetStorage>("Targets", null));
            container.Bind<ParticlePool>().FromInstance(services.AddComponent<ParticlePool>());
            container.Bind<ResourcesPool>().FromInstance(pool);
            container.Bind<InfoSplashPool>().FromInstance(services.AddComponent<InfoSplashPool>());
            container.Bind<TutorialSystem>().FromInstance(services.AddComponent<TutorialSystem>());
            container.Inject(panel);
            panelObject.SetActive(true);

            var heroObject = Off("Hero");
            hero = heroObject.AddComponent<HeroController>();
            var model = Make<HeroAnimationController>("Model", heroObject.transform);
            Set(model, "heroAnimator", model.gameObject.AddComponent<Animator>());
            tower = Make<CargoTowerController>("Tower", heroObject.transform);
            catcher = Make<Animator>("Catcher", heroObject.transform);
            var templates = new List<StorageUnit>();
            foreach (var itemType in new[] { ItemType.head, ItemType.torso, ItemType.legs, ItemType.cargo, ItemType.resource })
                templates.Add(Set(Off("Case").AddComponent<StorageUnit>(), "Type", itemType));
            Set(tower, "unitTemplates", templates, "towerAnimator", tower.gameObject.AddComponent<Animator>(),
                "cargoTarget", Make<Transform>("CargoTarget", catcher.transform), "catchTime", 0.5f);
            var selector = Make<ItemSelector>("Items", heroObject.transform);
            var itemTransform = typeof(ItemSelector).GetNestedType("ItemTransform", BindingFlags.NonPublic);
            Set(selector, "itemTransforms", Activator.CreateInstance(typeof(List<>).MakeGenericType(itemTransform)));

            Set(hero, "playerStorage", playerStorage, "tutorialStorage", tutorialStorage, "technologyStorage", technologies,
                "characterController", heroObject.AddComponent<CharacterController>(), "targeter", Make<Transform>("Targeter", heroObject.transform),
                "heroBody", model.transform, "heroAnimatorController", model, "cargoTowerController", tower,
                "itemSelector", selector, "cargo", new List<StorageUnit>(), "changeResDelay", 0.5f);
            container.Inject(hero);
            heroObject.SetActive(true);

            GameManager.HeroCargoAction += (_count, _max) => max = _max;
        }

        private static void StartLevel()
        {
            GameManager.LevelPrepareAction?.Invoke();
            GameManager.LevelStartAction?.Invoke();
            EventBus.RaiseEvent<EventBus.EventLevelStart>(_handler => _handler());
        }

        private static PointerEventData Pointer(float _x) => new PointerEventData(null) { position = new Vector2(_x, 100) };

        [Fact]
        public void JoystickHeldRightMovesTheHeroRightAtItsSpeedWithTheCameraOnIt()
        {
            Build(1);
            StartLevel();
            var firstMoves = 0;
            GameManager.FirstMoveAction += () => firstMoves++;

            joystick.OnPointerDown(Pointer(100));
            joystick.OnDrag(Pointer(200));
            Tick(1f);
            Assert.Equal(1, firstMoves);

            Assert.InRange(hero.transform.position.x, 4.8f, 5.1f);
            Assert.InRange(hero.transform.position.z, -0.01f, 0.01f);
            Assert.Same(hero.transform, mainCamera.GetLockTarget);
        }

        [Fact]
        public void PickedUpResourceIsCaughtByTheTowerAndShownAsCountOverMax()
        {
            Build(1);
            var viewerObject = Off("CargoViewer");
            var viewer = viewerObject.AddComponent<CargoViewer>();
            var text = Make<TextMeshProUGUI>("Text", viewerObject.transform);
            var trashCan = new GameObject("TrashCan");
            Set(viewer, "playerStorage", playerStorage, "technologyStorage", technologies, "trashCan", trashCan,
                "viewerContainer", Make<RectTransform>("Container", viewerObject.transform), "viewerText", text);
            viewerObject.SetActive(true);
            StartLevel();

            pool.PickUp(ResourceType.RedMaterial, 3);
            Tick(0.4f);
            Assert.Empty(hero.GetUnitWithResources(ResourceType.RedMaterial));
            Tick(0.8f);

            Assert.Equal(3, hero.GetUnitWithResources(ResourceType.RedMaterial)[0].Count);
            Assert.Equal("3/10", text.text);
            Assert.True(catcher.GetBool(CameraControlAnimations.Gilded));

            var emptied = 0;
            GameManager.NoResourcesAction += () => emptied++;
            GameManager.LevelPrepareAction?.Invoke();
            Tick(0.1f);
            Assert.Equal("0/10", text.text);
            Assert.Equal(1, emptied);
            Assert.Equal(0, tower.transform.childCount);
        }

        [Fact]
        public void CapacityIsZeroWithoutBackpackAndFollowsItsUpgrade()
        {
            Build(0);
            StartLevel();
            Assert.Equal(0, max);

            playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            Assert.Equal(10, max);
            playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            Assert.Equal(20, max);
            Assert.Equal(20, technologies.DataProgress.LevelInfo.LevelMaterialCount);
        }

        [Fact]
        public void ArrangeTheCargoAsksForTheFirstMissingCaseOnly()
        {
            Build(1);
            StartLevel();

            TutorialSystem.cargoTaskIsInProcess?.Invoke();
            Assert.Single(hero.GetUnitWithHead());
            Assert.Empty(hero.GetUnitWithTorso());

            for (int i = 0; i < 4; i++) TutorialSystem.cargoTaskIsInProcess?.Invoke();
            Assert.Single(hero.GetUnitWithLegs());
            Assert.NotNull(hero.GetCargoUnit(ResourceType.None, 0));
            Assert.Equal(4, tower.transform.childCount);
        }

        [Fact]
        public void CameraShowsATutorialTargetThenReturnsToTheHero()
        {
            ResetGame();
            var camera = MakeCamera();
            var body = new GameObject("Hero").transform;
            var target = new GameObject("Target").transform;
            camera.SetHeroFollowAction?.Invoke(body);

            GameManager.ShowTutorialTarget?.Invoke(target);
            Tick(0.5f);
            Assert.Same(target, camera.GetLockTarget);
            Tick(0.6f);
            Assert.Same(body, camera.GetLockTarget);

            var table = new GameObject("Table").transform;
            GameManager.StartSelectionProcessAction?.Invoke(table);
            Assert.Same(table, Array.Find(camera.GetComponentsInChildren<CinemachineVirtualCamera>(), _camera => _camera.name == "productionTableCamera").Follow);
        }

        [Fact]
        public void PointerShowsTheTutorialTargetAndHidesBeyondItsDistance()
        {
            ResetGame();
            playerStorage = Make<PlayerStorage>("Player", null);
            var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();
            var target = new GameObject("Target").transform;
            target.localPosition = new Vector3(0, 0, 9.5f);
            tutorialStorage.TutorialTarget = target;
            var tutorialSystem = Off("Tutorial").AddComponent<TutorialSystem>();

            var pointerObject = Off("Pointer");
            var pointer = pointerObject.AddComponent<PointerController>();
            var arrow = Make<Transform>("Arrow", null);
            Set(pointer, "tutorialStorage", tutorialStorage, "playerStorage", playerStorage, "arrowContainer", arrow,
                "pointerContainer", Make<Transform>("PointerContainer", pointerObject.transform), "pointerRotationSpeed", 10f,
                "pointerMoveSpeed", 1f, "minimumPointerDistance", 1f, "maximumPointerDistance", 5f);
            var container = new DiContainer();
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem);
            container.Bind<TargetStorage>().FromInstance(Make<TargetStorage>("Targets", null));
            container.Inject(pointer);
            pointerObject.SetActive(true);

            tutorialSystem.OnLevelStartReaction?.Invoke();
            Tick(0.1f);
            Assert.Equal(Vector3.one, arrow.localScale);

            target.localPosition = new Vector3(0, 0, 30f);
            Tick(0.1f);
            Assert.Equal(Vector3.zero, arrow.localScale);
        }
    }
}
