using System;
using System.Collections.Generic;
using System.Reflection;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.VisitorCode;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class ShopTests
    {
        private static void Set(object _target, string _field, object _value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var type = _target.GetType();
            while (type.GetField(_field, flags) == null && type.GetField($"<{_field}>k__BackingField", flags) == null)
                type = type.BaseType ?? throw new MissingFieldException(_target.GetType().Name, _field);
            (type.GetField(_field, flags) ?? type.GetField($"<{_field}>k__BackingField", flags)).SetValue(_target, _value);
        }

        private static T Make<T>(string _name, Transform _parent = null, bool _active = true) where T : Component
        {
            var gameObject = new GameObject(_name);
            gameObject.SetActive(_active);
            gameObject.transform.SetParent(_parent, false);
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }

        private static void SetAll(object _target, params (string, object)[] _fields)
        {
            foreach (var (field, value) in _fields)
                Set(_target, field, value);
        }

        private static void Run(float _seconds)
        {
            for (float time = 0f; time < _seconds; time += 0.05f)
                EngineHost.Tick(0.05f);
        }

        private static PlayerStorage NewPlayer()
        {
            EngineHost.Reset();
            return Make<PlayerStorage>("Player");
        }

        [Fact]
        public void LockedItemOpensOnZoneCountAndProfileRecordsIt()
        {
            var player = NewPlayer();
            player.AddResource(ResourceType.Money, 7);
            var zone = Make<TakeZone>("Zone");
            Set(zone, "countDelay", 0.5f);
            var obstacle = new GameObject("Obstacle");
            var item = Make<ShopItemController>("Item", null, false);
            SetAll(item, ("playerStorage", player), ("thisItemType", ShopItemType.SecondShelf), ("blockItemType", ShopItemType.FirstShelf),
                ("openingCost", 5), ("itemOpeningZone", zone),
                ("obstacles", new List<GameObject> { obstacle }), ("inItemHiddenObjects", new List<GameObject>()),
                ("tutorialSystem", Make<TutorialSystem>("Tutorial", null, false)));
            item.gameObject.SetActive(true);
            Assert.False(zone.IsUnlocked);

            player.GetPlayer().AddShopItem(new HeroShopItem(ShopItemType.FirstShelf));
            zone.gameObject.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<CharacterController>());
            Run(0.6f);
            Assert.True(zone.IsUnlocked);
            Assert.False(player.IsAvailableItemType(ShopItemType.SecondShelf));

            Run(0.6f);
            Assert.True(player.IsAvailableItemType(ShopItemType.SecondShelf));
            Assert.Equal(2, player.GetResourceCount(ResourceType.Money));
            Assert.False(obstacle.activeSelf);
        }

        [Fact]
        public void RefrigeratorDoorOpensOnEnterClosesOnExit()
        {
            EngineHost.Reset();
            var fridge = Make<RefrigeratorController>("Fridge", null, false);
            var cover = Make<Transform>("Cover", fridge.transform);
            SetAll(fridge, ("refrigeratorCover", cover), ("openVector", new Vector3(0f, 90f, 0f)), ("interactionTime", 0.5f));
            fridge.gameObject.SetActive(true);
            var visitor = Make<CharacterController>("Someone");

            fridge.gameObject.SendMessage("OnTriggerEnter", visitor);
            Run(0.7f);
            Assert.Equal(90f, cover.localEulerAngles.y, 1);

            fridge.gameObject.SendMessage("OnTriggerExit", visitor);
            Run(0.7f);
            Assert.Equal(0f, cover.localEulerAngles.y, 1);
        }

        private static Resource Res(ResourceType _type, GameObject _prefab)
        {
            var resource = new Resource();
            Set(resource, "GetResourceType", _type);
            Set(resource, "ConcreteResourceMover", _prefab.GetComponent<ResourceMover>());
            return resource;
        }

        private static GameObject Mover(string _name) => Make<ResourceMover>(_name, null, false).gameObject;

        private static void Inject<T>(DiContainer _container, T _component) where T : Component
        {
            _container.Inject(_component);
            _component.gameObject.SetActive(true);
            _container.Bind<T>().FromInstance(_component);
        }

        private static (ShopController, StorageController, DiContainer) MakeShop(PlayerStorage _player, int _points, int _cells, int _toys)
        {
            var container = new DiContainer();
            var money = Mover("Coin");
            money.AddComponent<MoneyCarry>();
            var resources = ScriptableObject.CreateInstance<ResourcesStorage>();
            Set(resources, "resources", new List<Resource> { Res(ResourceType.Toy, Mover("Toy")), Res(ResourceType.Money, money) });
            var pool = Make<ResourcesPool>("Pool", null, false);
            SetAll(pool, ("resourcesStorage", resources), ("resourcesContainer", pool.transform));
            Inject(container, pool);
            container.Bind<HeroController>().FromInstance(Make<HeroController>("Hero", null, false));
            container.Bind<TutorialSystem>().FromInstance(Make<TutorialSystem>("Tutorial", null, false));
            container.Bind<CameraController>().FromInstance(Make<CameraController>("Camera", null, false));
            container.Bind<ParticlePool>().FromInstance(Make<ParticlePool>("Particles", null, false));

            var grid = Make<ShopGrid>("Grid", null, false);
            var cells = new List<GridCell>();
            for (var index = 0; index < _cells; index++) cells.Add(Make<GridCell>("Cell", grid.transform));
            SetAll(grid, ("gridPoints", cells), ("specialPoints", new List<GridCell>()));
            grid.gameObject.SetActive(true);

            _player.GetPlayer().AddTechnology(TechnologyType.StorageTech);
            _player.GetTechnology(TechnologyType.StorageTech).UpgradeTechnology();
            var storage = Make<StorageController>("Storage", null, false);
            var unit = Make<StorageUnit>("Unit", null, false);
            var variant = unit.gameObject.AddComponent<StorageUnitVariant>();
            Set(variant, "bodies", Activator.CreateInstance(typeof(List<>).MakeGenericType(typeof(StorageUnitVariant).GetNestedType("UnitBody", BindingFlags.NonPublic))));
            SetAll(variant, ("toyBody", Make<Transform>("Body", unit.transform)), ("heads", new List<Transform>()),
                ("torsos", new List<Transform>()), ("legs", new List<Transform>()));
            Set(unit, "unitVariant", variant);
            var zone = Make<ActivatorZone>("Zone", storage.transform);
            Set(zone, "zoneView", new GameObject("View"));
            var viewer = Make<StorageViewer>("Viewer", storage.transform);
            SetAll(viewer, ("mainCounterText", Make<TextMeshProUGUI>("Text", viewer.transform)), ("resourceCountersText", new List<TMP_Text>()));
            SetAll(storage, ("playerStorage", _player), ("technologyStorage", ScriptableObject.CreateInstance<TechnologyStorage>()),
                ("thisStorageType", StorageType.Concrete), ("storageResources", new List<ResourceType> { ResourceType.Toy }), ("storageCapacity", 5),
                ("unitPrefab", unit), ("startingPosition", storage.transform), ("activatorZone", zone), ("storageViewer", viewer), ("visitorsGrid", grid));
            Inject(container, storage);
            for (var index = 0; index < _toys; index++) storage.ObservedResourcesMethod(pool.GetResource(ResourceType.Toy));

            var register = Make<CashRegisterController>("Register", null, false);
            Set(register, "playerStorage", _player);
            Inject(container, register);
            var shop = Make<ShopController>("Shop", null, false);
            SetAll(shop, ("shopQueue", MakeQueue(_points)), ("visitorsGrid", grid), ("cashRegister", register),
                ("shopStorages", new List<StorageController> { storage }), ("VisitorExitPoint", Make<Transform>("Exit")));
            Inject(container, shop);
            return (shop, storage, container);
        }

        private static VisitorController MakeVisitorPrefab()
        {
            var visitor = Make<VisitorController>("Visitor", null, false);
            var animator = Make<VisitorAnimatorController>("Animator", visitor.transform);
            SetAll(animator, ("unitAnimator", animator.gameObject.AddComponent<Animator>()), ("unitController", visitor));
            SetAll(visitor, ("Cargo", Make<StorageUnit>("Cargo", visitor.transform)),
                ("navMeshAgent", visitor.gameObject.AddComponent<NavMeshAgent>()), ("characterController", visitor.gameObject.AddComponent<CharacterController>()),
                ("animatorController", animator), ("visitorUIContainer", Make<Transform>("UI", visitor.transform)), ("idleTime", 0.1f),
                ("body", Make<Transform>("Body", visitor.transform).gameObject));
            return visitor;
        }

        [Fact]
        public void VisitorQueuesTakesAToyPaysAndLeaves()
        {
            var player = NewPlayer();
            var (shop, storage, container) = MakeShop(player, 1, 1, 1);
            var visitor = container.InstantiatePrefabForComponent<VisitorController>(MakeVisitorPrefab());
            visitor.Spawn(Make<Transform>("Enter"));

            Run(8f);

            Assert.Equal(ResourceType.Toy, visitor.Cargo.CargoType);
            Assert.Equal(0, storage.CurrentResources[ResourceType.Toy]);
            Assert.Equal(1, player.GetResourceCount(ResourceType.Money));
            Assert.False(visitor.gameObject.activeSelf);
        }

        [Fact]
        public void QueueOrderFullQueueAndNoFreeCell()
        {
            var player = NewPlayer();
            var (shop, _, _) = MakeShop(player, 2, 0, 1);
            var cargo = Make<StorageUnit>("Cargo");

            Assert.Equal((int)ResultType.MarketDontHaveGirdFreeCell, shop.CalculateResult(cargo, out _));
            cargo.CargoType = ResourceType.Toy;
            Assert.Equal((int)ResultType.OnlyQueue, shop.CalculateResult(cargo, out var front));
            Assert.Null(shop.GetNextPoint(front));
            front.Visitor = Make<VisitorController>("A", null, false);
            Assert.Equal((int)ResultType.Queue, shop.CalculateResult(cargo, out var last));
            Assert.Same(front, last);
            last.next.Visitor = Make<VisitorController>("B", null, false);
            Assert.Equal((int)ResultType.WithoutReaction, shop.CalculateResult(cargo, out _));
        }

        [Fact]
        public void LaterLevelsBringMoreVisitors()
        {
            var player = NewPlayer();
            Set(player.GetPlayer(), "CurrentLevel", 3);
            var (_, _, container) = MakeShop(player, 1, 1, 0);
            var manager = Make<VisitorManager>("Visitors", null, false);
            SetAll(manager, ("visitorPrefab", MakeVisitorPrefab()), ("specialVisitorPrefab", null), ("playerStorage", player),
                ("visitorEnterPoint", Make<Transform>("Enter")), ("visitorContainer", manager.transform), ("maxCount", 2));
            Inject(container, manager);

            Assert.Equal(7, manager.GetComponentsInChildren<VisitorController>(true).Length);
        }

        private static QueueController MakeQueue(int _count)
        {
            var queue = Make<QueueController>("Queue", null, false);
            var points = new List<QueuePoint>();
            for (var index = 0; index < _count; index++)
            {
                var point = Make<QueuePoint>("Point", queue.transform);
                point.transform.position = new Vector3(10f + index * 3f, 0f, 0f);
                Set(point, "IsFinalPoint", index == 0);
                points.Add(point);
            }
            Set(queue, "queuePoints", points);
            queue.gameObject.SetActive(true);
            return queue;
        }
    }
}
