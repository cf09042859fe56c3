using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Additional.Joystick_Pack.Scripts.Joysticks;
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

namespace Game.Tests
{
    public class UiTests
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static FieldInfo Field(object _target, string _name)
        {
            for (var type = _target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(_name, Flags) ?? type.GetField("<" + _name + ">k__BackingField", Flags);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(_target.GetType().Name, _name);
        }

        private static void Set(object _target, params object[] _namesAndValues)
        {
            for (int i = 0; i < _namesAndValues.Length; i += 2)
                Field(_target, (string)_namesAndValues[i]).SetValue(_target, _namesAndValues[i + 1]);
        }

        private static T Get<T>(object _target, string _name) => (T)Field(_target, _name).GetValue(_target);

        // As the scene would: each named field gets a child object with a component of the field's type.
        private static void Wire(Component _target, params string[] _names)
        {
            foreach (var name in _names)
            {
                var type = Field(_target, name).FieldType;
                var child = new GameObject(name);
                child.transform.SetParent(_target.transform, false);
                Set(_target, name, type == typeof(Transform) ? child.transform
                    : child.AddComponent(type == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : type));
            }
        }

        private static T Make<T>(Transform _parent = null, bool _active = true) where T : Component
        {
            var gameObject = new GameObject(typeof(T).Name);
            gameObject.SetActive(_active);
            gameObject.transform.SetParent(_parent, false);
            return gameObject.AddComponent<T>();
        }

        private static GamePanelController MakeGamePanel()
        {
            var panel = Make<GamePanelController>(null, false);
            Wire(panel, "panelContainer", "interfaceContainer", "moveTutorial", "handTutorial", "infoContainer", "clearCargo",
                "settingsButton", "closeSettingsButton", "musicTogle", "soundTogle", "vibrationTogle", "settingsPanel",
                "settingsContainer", "backgroundImage", "infoText");
            panel.gameObject.SetActive(true);
            return panel;
        }

        [Fact]
        public void SettingsTogglesAreSavedAndReadBackWhenTheSettingsOpenAgain()
        {
            UnityEngine.EngineHost.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var panel = MakeGamePanel();

            Get<Button>(panel, "settingsButton").onClick.Invoke();
            Get<Toggle>(panel, "musicTogle").isOn = false;
            Get<Toggle>(panel, "vibrationTogle").isOn = true;
            Get<Button>(panel, "closeSettingsButton").onClick.Invoke();

            Assert.Equal(0, PlayerPrefs.GetInt("Music"));
            Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));

            // A restart: the saved file is read again and a new panel opens its settings.
            UnityEngine.EngineHost.Reset();
            var reopened = MakeGamePanel();
            Get<Button>(reopened, "settingsButton").onClick.Invoke();

