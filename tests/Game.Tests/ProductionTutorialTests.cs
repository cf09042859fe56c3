using System;
using System.Collections.Generic;
using System.Reflection;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class ProductionTutorialTests
    {
        private PlayerStorage playerStorage;
        private TutorialSystem tutorialSystem;
        private readonly List<TutorialType> announced = new List<TutorialType>();

        private static void Set(object _target, string _name, object _value)
        {
            for (var type = _target.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var field = type.GetField(_name, flags) ?? type.GetField($"<{_name}>k__BackingField", flags);
                if (field == null)
                    continue;
                field.SetValue(_target, _value);
                return;
            }
            throw new MissingFieldException(_target.GetType().Name, _name);
        }

        private static T Make<T>(string _name) where T : Component => new GameObject(_name).AddComponent<T>();

        // Thirteen steps typed CollectStuffing..DirectToAssembly; step 0 points its arrow at the player.
        private void StartLevel(int _savedIndex, int _popupStep = -1)
        {
            EngineHost.Reset();
            // Reset drops objects without OnDisable, so static hub events would keep old handlers.
            GameManager.LevelStartAction = GameManager.FinishMiniGameAction = null;
            GameManager.StartSelectionProcessAction = null;
            GameManager.SwipeAction = GameManager.SelectToyAction = null;

            var steps = new List<TutorialStep>();
            for (var index = 0; index < 13; index++)
            {
                var step = new TutorialStep();
                Set(step, "GetTutorialType", (TutorialType)(index + 1));
                Set(step, "GetMessage", $"step {index}");
                Set(step, "IsArrowTarget", index == 0);
                Set(step, "NeedPlayerReference", index == 0);
                Set(step, "ArrowOffset", 2f);
                if (index == _popupStep)
                    Set(step, "CompletionType", CompletionType.ShowPopup);
                steps.Add(step);
            }
            var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();
            Set(tutorialStorage, "tutorial", steps);

            var player = new GameObject("Player");
            player.SetActive(false);
            playerStorage = player.AddComponent<PlayerStorage>();
            Set(playerStorage, "tutorialStorage", tutorialStorage);
            player.SetActive(true);
            playerStorage.UpdateTutorialIndex(_savedIndex);

            var tutorial = new GameObject("Tutorial");
            tutorial.SetActive(false);
            tutorialSystem = tutorial.AddComponent<TutorialSystem>();
            Set(tutorialSystem, "playerStorage", playerStorage);
            Set(tutorialSystem, "arrowPrefab", new GameObject("Arrow"));
            Set(tutorialSystem, "arrowMoveSpeed", 0.1f);
            tutorial.SetActive(true);

            announced.Clear();
            tutorialSystem.StartTutorialStepAction += announced.Add;
            GameManager.LevelStartAction?.Invoke();
        }

        private T Injected<T>(GameObject _owner) where T : Component
        {
            var container = new DiContainer();
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem).AsSingle();
            var component = _owner.AddComponent<T>();
            container.Inject(component);
            return component;
        }

        private readonly Dictionary<string, Component> ui = new Dictionary<string, Component>();
        private GameObject panelContainer;
        private Animator gameAnimator;

        private void Click(string _button) => ((Button)ui[_button]).onClick.Invoke();

        private void BuildProductionGame()
        {
            var root = new GameObject("ProductionGame");
            root.SetActive(false);
            var game = Injected<ProductionGame>(root);

            panelContainer = new GameObject("Container");
            panelContainer.SetActive(false);
            Set(game, "panelContainer", panelContainer.transform);
            Set(game, "specialContainer", new GameObject("Special").transform);
            Set(game, "playerStorage", playerStorage);
            Set(game, "minimalDistance", 50f);
            foreach (var list in new[] { "heads", "torsos", "legs", "checks" })
                Set(game, list, new List<GameObject>());
            foreach (var name in new[] { "exitButton", "headLeftButton", "headRightButton", "torsoLeftButton",
                         "torsoRightButton", "legsLeftButton", "legsRightButton", "assemblyButton" })
                Set(game, name, ui[name] = Make<Button>(name));
            foreach (var name in new[] { "headEventTrigger", "torsoEventTrigger", "legsEventTrigger" })
                Set(game, name, ui[name] = Make<EventTrigger>(name));

            var animatorObject = new GameObject("Animator");
            animatorObject.SetActive(false);
            var animator = animatorObject.AddComponent<ProductionGameAnimator>();
            gameAnimator = animatorObject.AddComponent<Animator>();
            Set(animator, "gameAnimator", gameAnimator);
            Set(animator, "handIcon", new GameObject("Hand"));
            Set(animator, "arrowIcon", new GameObject("ArrowIcon"));
            animatorObject.SetActive(true);
            Set(game, "productionGameAnimator", animator);

            root.SetActive(true);
            GameManager.StartSelectionProcessAction?.Invoke(new GameObject("AssemblyMachine").transform);
        }

        private void SwipeHead(Vector2 _from, Vector2 _to)
        {
            var strip = (EventTrigger)ui["headEventTrigger"];
            strip.OnPointerDown(new PointerEventData(null) { position = _from });
            strip.OnPointerUp(new PointerEventData(null) { position = _to });
        }

        private static (Image red, Image blue, Material gray) BuildTower()
        {
            var towerObject = new GameObject("Tower");
            towerObject.SetActive(false);
            var tower = towerObject.AddComponent<RotaryCylindersTower>();
            var gray = new Material((Shader)null);
            var cylinderType = typeof(RotaryCylindersTower).GetNestedType("RotaryCylinder", BindingFlags.NonPublic);
            var icons = new Dictionary<string, Image>();
            foreach (var part in new[] { "legsCylinder", "torsoCylinder", "headCylinder" })
            {
                var cylinder = Activator.CreateInstance(cylinderType, true);
                Set(cylinder, "CylinderTransform", new GameObject(part).transform);
                foreach (var icon in new[] { "Red", "RedGS", "Blue", "BlueGS", "Green", "GreenGS" })
                    Set(cylinder, $"Toy{icon}PartIcon", icons[icon] = Make<Image>(icon));
                Set(tower, part, cylinder);
            }
            Set(tower, "cylindersBlock", new GameObject("Block").transform);
            Set(tower, "grayScaleMaterial", gray);
            towerObject.SetActive(true);
            return (icons["Red"], icons["Blue"], gray);
        }

        [Fact]
        public void SwipeUpOnHeadStripPicksNextHeadAndTurnsTheCylinders()
        {
            StartLevel(0);
            var (red, blue, gray) = BuildTower();
            var swiped = new List<(ResourceType, ResourceType, ResourceType)>();
            GameManager.SwipeAction += (_head, _torso, _legs) => swiped.Add((_head, _torso, _legs));
            BuildProductionGame();
            Assert.True(panelContainer.activeSelf);

            SwipeHead(new Vector2(100f, 100f), new Vector2(110f, 300f));

            Assert.Equal(new[] { (ResourceType.Head14, ResourceType.Torso13, ResourceType.Legs13) }, swiped);
            Assert.Same(gray, red.material);
            Assert.NotSame(gray, blue.material);
            Assert.True(gameAnimator.GetBool("IsTop"));
            Assert.Equal(0, playerStorage.GetTutorialIndex());
        }

        [Fact]
        public void ShortOrSidewaysSwipeIsIgnored()
        {
            StartLevel(0);
            var swiped = 0;
            GameManager.SwipeAction += (_head, _torso, _legs) => swiped++;
            BuildProductionGame();

            SwipeHead(new Vector2(100f, 100f), new Vector2(100f, 140f));
            SwipeHead(new Vector2(100f, 100f), new Vector2(400f, 120f));

            Assert.Equal(0, swiped);
            Assert.False(gameAnimator.GetBool("IsTop"));
        }

        [Fact]
        public void PartButtonsStopAtTheirEndsAndAssemblyHandsOnTheToy()
        {
            StartLevel(0);
            var toys = new List<(ResourceType, ResourceType, ResourceType)>();
            var finished = 0;
            GameManager.SelectToyAction += (_head, _torso, _legs) => toys.Add((_head, _torso, _legs));
            GameManager.FinishMiniGameAction += () => finished++;
            BuildProductionGame();

            Click("headLeftButton");
            Click("assemblyButton");
            for (var click = 0; click < 3; click++)
                Click("headRightButton");
            Click("torsoRightButton");
            Click("assemblyButton");

            Assert.Equal(new[]
            {
                (ResourceType.Head13, ResourceType.Torso13, ResourceType.Legs13),
                (ResourceType.Head15, ResourceType.Torso13, ResourceType.Legs13)
            }, toys);
            Assert.Equal(2, finished);
            Assert.False(panelContainer.activeSelf);
        }

        [Fact]
        public void FinishedStepSavesNextIndexAndAnnouncesIt()
        {
            StartLevel(0);
            Assert.Equal(TutorialType.CollectStuffing, tutorialSystem.ActiveTutorialStep.GetTutorialType);
            Assert.Same(playerStorage.transform, tutorialSystem.ActiveTutorialStep.TutorialTarget);

            tutorialSystem.CheckTutorialStep(TutorialType.OrderToyEnd);
            Assert.Equal(0, playerStorage.GetTutorialIndex());

            tutorialSystem.CheckTutorialStep(TutorialType.CollectStuffing);

            Assert.Equal(1, playerStorage.GetTutorialIndex());
            Assert.Equal(new[] { TutorialType.None, TutorialType.DeliverToFirstMachine }, announced);
            Assert.Equal("step 1", tutorialSystem.GetTutorialStorage.LastMessage);
        }

        [Fact]
        public void LevelStartResumesAtSavedStep()
        {
            StartLevel(5);

            Assert.Equal(5, tutorialSystem.TutorialIndex);
            Assert.Equal(TutorialType.CollectPartsFromSecondMachine, tutorialSystem.ActiveTutorialStep.GetTutorialType);
            Assert.Equal(new[] { TutorialType.None, TutorialType.CollectPartsFromSecondMachine }, announced);
        }

        [Fact]
        public void CalculateBuyersStepTellsTheVisitors()
        {
            var calculations = 0;
            GameManager.CalculateBuyersAction = () => calculations++;
            StartLevel(7);

            Assert.Equal(TutorialType.CalculateBuyers, announced[1]);
            Assert.Equal(1, calculations);
        }

        [Fact]
        public void LastStepCompletesTheTutorial()
        {
            StartLevel(12);
            var completed = 0;
            tutorialSystem.TutorialCompleteAction += () => completed++;

            tutorialSystem.CloseTutorial();

            Assert.Equal(1, completed);
            Assert.Equal(13, playerStorage.GetTutorialIndex());
            Assert.True(playerStorage.IsTutorialPassed);
        }

        [Fact]
        public void PopupStepCompletesWhenPopupCloses()
        {
            StartLevel(3, 3);
            var popupObject = new GameObject("ForestPopup");
            popupObject.SetActive(false);
            var popup = Injected<ForestPopup>(popupObject);
            var container = new GameObject("PopupContainer");
            Set(popup, "popupContainer", container);
            Set(popup, "okButton", Make<Button>("Ok"));
            foreach (var icon in new[] { "animalIcon", "carcassIcon", "meatIcon" })
                Set(popup, icon, Make<Image>(icon));
            foreach (var sprites in new[] { "animalSprites", "carcassSprites", "meatSprites" })
                Set(popup, sprites, new List<Sprite> { new Sprite() });
            popupObject.SetActive(true);
            Assert.Equal(3, playerStorage.GetTutorialIndex());

            popupObject.SetActive(false);

            Assert.Equal(4, playerStorage.GetTutorialIndex());
            Assert.Equal(TutorialType.CollectPartsFromFirstMachine, tutorialSystem.ActiveTutorialStep.GetTutorialType);
        }
    }
}
