using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Additional.Joystick_Pack.Scripts.Joysticks;
using Cinemachine;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// What the tests share: a clean world, scene objects built as the scenes hold them, frames.
    /// </summary>
    internal static class TestKit
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A new world with nothing left of earlier tests: the host drops objects without
        /// OnDisable, so the game's static events, the event bus and UIHandler.Instance would keep
        /// them. The profile and settings are saved under the given path, or a new one.
        /// </summary>
        internal static string Reset(string _savePath = null)
        {
            EngineHost.Reset();
            UnityEngine.Random.InitState(0);
            Application.persistentDataPath = _savePath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    foreach (FieldInfo field in type.GetFields(Static))
                        if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
                            field.SetValue(null, null);
            ((IDictionary)typeof(EventBus).GetField("handlers", Static).GetValue(null)).Clear();
            Field(typeof(UIHandler), "Instance", Static).SetValue(null, null);
            GameManager.CompleteSpecial();
            return Application.persistentDataPath;
        }

        internal static FieldInfo Field(Type _type, string _name, BindingFlags _flags = Instance)
        {
            for (Type type = _type; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(_name, _flags) ?? type.GetField("<" + _name + ">k__BackingField", _flags);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(_type.Name, _name);
        }

        /// <summary>
        /// Fills serialized fields (or their backing fields) as a scene file would, in name, value pairs.
        /// </summary>
        internal static T Set<T>(T _target, params object[] _pairs)
        {
            for (int i = 0; i < _pairs.Length; i += 2)
                Field(_target.GetType(), (string)_pairs[i]).SetValue(_target, _pairs[i + 1]);
            return _target;
        }

        internal static T Get<T>(object _target, string _name) => (T)Field(_target.GetType(), _name).GetValue(_target);

        /// <summary>
        /// A component with its serialized fields; lists left out are empty, as Unity loads them.
        /// </summary>
        internal static T Add<T>(GameObject _gameObject, params object[] _pairs) where T : Component
        {
            T component = _gameObject.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(Instance))
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            return Set(component, _pairs);
        }

        internal static GameObject Off(string _name, Transform _parent = null)
        {
            var gameObject = new GameObject(_name);
            gameObject.SetActive(false);
            gameObject.transform.SetParent(_parent, false);
            return gameObject;
        }

        internal static T Make<T>(string _name, Transform _parent = null, bool _active = true) where T : Component
        {
            GameObject gameObject = Off(_name, _parent);
            gameObject.SetActive(_active);
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Injects a scene object, turns it on and binds it for the objects injected after it.
        /// </summary>
        internal static T Activate<T>(DiContainer _container, T _component) where T : Component
        {
            _container.Inject(_component);
            _component.gameObject.SetActive(true);
            _container.Bind<T>().FromInstance(_component);
            return _component;
        }

        internal static void Run(float _seconds)
        {
            for (int frame = Mathf.RoundToInt(_seconds / 0.02f); frame > 0; frame--)
                EngineHost.Tick(0.02f);
        }

        internal static TechnologyStorage Technologies(params TechnologyUnit[] _units) =>
            Set(ScriptableObject.CreateInstance<TechnologyStorage>(), "technologies", new List<TechnologyUnit>(_units));

        internal static TechnologyUnit Technology(TechnologyType _type, AnimationCurve _values, params object[] _pairs) =>
            Set(Set(new TechnologyUnit(), "GetTechnologyType", _type, "skillValueCurve", _values), _pairs);

        internal static CameraController MakeCamera(Transform _parent = null)
        {
            GameObject root = Off("Camera", _parent);
            var camera = Add<CameraController>(root, "GetMainCamera", root.AddComponent<Camera>(), "showTargetTime", 1f);
            foreach (string name in new[] { "playerCamera", "otherUnitCamera", "productionTableCamera" })
                Set(camera, name, Make<CinemachineVirtualCamera>(name, root.transform));
            Make<CinemachineBrain>("Brain", root.transform);
            root.SetActive(true);
            return camera;
        }

        /// <summary>
        /// The joystick panel, off until it is injected: canvas, images and a floating joystick.
        /// </summary>
        internal static JoyPanelController MakeJoyPanel(Transform _parent = null)
        {
            GameObject panel = Off("JoyPanel", _parent);
            var joystick = Make<FloatingJoystick>("Joystick", panel.transform);
            var background = Make<RectTransform>("Background", joystick.transform);
            background.sizeDelta = new Vector2(200f, 200f);
            Set(joystick, "background", background, "handle", Make<RectTransform>("Handle", background));
            return Add<JoyPanelController>(panel, "joyCanvas", panel.AddComponent<Canvas>(), "joyImage", Make<Image>("JoyImage", panel.transform),
                "canvasImage", Make<Image>("CanvasImage", panel.transform));
        }

        /// <summary>
        /// The hero prefab, off: body and tower animators, a catcher holding the cargo target, one
        /// case template per item type (kept under _parent).
        /// </summary>
        internal static HeroController MakeHero(PlayerStorage _player, TutorialStorage _tutorial, TechnologyStorage _technologies, Transform _parent = null)
        {
            GameObject hero = Off("Hero", _parent);
            var body = Make<Animator>("Body", hero.transform);
            var tower = Make<Animator>("Tower", hero.transform);
            var templates = new List<StorageUnit>();
            foreach (ItemType itemType in new[] { ItemType.head, ItemType.torso, ItemType.legs, ItemType.cargo, ItemType.resource })
                templates.Add(Set(Make<StorageUnit>("Case", _parent, false), "Type", itemType));
            return Add<HeroController>(hero, "playerStorage", _player, "tutorialStorage", _tutorial, "technologyStorage", _technologies,
                "characterController", hero.AddComponent<CharacterController>(), "targeter", Make<Transform>("Targeter", hero.transform),
                "heroBody", body.transform, "heroAnimatorController", Add<HeroAnimationController>(body.gameObject, "heroAnimator", body, "ShotPosition", body.transform),
                "cargoTowerController", Add<CargoTowerController>(tower.gameObject, "towerAnimator", tower, "unitTemplates", templates, "catchTime", 0.5f,
                    "cargoTarget", Make<Transform>("CargoTarget", Make<Animator>("Catcher", hero.transform).transform)),
                "itemSelector", Add<ItemSelector>(body.gameObject), "changeResDelay", 0.5f);
        }

        /// <summary>
        /// The collider the physics hands a trigger when the player's hero walks in.
        /// </summary>
        internal static CharacterController HeroCollider(PlayerStorage _player) =>
            Add<HeroController>(Off("Hero"), "playerStorage", _player).gameObject.AddComponent<CharacterController>();

        /// <summary>
        /// The resource catalogue: every resource type in enum order, each with a mover prefab (the
        /// coin's also carries money).
        /// </summary>
        internal static ResourcesStorage Catalogue()
        {
            var resources = new List<Resource>();
            foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
            {
                var mover = Add<ResourceMover>(Off(type + "Prefab"), "moveDuration", 1f);
                if (type == ResourceType.Money)
                    mover.gameObject.AddComponent<MoneyCarry>();
                resources.Add(Set(new Resource(), "GetResourceType", type, "ConcreteResourceMover", mover));
            }
            return Set(ScriptableObject.CreateInstance<ResourcesStorage>(), "resources", resources);
        }

        /// <summary>
        /// A pool as the base scene holds it, injected and on.
        /// </summary>
        internal static ResourcesPool MakePool(DiContainer _container) => Activate(_container,
            Add<ResourcesPool>(Off("ResourcesPool"), "resourcesStorage", Catalogue(), "resourcesContainer", new GameObject("Container").transform));

        /// <summary>
        /// A storage case showing a body of the given type, or a toy of two heads, a torso and legs.
        /// </summary>
        internal static StorageUnit MakeUnit(string _name, ResourceType _bodyType)
        {
            var unit = Make<StorageUnit>(_name);
            Type bodyType = typeof(StorageUnitVariant).GetNestedType("UnitBody", BindingFlags.NonPublic);
            var bodies = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(bodyType));
            bodies.Add(Set(Activator.CreateInstance(bodyType), "GetResourceType", _bodyType, "ItemObject", Make<Transform>("Body", unit.transform).gameObject));
            Transform toy = Make<Transform>("Toy", unit.transform);
            return Set(unit, "unitVariant", Add<StorageUnitVariant>(unit.gameObject, "bodies", bodies, "toyBody", toy, "headTorsoPosition", 0.7f,
                "heads", new List<Transform> { Make<Transform>("RedHead", toy), Make<Transform>("GreenHead", toy) },
                "torsos", new List<Transform> { Make<Transform>("RedBody", toy) }, "legs", new List<Transform> { Make<Transform>("RedLegs", toy) }));
        }

        /// <summary>
        /// A storage with its zone and viewer, off until it is injected.
        /// </summary>
        internal static StorageController MakeStorage(PlayerStorage _player, TechnologyStorage _technologies, int _capacity, params ResourceType[] _resources)
        {
            GameObject host = Off("Storage");
            var zone = Add<ActivatorZone>(new GameObject("Zone"), "zoneView", new GameObject("View"));
            var viewer = Add<StorageViewer>(new GameObject("Viewer"), "mainCounterText", Make<TextMeshProUGUI>("Main"));
            return Add<StorageController>(host, "playerStorage", _player, "technologyStorage", _technologies,
                "storageResources", new List<ResourceType>(_resources), "storageCapacity", _capacity, "unitPrefab", MakeUnit("UnitPrefab", ResourceType.RedMaterial),
                "startingPosition", host.transform, "activatorZone", zone, "storageViewer", viewer);
        }
    }
}