            Assert.False(Get<Toggle>(reopened, "musicTogle").isOn);
            Assert.True(Get<Toggle>(reopened, "soundTogle").isOn);
            Assert.True(Get<Toggle>(reopened, "vibrationTogle").isOn);
        }

        [Fact]
        public void SettingsDefaultToMusicAndSoundOnAndVibrationOffWhenNothingIsSaved()
        {
            UnityEngine.EngineHost.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var panel = MakeGamePanel();

            Assert.True(Get<Toggle>(panel, "musicTogle").isOn);
            Assert.True(Get<Toggle>(panel, "soundTogle").isOn);
            Assert.False(Get<Toggle>(panel, "vibrationTogle").isOn);
        }

        private static T MakePanel<T>(Transform _parent, UIPanelType _type) where T : Component
        {
            var panel = Make<T>(_parent);
            Set(panel, "uiPanelType", _type);
            Wire(panel, "panelContainer");
            if (panel.GetType().GetField("closeButton", Flags) != null)
                Wire(panel, "closeButton");
            return panel;
        }

        private static bool Shown(Component _panel) => Get<Transform>(_panel, "panelContainer").gameObject.activeSelf;

        [Fact]
        public void PanelShownAloneHidesTheOthersAndTheJoystick()
        {
            UnityEngine.EngineHost.Reset();
            var handler = Make<UIHandler>(null, false);
            var ui = handler.gameObject;
            var upgrade = MakePanel<UpgradePanel>(ui.transform, UIPanelType.Upgrade);
            var employment = MakePanel<EmploymentPanel>(ui.transform, UIPanelType.Employment);
            var main = MakePanel<MainPanelController>(ui.transform, UIPanelType.Main);
            var joyPanel = Make<JoyPanelController>(ui.transform);
            Wire(joyPanel, "joyCanvas", "joyImage", "canvasImage");
            Wire(Make<FloatingJoystick>(joyPanel.transform), "background", "handle");
            ui.SetActive(true);
            EngineHost.Tick(0.02f);

            main.Hide();
            handler.ShowPanel(UIPanelType.Employment);
            Assert.True(Get<Canvas>(joyPanel, "joyCanvas").enabled);
            Assert.True(Shown(employment));

            // The upgrade point's zone opens the panel once the tutorial's upgrade step turns it on.
            var hero = Make<PlayerStorage>();
            var point = Make<UpgradePointController>(null, false);
            var zone = Make<ActivatorZone>(point.transform);
            Set(zone, "zoneView", new GameObject("View"));
            var tutorial = Make<TutorialSystem>(null, false);
            Set(point, "activator", zone, "playerStorage", hero, "tutorialSystem", tutorial);
            point.gameObject.SetActive(true);
            zone.SendMessage("OnTriggerEnter", hero.gameObject.AddComponent<CharacterController>());
            Assert.False(Shown(upgrade));
            tutorial.StartTutorialStepAction(TutorialType.UpgradeSkill);
            zone.SendMessage("OnTriggerEnter", hero.GetComponent<CharacterController>());

            Assert.True(Shown(upgrade));
            Assert.False(Shown(employment));
            Assert.False(Get<Canvas>(joyPanel, "joyCanvas").enabled);

            Get<Button>(upgrade, "closeButton").onClick.Invoke();
            Assert.False(Shown(upgrade));
            Assert.True(Get<Canvas>(joyPanel, "joyCanvas").enabled);
        }

        // A card for a technology priced 100 a level, worth 5 a level.
        private static SkillViewer MakeSkillCard(int _money, int _maxLevel, out PlayerStorage _storage)
        {
            Player.ChangeTechAction = null;
            _storage = Make<PlayerStorage>();
            _storage.AddResource(ResourceType.Money, _money);

            var unit = new TechnologyUnit();
            Set(unit, "GetTechnologyType", TechnologyType.CargoSize, "TechnologyIcons", new List<Sprite> { null },
                "MaximumTechnologyLevel", _maxLevel, "GetSkillCurrency", ResourceType.Money,
                "skillCostCurve", new AnimationCurve(new Keyframe(0, 100), new Keyframe(10, 100)),
                "skillValueCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(10, 50)));
            var technologies = ScriptableObject.CreateInstance<TechnologyStorage>();
            Set(technologies, "technologies", new List<TechnologyUnit> { unit });
            var levels = new LevelsUnit();
            Set(levels, "Tutorials", new List<TutorialStorage> { ScriptableObject.CreateInstance<TutorialStorage>() });
            var gameStorage = ScriptableObject.CreateInstance<GameStorage>();
            Set(gameStorage, "levelsUnit", levels);
            var money = new Resource();
            Set(money, "GetResourceType", ResourceType.Money);
            var resources = ScriptableObject.CreateInstance<ResourcesStorage>();
            Set(resources, "resources", new List<Resource> { money });

            var card = Make<SkillViewer>(null, false);
            card.viewerTechnologyType = TechnologyType.CargoSize;
            Set(card, "playerStorage", _storage, "technologyStorage", technologies, "gameStorage", gameStorage);
            Wire(card, "techName", "techIcon", "techLevel", "presentValue", "additionalValue", "descriptionText",
                "actionButton", "maxButton", "handTutorial", "resViewer");
            var price = Get<TechResourceViewer>(card, "resViewer");
            Set(price, "playerStorage", _storage, "resourcesStorageSo", resources);
            Wire(price, "viewerText", "viewerIcon", "viewerBackground");
            typeof(SkillViewer).GetMethod("Construct", Flags).Invoke(card, new object[] { Make<TutorialSystem>(null, false) });
            card.gameObject.SetActive(true);
            return card;
        }

        [Fact]
        public void UpgradeBoughtWithEnoughMoneyRaisesTheLevelAndTakesThePrice()
        {
            UnityEngine.EngineHost.Reset();
            var card = MakeSkillCard(150, 5, out var storage);
            Assert.Equal("100", Get<TMP_Text>(Get<TechResourceViewer>(card, "resViewer"), "viewerText").text);

            Get<Button>(card, "actionButton").onClick.Invoke();

            Assert.Equal(1, storage.GetTechnology(TechnologyType.CargoSize).TechnologyLevel);
            Assert.Equal(50, storage.GetResourceCount(ResourceType.Money));
            Assert.Equal("+5%", Get<TMP_Text>(card, "presentValue").text);
            Assert.Equal("200", Get<TMP_Text>(Get<TechResourceViewer>(card, "resViewer"), "viewerText").text);
        }

        [Fact]
        public void UpgradeIsRefusedWithoutEnoughMoney()
        {
            UnityEngine.EngineHost.Reset();
            var card = MakeSkillCard(50, 5, out var storage);

            Get<Button>(card, "actionButton").onClick.Invoke();

            Assert.Equal(0, storage.GetTechnology(TechnologyType.CargoSize).TechnologyLevel);
            Assert.Equal(50, storage.GetResourceCount(ResourceType.Money));
        }

        [Fact]
        public void LastLevelShowsTheMaxMarkerInsteadOfTheButton()
        {
            UnityEngine.EngineHost.Reset();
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
            UnityEngine.EngineHost.Reset();
            var progress = Make<LevelProgress>(null, false);
            Wire(progress, "levelSlider", "progressText");
            progress.gameObject.SetActive(true);

            EventBus.RaiseEvent<EventBus.EventProgressLevel>(_callBack => _callBack(0.456f));

            Assert.Equal("46 %", Get<TMP_Text>(progress, "progressText").text);
        }

        [Fact]
        public void TwoColourGradientGivesEachCornerOfAQuadItsColour()
        {
            UnityEngine.EngineHost.Reset();
            var image = Make<Image>();
            image.rectTransform.sizeDelta = new Vector2(100, 50);
            var gradient = image.gameObject.AddComponent<UIGradient>();
            var mesh = new VertexHelper();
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
            Assert.Equal(new[] { Color.blue, Color.blue, Color.red, Color.red }, colours);
        }

        [Fact]
        public void ParticleIsFreedAfterItsLifetime()
        {
            UnityEngine.EngineHost.Reset();
            var prefab = Make<ParticleObject>(Make<Transform>(null, false));
            prefab.gameObject.AddComponent<ParticleSystemRenderer>();
            var system = prefab.gameObject.AddComponent<ParticleSystem>();
            var main = system.main;
            main.duration = 1;
            main.startLifetime = 2;
            Set(prefab, "GetParticleType", ParticleType.Step, "particleEffect", system);
            var pool = Make<ParticlePool>();
            Set(pool, "particlePrefabs", new List<ParticleObject> { prefab });

            pool.PopParticle(Vector3.one);
            var particle = pool.GetComponentInChildren<ParticleObject>();
            for (int i = 0; i < 25; i++)
                EngineHost.Tick(0.1f);
            Assert.True(particle.IsBusy);
            for (int i = 0; i < 10; i++)
                EngineHost.Tick(0.1f);

            Assert.False(particle.IsBusy);
            pool.PopParticle(Vector3.zero);
            Assert.Single(pool.GetComponentsInChildren<ParticleObject>());
        }
    }
}
