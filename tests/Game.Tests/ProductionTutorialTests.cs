/*
 * Tests the tutorial system's step progression and the production mini-game with its rotating
 * cylinders. StartLevel builds a 13-step tutorial, saves a starting index in PlayerStorage,
 * creates the TutorialSystem, records each announced step type, and raises LevelStartAction.
 * BuildProductionGame relies on the player storage and tutorial system made there. It creates the
 * ProductionGame with buttons and event triggers kept in ui under their field names, so Click and
 * SwipeHead can drive them. BuildTower creates a RotaryCylindersTower whose private nested
 * cylinders get coloured icons, and it returns one cylinder's red and blue icons together with the
 * gray material.
 */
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
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class ProductionTutorialTests
    {
        private PlayerStorage playerStorage;
        private TutorialSystem tutorialSystem;
        /// <summary>
        /// Every type passed to StartTutorialStepAction, in the order it was raised.
        /// </summary>
        private readonly List<TutorialType> announced = new List<TutorialType>();

        public ProductionTutorialTests() => Reset();

        // Thirteen steps typed CollectStuffing..DirectToAssembly; step 0 points its arrow at the player.
        private void StartLevel(int _savedIndex, int _popupStep = -1)
        {
            var steps = new List<TutorialStep>();
            for (var index = 0; index < 13; index++)
            {
                steps.Add(Set(new TutorialStep(), "GetTutorialType", (TutorialType)(index + 1), "GetMessage", $"step {index}",
                    "IsArrowTarget", index == 0, "NeedPlayerReference", index == 0, "ArrowOffset", 2f));
                if (index == _popupStep)
                    Set(steps[index], "CompletionType", CompletionType.ShowPopup);
            }
            var tutorialStorage = Set(ScriptableObject.CreateInstance<TutorialStorage>(), "tutorial", steps);
            playerStorage = Add<PlayerStorage>(Off("Player"), "tutorialStorage", tutorialStorage);
            playerStorage.gameObject.SetActive(true);
            // The index is saved before the TutorialSystem exists, so the system reads it when the
            // level starts.
            playerStorage.UpdateTutorialIndex(_savedIndex);
            tutorialSystem = Add<TutorialSystem>(Off("Tutorial"), "playerStorage", playerStorage, "arrowPrefab", new GameObject("Arrow"), "arrowMoveSpeed", 0.1f);
            tutorialSystem.gameObject.SetActive(true);

            // The subscription comes before LevelStartAction so the announcements made at level
            // start are recorded.
            tutorialSystem.StartTutorialStepAction += announced.Add;
            GameManager.LevelStartAction?.Invoke();
        }

        /// <summary>
        /// Binds only the TutorialSystem made by StartLevel, then activates the component through
        /// Activate and returns it.
        /// </summary>
        private T WithTutorial<T>(T _component) where T : Component
        {
            var container = new DiContainer();
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem);
            return Activate(container, _component);
        }

        /// <summary>
        /// Keyed by the ProductionGame field name each control was assigned to.
        /// </summary>
        private readonly Dictionary<string, Component> ui = new Dictionary<string, Component>();
        private GameObject panelContainer;
        private Animator gameAnimator;

        private void Click(string _button) => ((Button)ui[_button]).onClick.Invoke();

        private void BuildProductionGame()
        {
            panelContainer = Off("Container");
            var animator = Add<ProductionGameAnimator>(Off("Animator"), "handIcon", new GameObject("Hand"), "arrowIcon", new GameObject("ArrowIcon"));
            // The Animator is kept in gameAnimator so tests can read its bool parameters.
            Set(animator, "gameAnimator", gameAnimator = animator.gameObject.AddComponent<Animator>()).gameObject.SetActive(true);
            var game = Add<ProductionGame>(Off("ProductionGame"), "panelContainer", panelContainer.transform, "specialContainer", new GameObject("Special").transform,
                "playerStorage", playerStorage, "minimalDistance", 50f, "productionGameAnimator", animator);
            foreach (var name in new[] { "exitButton", "headLeftButton", "headRightButton", "torsoLeftButton",
                         "torsoRightButton", "legsLeftButton", "legsRightButton", "assemblyButton" })
                Set(game, name, ui[name] = Make<Button>(name));
            foreach (var name in new[] { "headEventTrigger", "torsoEventTrigger", "legsEventTrigger" })
                Set(game, name, ui[name] = Make<EventTrigger>(name));
            WithTutorial(game);
            // Raising StartSelectionProcessAction opens the mini-game; the first swipe test checks
            // that the panel is active.
            GameManager.StartSelectionProcessAction?.Invoke(new GameObject("AssemblyMachine").transform);
        }

        /// <summary>
        /// Sends only a pointer-down and a pointer-up with the given positions to the chosen strip,
        /// which is the head strip unless _strip names another.
        /// </summary>
        private void SwipeHead(Vector2 _from, Vector2 _to, string _strip = "headEventTrigger")
        {
            var strip = (EventTrigger)ui[_strip];
            strip.OnPointerDown(new PointerEventData(null) { position = _from });
            strip.OnPointerUp(new PointerEventData(null) { position = _to });
        }

        private static (Image red, Image blue, Material gray) BuildTower()
        {
            var tower = Add<RotaryCylindersTower>(Off("Tower"), "cylindersBlock", new GameObject("Block").transform, "grayScaleMaterial", new Material((Shader)null));
            // RotaryCylinder is a non-public nested type, so it is created through reflection with
            // nonPublic set to true.
            var cylinderType = typeof(RotaryCylindersTower).GetNestedType("RotaryCylinder", BindingFlags.NonPublic);
            var icons = new Dictionary<string, Image>();
            foreach (var part in new[] { "legsCylinder", "torsoCylinder", "headCylinder" })
            {
                var cylinder = Set(Activator.CreateInstance(cylinderType, true), "CylinderTransform", new GameObject(part).transform);
                foreach (var icon in new[] { "Red", "RedGS", "Blue", "BlueGS", "Green", "GreenGS" })
                    Set(cylinder, $"Toy{icon}PartIcon", icons[icon] = Make<Image>(icon));
                Set(tower, part, cylinder);
            }
            tower.gameObject.SetActive(true);
            return (icons["Red"], icons["Blue"], Get<Material>(tower, "grayScaleMaterial"));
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

            // Both swipes move 200 pixels up and 10 to the side; the first goes to the torso strip
            // and the second to the head strip.
            SwipeHead(new Vector2(100f, 100f), new Vector2(110f, 300f), "torsoEventTrigger");
            SwipeHead(new Vector2(100f, 100f), new Vector2(110f, 300f));

            // The torso-strip swipe reports all three parts at 13, and the head-strip swipe
            // reports Head14 with torso and legs unchanged.
            Assert.Equal(new[] { (ResourceType.Head13, ResourceType.Torso13, ResourceType.Legs13), (ResourceType.Head14, ResourceType.Torso13, ResourceType.Legs13) }, swiped);
            // The head cylinder's red icon is set to the gray material, while its blue icon keeps
            // its own.
            Assert.Same(gray, red.material);
            Assert.NotSame(gray, blue.material);
            Assert.True(gameAnimator.GetBool("IsTop"));
        }

        [Fact]
        public void ShortOrSidewaysSwipeIsIgnored()
        {
            StartLevel(0);
            var swiped = 0;
            GameManager.SwipeAction += (_head, _torso, _legs) => swiped++;
            BuildProductionGame();

            // One move goes 40 pixels up, with minimalDistance set to 50. The other moves 300
            // pixels sideways and only 20 up.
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

            // A left click at the start leaves the head at Head13, and assembly hands that toy on.
            Click("headLeftButton");
            Click("assemblyButton");
            // Three right clicks take the head from Head13 to Head15, where the second toy shows
            // it stopped.
            for (var click = 0; click < 3; click++)
                Click("headRightButton");
            Click("torsoRightButton");
            Click("assemblyButton");

            Assert.Equal(new[]
            {
                (ResourceType.Head13, ResourceType.Torso13, ResourceType.Legs13),
                (ResourceType.Head15, ResourceType.Torso13, ResourceType.Legs13)
            }, toys);
            // Each assembly finishes the mini-game once, and the panel is hidden afterwards.
            Assert.Equal(2, finished);
            Assert.False(panelContainer.activeSelf);
        }

        [Fact]
        public void FinishedStepSavesNextIndexAndAnnouncesIt()
        {
            StartLevel(0);
            Assert.Equal(TutorialType.CollectStuffing, tutorialSystem.ActiveTutorialStep.GetTutorialType);
            // Step 0 has NeedPlayerReference set, so its target is the player storage's transform.
            Assert.Same(playerStorage.transform, tutorialSystem.ActiveTutorialStep.TutorialTarget);

            // Checking a type that is not the active step leaves the saved index at 0.
            tutorialSystem.CheckTutorialStep(TutorialType.OrderToyEnd);
            Assert.Equal(0, playerStorage.GetTutorialIndex());

            tutorialSystem.CheckTutorialStep(TutorialType.CollectStuffing);

            Assert.Equal(1, playerStorage.GetTutorialIndex());
            // Level start announced None first; finishing step 0 then announced step 1's type.
            Assert.Equal(new[] { TutorialType.None, TutorialType.DeliverToFirstMachine }, announced);
            Assert.Equal("step 1", tutorialSystem.GetTutorialStorage.LastMessage);
        }

        [Fact]
        public void LevelStartResumesAtSavedStep()
        {
            // Index 5 gives step 5, whose type is the cast of 6.
            StartLevel(5);

            Assert.Equal(5, tutorialSystem.TutorialIndex);
            Assert.Equal(TutorialType.CollectPartsFromSecondMachine, tutorialSystem.ActiveTutorialStep.GetTutorialType);
            Assert.Equal(new[] { TutorialType.None, TutorialType.CollectPartsFromSecondMachine }, announced);
        }

        [Fact]
        public void CompletedTutorialStartsNoStepAndAFullCargoAsksNone()
        {
            // An index of 13 equals the step count, so level start makes no step active and
            // announces nothing, not even None.
            StartLevel(13);
            Assert.Null(tutorialSystem.ActiveTutorialStep);
            Assert.Empty(announced);

            var panel = UiTests.MakeGamePanel();
            WithTutorial(panel);
            // With no active step, reporting resources shows the panel's clearCargo button.
            GameManager.HaveResourcesAction();
            Assert.True(Get<Button>(panel, "clearCargo").gameObject.activeSelf);
        }

        [Fact]
        public void CalculateBuyersStepTellsTheVisitors()
        {
            var calculations = 0;
            // The counter is subscribed before StartLevel because step 7's announcement at level
            // start is what raises CalculateBuyersAction.
            GameManager.CalculateBuyersAction += () => calculations++;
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

            // Closing the tutorial on step 12, the last one, raises TutorialCompleteAction once,
            // saves index 13 and marks the tutorial passed.
            tutorialSystem.CloseTutorial();

            Assert.Equal(1, completed);
            Assert.Equal(13, playerStorage.GetTutorialIndex());
            Assert.True(playerStorage.IsTutorialPassed);
        }

        [Fact]
        public void PopupStepCompletesWhenPopupCloses()
        {
            // Resumes at step 3 and makes that same step complete by popup.
            StartLevel(3, 3);
            var popup = Add<ForestPopup>(Off("ForestPopup"), "popupContainer", new GameObject("PopupContainer"), "okButton", Make<Button>("Ok"));
            foreach (var icon in new[] { "animal", "carcass", "meat" })
                Set(popup, icon + "Icon", Make<Image>(icon), icon + "Sprites", new List<Sprite> { new Sprite() });
            WithTutorial(popup);
            // Activating the popup alone does not advance the index.
            Assert.Equal(3, playerStorage.GetTutorialIndex());

            // Deactivating the popup completes step 3, so the saved index becomes 4 and the next
            // step becomes active.
            popup.gameObject.SetActive(false);

            Assert.Equal(4, playerStorage.GetTutorialIndex());
            Assert.Equal(TutorialType.CollectPartsFromFirstMachine, tutorialSystem.ActiveTutorialStep.GetTutorialType);
        }
    }
}
