/*
 * Tests the game's UI behaviour by building objects in code instead of loading a scene, then
 * driving buttons, toggles, triggers, events and time and checking what ends up visible or saved.
 * Wire, MakeGamePanel, MakePanel and MakeSkillCard fill a component's non-public fields with child
 * objects so its own start-up code can run. Every test reads and writes those fields by name
 * through the shared TestKit helpers (Make, Set, Get, Run, Reset). The constructor resets that
 * shared state first, so no test depends on another's leftovers.
 */
using System.Collections.Generic;
using System.Reflection;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.UserInterface.UIGradient;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class UiTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every fact, so Reset runs once before each
        /// test.
        /// </summary>
        public UiTests() => Reset();

        // As the scene would: each named field gets a child object with a component of the field's type.
        private static void Wire(Component _target, params string[] _names)
        {
            foreach (var name in _names)
            {
                // The field's declared type decides what is stored: a Transform field gets the
                // child's own transform, a TMP_Text field gets a TextMeshProUGUI because TMP_Text
                // is abstract and can't be added, and any other type is added as a component of
                // that exact type.
                var type = Field(_target.GetType(), name).FieldType;
                var child = new GameObject(name);
                // Passing false keeps the child's local position rather than its world position
                // when it is reparented.
                child.transform.SetParent(_target.transform, false);
                Set(_target, name, type == typeof(Transform) ? child.transform
                    : child.AddComponent(type == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : type));
            }
        }

        internal static GamePanelController MakeGamePanel(Transform _parent = null)
        {
            var panel = Make<GamePanelController>("GamePanel", _parent, false);
            Wire(panel, "panelContainer", "interfaceContainer", "moveTutorial", "handTutorial", "infoContainer", "clearCargo",
                "settingsButton", "closeSettingsButton", "musicTogle", "soundTogle", "vibrationTogle", "settingsPanel",
                "settingsContainer", "backgroundImage", "infoText");
            // The panel is only switched on after all fields are set, so its Awake and OnEnable
            // see every wired reference.
            panel.gameObject.SetActive(true);
            return panel;
        }

        [Fact]
        public void SettingsTogglesAreSavedAndReadBackWhenTheSettingsOpenAgain()
        {
            var panel = MakeGamePanel();

            // The settings panel is opened before the toggles change, and closing it is the step
            // that writes the values to PlayerPrefs.
            Get<Button>(panel, "settingsButton").onClick.Invoke();
            Get<Toggle>(panel, "musicTogle").isOn = false;
            Get<Toggle>(panel, "vibrationTogle").isOn = true;
            Get<Button>(panel, "closeSettingsButton").onClick.Invoke();

            Assert.Equal(0, PlayerPrefs.GetInt("Music"));
            Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));

            // A restart: the saved file is read again and a new panel opens its settings.
            Reset(Application.persistentDataPath);
            var reopened = MakeGamePanel();
            Get<Button>(reopened, "settingsButton").onClick.Invoke();

            Assert.False(Get<Toggle>(reopened, "musicTogle").isOn);
            // Sound was never touched, so its default of on must come back after the reload.
            Assert.True(Get<Toggle>(reopened, "soundTogle").isOn);
            Assert.True(Get<Toggle>(reopened, "vibrationTogle").isOn);
        }

        [Fact]
        public void SettingsDefaultToMusicAndSoundOnAndVibrationOffWhenNothingIsSaved()
        {
            var panel = MakeGamePanel();

            Assert.True(Get<Toggle>(panel, "musicTogle").isOn);
            Assert.True(Get<Toggle>(panel, "soundTogle").isOn);
            Assert.False(Get<Toggle>(panel, "vibrationTogle").isOn);
        }

        [Fact]
        public void InfoGoesToTheLivePanelOnceAnEarlierOneIsDestroyed()
        {
            // Unity defers Destroy to the end of the frame, so the short Run lets the first panel
            // actually go away before the second one is made.
            Object.Destroy(MakeGamePanel().gameObject);
            Run(0.02f);
            var panel = MakeGamePanel();

            GamePanelController.ShowInfoAction(InfoType.TextInfo, "Cargo is full");

            Assert.Equal("Cargo is full", Get<TMP_Text>(panel, "infoText").text);
            // Exactly one handler must be left on the static ShowInfoAction delegate, which means
            // the destroyed panel removed its own subscription.
            Assert.Single(GamePanelController.ShowInfoAction.GetInvocationList());
        }

        private static T MakePanel<T>(Transform _parent, UIPanelType _type) where T : Component
        {
            var panel = Make<T>(typeof(T).Name, _parent);
            Set(panel, "uiPanelType", _type);
            Wire(panel, "panelContainer");
            // GetField on typeof(T) with NonPublic finds only private fields declared on T itself,
            // so a closeButton inherited from a base class is not wired here.
            if (typeof(T).GetField("closeButton", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                Wire(panel, "closeButton");
            return panel;
        }

        /// <summary>
        /// A panel counts as shown when its panelContainer child is active, not when the panel
        /// object itself is.
        /// </summary>
        private static bool Shown(Component _panel) => Get<Transform>(_panel, "panelContainer").gameObject.activeSelf;

        [Fact]
        public void PanelShownAloneHidesTheOthersAndTheJoystick()
        {
            var handler = Make<UIHandler>("UIHandler", null, false);
            var ui = handler.gameObject;
            var upgrade = MakePanel<UpgradePanel>(ui.transform, UIPanelType.Upgrade);
            var employment = MakePanel<EmploymentPanel>(ui.transform, UIPanelType.Employment);
            var main = MakePanel<MainPanelController>(ui.transform, UIPanelType.Main);
            // The game panel gets its type after construction, because MakeGamePanel doesn't set
            // one.
            var game = Set(MakeGamePanel(ui.transform), "uiPanelType", UIPanelType.Game);
            var joyPanel = MakeJoyPanel(ui.transform);
            joyPanel.gameObject.SetActive(true);
            ui.SetActive(true);
            Run(0.02f);

            main.Hide();
            handler.ShowPanel(UIPanelType.Employment);
            // Opening the employment panel leaves the joystick canvas enabled, unlike the upgrade
            // panel checked below.
            Assert.True(Get<Canvas>(joyPanel, "joyCanvas").enabled);
            Assert.True(Shown(employment));

            // The upgrade point's zone opens the panel once the tutorial's upgrade step turns it on.
            var hero = Make<PlayerStorage>("PlayerStorage");
            var point = Make<UpgradePointController>("UpgradePoint", null, false);
            var zone = Set(Make<ActivatorZone>("Zone", point.transform), "zoneView", new GameObject("View"));
            var tutorial = Make<TutorialSystem>("TutorialSystem", null, false);
            Set(point, "activator", zone, "playerStorage", hero, "tutorialSystem", tutorial);
            point.gameObject.SetActive(true);
            // The hero entering the zone before any tutorial step has started must not open the
            // upgrade panel.
            zone.SendMessage("OnTriggerEnter", HeroCollider(hero));
            Assert.False(Shown(upgrade));
            // Starting the UpgradeSkill step is what lets the next entry into the zone open the
            // panel.
            tutorial.StartTutorialStepAction(TutorialType.UpgradeSkill);
            zone.SendMessage("OnTriggerEnter", HeroCollider(hero));

            Assert.True(Shown(upgrade));
            Assert.False(Shown(employment));
            Assert.False(Shown(game));
            // Opening the upgrade panel hides every other panel checked here and disables the
            // joystick canvas.
            Assert.False(Get<Canvas>(joyPanel, "joyCanvas").enabled);

            Get<Button>(upgrade, "closeButton").onClick.Invoke();
            Assert.False(Shown(upgrade));
            // Closing the upgrade panel brings back the game panel and re-enables the joystick.
            Assert.True(Shown(game));
            Assert.True(Get<Canvas>(joyPanel, "joyCanvas").enabled);
        }

        // A card for a technology priced 100 a level, worth 5 a level.
        private static SkillViewer MakeSkillCard(int _money, int _maxLevel, out PlayerStorage _storage)
        {
            _storage = Make<PlayerStorage>("PlayerStorage");
            _storage.AddResource(ResourceType.Money, _money);

            // The value curve rises linearly from 0 at level 0 to 50 at level 10, so each level
            // adds 5, and the cost curve stays flat at 100.
            var technologies = Technologies(Technology(TechnologyType.CargoSize, new AnimationCurve(new Keyframe(0, 0), new Keyframe(10, 50)),
                "TechnologyIcons", new List<Sprite> { null }, "MaximumTechnologyLevel", _maxLevel, "GetSkillCurrency", ResourceType.Money,
                "skillCostCurve", new AnimationCurve(new Keyframe(0, 100), new Keyframe(10, 100))));
            // The game storage's levels unit is given one empty tutorial storage so the card has
            // tutorial data to read.
            var levels = Set(new LevelsUnit(), "Tutorials", new List<TutorialStorage> { ScriptableObject.CreateInstance<TutorialStorage>() });
            var gameStorage = Set(ScriptableObject.CreateInstance<GameStorage>(), "levelsUnit", levels);

            var card = Make<SkillViewer>("SkillViewer", null, false);
            card.viewerTechnologyType = TechnologyType.CargoSize;
            Set(card, "playerStorage", _storage, "technologyStorage", technologies, "gameStorage", gameStorage);
            Wire(card, "techName", "techIcon", "techLevel", "presentValue", "additionalValue", "descriptionText",
                "actionButton", "maxButton", "handTutorial", "resViewer");
            var price = Get<TechResourceViewer>(card, "resViewer");
            Set(price, "playerStorage", _storage, "resourcesStorageSo", Catalogue());
            Wire(price, "viewerText", "viewerIcon", "viewerBackground");
            // The card's TutorialSystem comes from this container, and Activate returns the card
            // once it is set up.
            var container = new DiContainer();
            container.Bind<TutorialSystem>().FromInstance(Make<TutorialSystem>("TutorialSystem", null, false));
            return Activate(container, card);
        }

        [Fact]
        public void UpgradeBoughtWithEnoughMoneyRaisesTheLevelAndTakesThePrice()
        {
            var card = MakeSkillCard(150, 5, out var storage);
            // At level 0 the price label reads 100.
            Assert.Equal("100", Get<TMP_Text>(Get<TechResourceViewer>(card, "resViewer"), "viewerText").text);

            Get<Button>(card, "actionButton").onClick.Invoke();

            // Worked example: 150 money minus the price of 100 leaves 50, and level 1 on the value
            // curve gives 5, shown as "+5%". The next price then reads 200.
            Assert.Equal(1, storage.GetTechnology(TechnologyType.CargoSize).TechnologyLevel);
            Assert.Equal(50, storage.GetResourceCount(ResourceType.Money));
            Assert.Equal("+5%", Get<TMP_Text>(card, "presentValue").text);
            Assert.Equal("200", Get<TMP_Text>(Get<TechResourceViewer>(card, "resViewer"), "viewerText").text);
        }

        [Fact]
        public void UpgradeIsRefusedWithoutEnoughMoney()
        {
            // 50 money is below the price of 100, so the click must change neither the level nor
            // the money.
            var card = MakeSkillCard(50, 5, out var storage);

            Get<Button>(card, "actionButton").onClick.Invoke();

            Assert.Equal(0, storage.GetTechnology(TechnologyType.CargoSize).TechnologyLevel);
            Assert.Equal(50, storage.GetResourceCount(ResourceType.Money));
        }

        [Fact]
        public void LastLevelShowsTheMaxMarkerInsteadOfTheButton()
        {
            // With the maximum set to 2, one purchase from level 0 already puts the card at its
            // last level.
            var card = MakeSkillCard(1000, 2, out _);
            var button = Get<Button>(card, "actionButton");
            Assert.True(button.gameObject.activeSelf);

            button.onClick.Invoke();

            Assert.False(button.gameObject.activeSelf);
            Assert.True(Get<Transform>(card, "maxButton").gameObject.activeSelf);
        }

        [Fact]
        public void LevelProgressShowsARoundedPercentage()
        {
            var progress = Make<LevelProgress>("LevelProgress", null, false);
            Wire(progress, "levelSlider", "progressText");
            progress.gameObject.SetActive(true);

            // The event is raised with 0.456 as the progress fraction.
            EventBus.RaiseEvent<EventBus.EventProgressLevel>(_callBack => _callBack(0.456f));

            // 0.456 becomes 45.6 per cent and is rounded to 46, written with a space before the
            // sign.
            Assert.Equal("46 %", Get<TMP_Text>(progress, "progressText").text);
        }

        [Fact]
        public void TwoColourGradientGivesEachCornerOfAQuadItsColour()
        {
            var image = Make<Image>("Image");
            image.rectTransform.sizeDelta = new Vector2(100, 50);
            var gradient = image.gameObject.AddComponent<UIGradient>();
            var mesh = new VertexHelper();
            // The corners of the centred 100x50 rect go in the order bottom-left, top-left,
            // top-right, bottom-right, which sets the vertex indices read back below.
            foreach (var corner in new[] { new Vector3(-50, -25), new Vector3(-50, 25), new Vector3(50, 25), new Vector3(50, -25) })
                mesh.AddVert(corner, Color.white, Vector4.zero);

            gradient.ModifyMesh(mesh);

            var vertex = new UIVertex();
            var colours = new Color[4];
            for (int i = 0; i < 4; i++)
            {
                mesh.PopulateUIVertex(ref vertex, i);
                colours[i] = vertex.color;
            }
            // With default settings the two left corners get blue and the two right corners get
            // red.
            Assert.Equal(new[] { Color.blue, Color.blue, Color.red, Color.red }, colours);

            // Keeping the ratio, 45° on a 200x50 rect leans as a 45° line on screen: color2 top-left, color1 bottom-right.
            Set(gradient, "angle", 45f, "ignoreRatio", false);
            image.rectTransform.sizeDelta = new Vector2(200, 50);
            // Only two vertices are used here, at the top-left and bottom-right corners of the new
            // 200x50 rect, so each check reads a single end of the leaning gradient.
            mesh.Clear();
            mesh.AddVert(new Vector3(-100, 25), Color.white, Vector4.zero);
            mesh.AddVert(new Vector3(100, -25), Color.white, Vector4.zero);
            gradient.ModifyMesh(mesh);
            mesh.PopulateUIVertex(ref vertex, 0);
            Assert.True(vertex.color.b > vertex.color.r);
            mesh.PopulateUIVertex(ref vertex, 1);
            Assert.True(vertex.color.r > vertex.color.b);
        }

        [Fact]
        public void ParticleIsFreedAfterItsLifetime()
        {
            var prefab = Make<ParticleObject>("Particle", Off("Prefabs").transform);
            prefab.gameObject.AddComponent<ParticleSystemRenderer>();
            var system = prefab.gameObject.AddComponent<ParticleSystem>();
            var main = system.main;
            // A duration of 1 and a start lifetime of 2 add up to 3 seconds, which falls between
            // the two checks at 2.5 and 3.5 seconds.
            main.duration = 1;
            main.startLifetime = 2;
            Set(prefab, "GetParticleType", ParticleType.Step, "particleEffect", system);
            var pool = Make<ParticlePool>("ParticlePool");
            Set(pool, "particlePrefabs", new List<ParticleObject> { prefab });

            pool.PopParticle(Vector3.one);
            // The pool places the particle it pops under itself, which is why it can be found
            // among the pool's children.
            var particle = pool.GetComponentInChildren<ParticleObject>();
            Run(2.5f);
            Assert.True(particle.IsBusy);
            Run(1f);

            Assert.False(particle.IsBusy);
            // The freed particle is used again for the second pop, so the pool still holds a
            // single particle object.
            pool.PopParticle(Vector3.zero);
            Assert.Single(pool.GetComponentsInChildren<ParticleObject>());
        }
    }
}
