/*
 * Tests the hero's cargo handling, carrying capacity, camera targeting and tutorial pointer in
 * scenes assembled by hand. Build sets up the player storage with a chosen number of Backpack
 * upgrades, a linear Backpack technology, a camera, service components bound in a Zenject
 * DiContainer, and the hero. It also subscribes to GameManager.HeroCargoAction so the latest
 * reported maximum lands in max. Tests call Build before StartLevel, because StartLevel raises the
 * level events that the built components react to.
 */
using System;
using System.Collections.Generic;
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
using Xunit;
using Zenject;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class HeroTests
    {
        private HeroController hero;
        private CameraController mainCamera;
        private PlayerStorage playerStorage;
        private ResourcesPool pool;
        private TechnologyStorage technologies;
        private CargoTowerController tower;
        /// <summary>
        /// Holds the last maximum passed to HeroCargoAction; it stays -1 until that event fires.
        /// </summary>
        private int max = -1;

        /// <summary>
        /// xUnit creates a new instance for each test, so Reset runs before every test body.
        /// </summary>
        public HeroTests() => Reset();

        /// <summary>
        /// _backpackLevel is the number of Backpack upgrades applied to the player before the hero
        /// is created.
        /// </summary>
        private void Build(int _backpackLevel)
        {
            playerStorage = Make<PlayerStorage>("Player");
            // The player is marked active and given movement parameters before anything reads
            // them.
            Set(playerStorage.GetPlayer(), "IsActive", true, "Parameters", new PlayerParameters { MovingSpeed = 5, RotationSpeed = 10, GearAnimationCorrector = 1 });
            for (int i = 0; i < _backpackLevel; i++) playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            // The curve is linear from (0,0) to (10,100), so each Backpack level adds 10 capacity:
            // level 1 gives 10 and level 2 gives 20, as the capacity test asserts.
            technologies = Technologies(Technology(TechnologyType.Backpack, AnimationCurve.Linear(0, 0, 10, 100)));

            mainCamera = MakeCamera();
            GameObject services = Off("Services");
            pool = services.AddComponent<ResourcesPool>();
            // The container supplies the services that Activate injects into the joystick panel
            // and the hero.
            var container = new DiContainer();
            container.Bind<CameraController>().FromInstance(mainCamera);
            container.Bind<TargetStorage>().FromInstance(Make<TargetStorage>("Targets"));
            container.Bind<ParticlePool>().FromInstance(services.AddComponent<ParticlePool>());
            container.Bind<ResourcesPool>().FromInstance(pool);
            container.Bind<InfoSplashPool>().FromInstance(services.AddComponent<InfoSplashPool>());
            container.Bind<TutorialSystem>().FromInstance(services.AddComponent<TutorialSystem>());
            Activate(container, MakeJoyPanel());

            hero = MakeHero(playerStorage, ScriptableObject.CreateInstance<TutorialStorage>(), technologies);
            // The tower is read from the hero's cargoTowerController field so tests can count its
            // children and inspect its target.
            tower = Get<CargoTowerController>(hero, "cargoTowerController");
            Activate(container, hero);
            // Only the maximum is kept; the count argument is ignored.
            GameManager.HeroCargoAction += (_count, _max) => max = _max;
        }

        // The level start GameManager raises once the base scene is loaded.
        private static void StartLevel()
        {
            // The null-conditional calls make each step a no-op when nothing has subscribed yet.
            GameManager.LevelPrepareAction?.Invoke();
            GameManager.LevelStartAction?.Invoke();
            EventBus.RaiseEvent<EventBus.EventLevelStart>(_handler => _handler());
        }

        [Fact]
        public void PickedUpResourceIsCaughtByTheTowerAndShownAsCountOverMax()
        {
            Build(1);
            var text = Make<TextMeshProUGUI>("Text");
            // The viewer is wired to the same player storage and technologies as the hero, so its
            // text reflects the hero's cargo.
            var viewer = Add<CargoViewer>(Off("CargoViewer"), "playerStorage", playerStorage, "technologyStorage", technologies,
                "trashCan", new GameObject("TrashCan"), "viewerContainer", Make<RectTransform>("Container"), "viewerText", text);
            viewer.gameObject.SetActive(true);
            StartLevel();

            // Picks up 3 red and 2 green, for 5 resources in total.
            pool.PickUp(ResourceType.RedMaterial, 3);
            pool.PickUp(ResourceType.GreenMaterial, 2);
            Run(0.4f);
            // After 0.4 seconds no red unit has reached the tower yet.
            Assert.Empty(hero.GetUnitWithResources(ResourceType.RedMaterial));
            Run(0.8f);

            // After 1.2 seconds in total, each type sits in one unit that carries its full count.
            Assert.Equal(3, hero.GetUnitWithResources(ResourceType.RedMaterial)[0].Count);
            Assert.Equal(2, hero.GetUnitWithResources(ResourceType.GreenMaterial)[0].Count);
            // The 5 picked up are shown against the capacity of 10 that Backpack level 1 gives.
            Assert.Equal("5/10", text.text);
            // The Gilded flag is checked on the animator of the cargo target's parent.
            Assert.True(Get<Transform>(tower, "cargoTarget").parent.GetComponent<Animator>().GetBool(CameraControlAnimations.Gilded));

            var emptied = 0;
            // The subscription comes after the pickups so that only the emptying caused by the
            // next event is counted.
            GameManager.NoResourcesAction += () => emptied++;
            // Raising LevelPrepareAction on its own clears the cargo: the text resets,
            // NoResourcesAction fires once and the tower is left with no children.
            GameManager.LevelPrepareAction?.Invoke();
            Run(0.1f);
            Assert.Equal("0/10", text.text);
            Assert.Equal(1, emptied);
            Assert.Equal(0, tower.transform.childCount);
        }

        [Fact]
        public void DiscardButtonEmptiesTheCargoAndHides()
        {
            Build(1);
            // The discard button is the clearCargo field of a game panel built by UiTests.
            var discard = Get<UnityEngine.UI.Button>(UiTests.MakeGamePanel(), "clearCargo");
            StartLevel();
            pool.PickUp(ResourceType.RedMaterial, 3);
            Run(1.2f);
            // 1.2 seconds is enough for all 3 picked-up reds to count in the player storage.
            Assert.Equal(3, playerStorage.Count);

            // A single click empties the storage, removes the red unit and hides the button
            // itself.
            discard.onClick.Invoke();

            Assert.Equal(0, playerStorage.Count);
            Assert.Empty(hero.GetUnitWithResources(ResourceType.RedMaterial));
            Assert.False(discard.gameObject.activeSelf);
        }

        [Fact]
        public void CapacityIsZeroWithoutBackpackAndFollowsItsUpgrade()
        {
            // With no Backpack level the curve gives 0, so the first maximum reported at level
            // start is 0.
            Build(0);
            StartLevel();
            Assert.Equal(0, max);

            // Each upgrade is reported through HeroCargoAction straight away: 10 after one upgrade
            // and 20 after two.
            playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            Assert.Equal(10, max);
            playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            Assert.Equal(20, max);
            // The technology's current level info follows the same curve value.
            Assert.Equal(20, technologies.DataProgress.LevelInfo.LevelMaterialCount);
        }

        [Fact]
        public void ArrangeTheCargoAsksForTheFirstMissingCaseOnly()
        {
            Build(1);
            StartLevel();

            // The first call adds one head unit and no torso unit.
            TutorialSystem.cargoTaskIsInProcess?.Invoke();
            Assert.Single(hero.GetUnitWithHead());
            Assert.Empty(hero.GetUnitWithTorso());

            // After four more calls (five in total) there is one legs unit, a unit typed None at
            // index 0, and four children under the tower.
            for (int i = 0; i < 4; i++) TutorialSystem.cargoTaskIsInProcess?.Invoke();
            Assert.Single(hero.GetUnitWithLegs());
            Assert.NotNull(hero.GetCargoUnit(ResourceType.None, 0));
            Assert.Equal(4, tower.transform.childCount);
        }

        [Fact]
        public void CameraShowsATutorialTargetThenReturnsToTheHero()
        {
            Build(1);
            // The camera starts offset by (0,10,-8) from the origin; the view keeps this offset
            // from whatever it locks on.
            mainCamera.transform.position = new Vector3(0f, 10f, -8f);
            StartLevel();
            Run(0.1f);
            Assert.Same(hero.transform, mainCamera.GetLockTarget);
            Transform view = mainCamera.GetComponentInChildren<CinemachineBrain>().transform;
            // The storage sits at (2,0,18) with its activator zone as a child, and the shop's only
            // storage is this one.
            var storage = Make<StorageController>("Storage", null, false);
            storage.transform.position = new Vector3(2f, 0f, 18f);
            var zone = Make<ActivatorZone>("Zone", storage.transform, false);
            Set(storage, "thisStorageType", StorageType.Concrete, "storageResources", new List<ResourceType> { ResourceType.GreenMaterial }, "activatorZone", zone);
            var shop = Set(Make<ShopController>("Shop", null, false), "shopStorages", new List<StorageController> { storage });

            // Asking the shop for a Concrete storage holding green material makes the camera show
            // that storage's zone.
            shop.CheckAvailableConcreteStorage(ResourceType.GreenMaterial);
            hero.transform.position = new Vector3(3f, 0f, 0f);
            Run(0.5f);
            Assert.Same(zone.transform, mainCamera.GetLockTarget);
            // The zone is at (2,0,18); adding the (0,10,-8) offset gives (2,10,10).
            Assert.True(view.position == new Vector3(2f, 10f, 10f));
            Run(0.6f);
            Assert.Same(hero.transform, mainCamera.GetLockTarget);
            // After 1.1 seconds in total the camera is back on the hero at (3,0,0), so the view is
            // at (3,10,-8).
            Assert.True(view.position == new Vector3(3f, 10f, -8f));

            var table = new GameObject("Table").transform;
            // Starting the selection process makes the virtual camera named productionTableCamera
            // follow the given transform.
            GameManager.StartSelectionProcessAction?.Invoke(table);
            Assert.Same(table, Array.Find(mainCamera.GetComponentsInChildren<CinemachineVirtualCamera>(), _camera => _camera.name == "productionTableCamera").Follow);
        }

        [Fact]
        public void PointerTurnsToTheTutorialTargetAndHidesBeyondItsDistance()
        {
            // The pointer test builds its own tutorial storage, tutorial system and pointer
            // without Build; the target starts at (2,2,8).
            var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();
            var target = new GameObject("Target").transform;
            target.localPosition = new Vector3(2f, 2f, 8f);
            tutorialStorage.TutorialTarget = target;
            var tutorialSystem = Off("Tutorial").AddComponent<TutorialSystem>();
            var arrow = Make<Transform>("Arrow");
            var turner = Make<Transform>("PointerContainer");
            var pointer = Add<PointerController>(Off("Pointer"), "tutorialStorage", tutorialStorage, "playerStorage", Make<PlayerStorage>("Player"),
                "arrowContainer", arrow, "pointerContainer", turner, "pointerRotationSpeed", 10f,
                "pointerMoveSpeed", 1f, "minimumPointerDistance", 1f, "maximumPointerDistance", 5f);
            var container = new DiContainer();
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem);
            container.Bind<TargetStorage>().FromInstance(Make<TargetStorage>("Targets"));
            Activate(container, pointer);

            // The level start reaction makes the pointer start tracking the tutorial target.
            tutorialSystem.OnLevelStartReaction?.Invoke();
            Run(1f);
            Assert.Equal(target.position, arrow.position);
            Assert.Equal(new Vector3(0f, 0f, 6.5f), pointer.transform.localPosition);
            // The turner must be within 1 degree of -135 degrees about the forward axis.
            Assert.InRange(Quaternion.Angle(turner.localRotation, Quaternion.AngleAxis(-135f, Vector3.forward)), 0f, 1f);
            Assert.Equal(Vector3.one, arrow.localScale);

            // Moving the target to z = 30 shrinks the arrow's scale to zero within 0.1 seconds.
            target.localPosition = new Vector3(0, 0, 30f);
            Run(0.1f);
            Assert.Equal(Vector3.zero, arrow.localScale);

            // After the tutorial the arrow stays hidden in the shop.
            tutorialSystem.TutorialCompleteAction?.Invoke();
            tutorialSystem.OnEnterToShopReaction?.Invoke();
            Run(0.1f);
            Assert.Equal(Vector3.zero, arrow.localScale);
        }
    }
}
