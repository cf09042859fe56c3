using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using Xunit;
using Zenject;
using static Game.Tests.PoolTests;

namespace Game.Tests
{
    public class StorageTests
    {
        private DiContainer container;
        private ResourcesPool pool;
        private PlayerStorage playerStorage;
        private TechnologyStorage technologyStorage;
        private List<StorageUnit> heroCargo;
        private TutorialSystem tutorialSystem;

        private static void SetAll(object _target, params object[] _pairs)
        {
            for (int i = 0; i < _pairs.Length; i += 2) Set(_target, (string)_pairs[i], _pairs[i + 1]);
        }

        private static StorageUnit MakeUnit(string _name, ResourceType _bodyType, out StorageUnitVariant _variant)
        {
            var unit = new GameObject(_name).AddComponent<StorageUnit>();
            _variant = unit.gameObject.AddComponent<StorageUnitVariant>();
            var bodyType = typeof(StorageUnitVariant).GetNestedType("UnitBody", BindingFlags.NonPublic);
            var bodies = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(bodyType));
            var body = Activator.CreateInstance(bodyType);
            Set(body, "GetResourceType", _bodyType);
            Set(body, "ItemObject", Child("Body", unit.transform).gameObject);
            bodies.Add(body);
            Set(_variant, "bodies", bodies);
            var toyBody = Child("Toy", unit.transform);
            Set(_variant, "heads", new List<Transform> { Child("RedHead", toyBody), Child("GreenHead", toyBody) });
            Set(_variant, "torsos", new List<Transform> { Child("RedBody", toyBody) });
            Set(_variant, "legs", new List<Transform> { Child("RedLegs", toyBody) });
            Set(_variant, "toyBody", toyBody);
            Set(_variant, "headTorsoPosition", 0.7f);
            Set(unit, "unitVariant", _variant);
            return unit;
        }

        private static Transform Child(string _name, Transform _parent)
        {
            var child = new GameObject(_name).transform;
            child.SetParent(_parent);
            return child;
        }

        private void MakeScene(int _storageLevel)
        {
            UnityEngine.EngineHost.Reset();
            // Storages of other tests' scenes stay subscribed to the static technology event.
            Player.ChangeTechAction = null;
            container = new DiContainer();
            pool = MakePool(container, ResourceType.RedMaterial, ResourceType.RedHead, ResourceType.GreenHead, ResourceType.RedBody, ResourceType.RedLegs);

            playerStorage = new GameObject("Player").AddComponent<PlayerStorage>();
            playerStorage.AddTechnology(TechnologyType.StorageTech);
            playerStorage.GetTechnology(TechnologyType.StorageTech).TechnologyLevel = _storageLevel;
            technologyStorage = ScriptableObject.CreateInstance<TechnologyStorage>();
            Set(technologyStorage, "technologies", new List<TechnologyUnit>());

            var hero = new GameObject();
            hero.SetActive(false);
            heroCargo = new List<StorageUnit> { MakeUnit("Cargo", ResourceType.RedMaterial, out _) };
            heroCargo[0].ReservedUnit(ResourceType.RedMaterial, 0);
            Set(heroCargo[0], "Type", ItemType.resource);
            Set(hero.AddComponent<HeroController>(), "cargo", heroCargo);
            var tutorial = new GameObject();
            tutorial.SetActive(false);
            tutorialSystem = tutorial.AddComponent<TutorialSystem>();

            container.Bind<ResourcesPool>().FromInstance(pool);
            container.Bind<HeroController>().FromInstance(hero.GetComponent<HeroController>());
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem);
        }

        private StorageController MakeStorage(int _capacity, params ResourceType[] _resources)
        {
            var host = new GameObject("Storage");
            host.SetActive(false);
            var storage = host.AddComponent<StorageController>();
            var prefab = MakeUnit("UnitPrefab", ResourceType.RedMaterial, out _);
            var zone = new GameObject("Zone").AddComponent<ActivatorZone>();
            Set(zone, "zoneView", new GameObject());
            var viewer = new GameObject("Viewer").AddComponent<StorageViewer>();
            Set(viewer, "mainCounterText", new GameObject("Main").AddComponent<TextMeshProUGUI>());
            Set(viewer, "resourceCountersText", new List<TMP_Text>());
            SetAll(storage,
                "playerStorage", playerStorage, "technologyStorage", technologyStorage,
                "storageResources", new List<ResourceType>(_resources), "storageCapacity", _capacity,
                "unitPrefab", prefab, "startingPosition", host.transform,
                "activatorZone", zone, "storageViewer", viewer);
            container.Inject(storage);
            host.SetActive(true);
            return storage;
        }

        private static List<StorageUnit> Units(StorageController _storage) => Get<List<StorageUnit>>(_storage, "storageUnits");

        private static string Shown(StorageController _storage) =>
            Get<TMP_Text>(Get<StorageViewer>(_storage, "storageViewer"), "mainCounterText").text;

        private static void Play(float _seconds)
        {
            for (float time = 0f; time < _seconds; time += 0.1f) EngineHost.Tick(0.1f);
        }

        [Fact]
        public void GoodsPutInAndTakenOutShowInUnitsViewerAndFreeRoom()
        {
            MakeScene(1);
            var storage = MakeStorage(2, ResourceType.RedMaterial);

            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));

            Assert.Equal(2, Units(storage).Count);
            Assert.All(Units(storage), _unit => Assert.Equal(1, _unit.GetResourceCount));
            Assert.Equal("2/2", Shown(storage));
            Assert.False(storage.HaveFreeSpace());

            storage.TakeFromUnit(ResourceType.RedMaterial);
            Play(1.2f);

            Assert.Single(Units(storage));
            Assert.Equal(1, heroCargo[0].Count);
            Assert.Equal("1/2", Shown(storage));
            Assert.True(storage.HaveFreeSpace());
        }

        [Fact]
        public void AReservedUnitIsNotGivenOut()
        {
            MakeScene(1);
            var storage = MakeStorage(2, ResourceType.RedMaterial);
            for (int i = 0; i < 2; i++) storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            var reserved = Units(storage)[0];
            reserved.SetUseStatus(true);

            Assert.Equal(1, storage.CurrentResources[ResourceType.RedMaterial]);
            storage.TakeFromUnit(ResourceType.RedMaterial);
            Play(1.2f);

            Assert.Equal(new[] { reserved }, Units(storage));
            Assert.Equal(1, reserved.GetResourceCount);
            Assert.Equal(1, heroCargo[0].Count);
        }

        [Fact]
        public void CapacityFollowsTheStorageTechnologyLevelAndTheZoneWithTheTutorial()
        {
            MakeScene(2);
            var storage = MakeStorage(2, ResourceType.RedMaterial);
            var zoneView = Get<GameObject>(Get<ActivatorZone>(storage, "activatorZone"), "zoneView");

            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            Assert.Equal("1/4", Shown(storage));
            Assert.True(zoneView.activeSelf);

            playerStorage.GetTechnology(TechnologyType.StorageTech).TechnologyLevel = 1;
            technologyStorage.ChangeTechnology(TechnologyType.StorageTech);
            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            Assert.Equal("2/2", Shown(storage));
            Assert.False(zoneView.activeSelf);

            tutorialSystem.StartTutorialStepAction?.Invoke(TutorialType.StorageEnableTech);
            Assert.False(zoneView.activeSelf);
            playerStorage.GetTechnology(TechnologyType.StorageTech).TechnologyLevel = 2;
            tutorialSystem.StartTutorialStepAction?.Invoke(TutorialType.StorageEnableTech);
            Assert.True(zoneView.activeSelf);
        }

        [Fact]
        public void AFullStorageRefusesGoodsAndReportsFilledOnce()
        {
            MakeScene(1);
            var storage = MakeStorage(2, ResourceType.RedMaterial);
            int filled = 0;
            storage.StorageFilled.AddListener(() => filled++);

            for (int i = 0; i < 2; i++) storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            var refused = pool.GetResource(ResourceType.RedMaterial);
            storage.ObservedResourcesMethod(refused);

            Assert.True(storage.IsFilled);
            Assert.Equal(1, filled);
            Assert.Equal(2, Units(storage).Count);
            Assert.False(refused.gameObject.activeSelf);
        }

        [Fact]
        public void ToyPartsAreCountedAndTheAssemblyMachineReportsThemAsProductionStarts()
        {
            MakeScene(1);
            var storage = MakeStorage(10, ResourceType.RedHead, ResourceType.GreenHead, ResourceType.RedBody, ResourceType.RedLegs);
            foreach (var type in new[] { ResourceType.RedHead, ResourceType.GreenHead, ResourceType.RedBody, ResourceType.RedLegs, ResourceType.RedLegs })
                storage.ObservedResourcesMethod(pool.GetResource(type));

            Assert.Equal(2, storage.HeadInStorage());
            Assert.Equal(1, storage.TorsoInStorage());
            Assert.Equal(2, storage.LegsInStorage());
            Assert.True(storage.HaveToyHead(ResourceType.GreenHead));

            var machine = new GameObject("Machine");
            machine.SetActive(false);
            var zone = new GameObject("Zone").AddComponent<ActivatorZone>();
            Set(zone, "zoneView", new GameObject());
            SetAll(machine.AddComponent<AssemblyMachineController>(), "activatorZone", zone, "playerStorage", playerStorage, "partsStorage", storage);
            machine.SetActive(true);
            var started = new List<object>();
            GameManager.StartSelectionProcessAction = started.Add;
            GameManager.AssemblyMachineStatus = (_head, _torso, _legs) => started.Add((_head, _torso, _legs));
            zone.gameObject.SendMessage("OnTriggerEnter", playerStorage.gameObject.AddComponent<CharacterController>());
            Assert.Equal(new object[] { machine.transform, (true, true, true) }, started);
        }

        [Fact]
        public void AUnitShowsItsBodyOrTheToyWithItsPartsAtTheirHeight()
        {
            UnityEngine.EngineHost.Reset();
            var unit = MakeUnit("Unit", ResourceType.RedMaterial, out var variant);
            var toy = Get<Transform>(variant, "toyBody");
            unit.Init(Vector3.zero);

            unit.ReservedUnit(ResourceType.RedHead, ResourceType.RedBody, ResourceType.None);
            unit.PutInUnit();

            Assert.True(toy.gameObject.activeSelf);
            Assert.Equal(new[] { true, false, true, false }, new[] { 0, 1, 2, 3 }.Select(_i => toy.GetChild(_i).gameObject.activeSelf));
            Assert.Equal(0.7f, toy.localPosition.y, 3);

            unit.Init(ResourceType.RedMaterial, Vector3.zero);
            unit.PutInUnit();
            Assert.False(toy.gameObject.activeSelf);
            Assert.True(unit.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void TheGeneratorFillsItsStorageAtItsDelayStopsWhenFullAndRestartsOnMoney()
        {
            MakeScene(1);
            var storage = MakeStorage(3, ResourceType.RedMaterial);
            var speed = new TechnologyUnit();
            Set(speed, "GetTechnologyType", TechnologyType.SpeedSupplyMaterials);
            Set(speed, "skillValueCurve", new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(5f, 0.5f)));
            Set(technologyStorage, "technologies", new List<TechnologyUnit> { speed });
            playerStorage.AddTechnology(TechnologyType.SpeedSupplyMaterials);

            var host = new GameObject("Generator");
            host.SetActive(false);
            var generator = host.AddComponent<ResourcesGeneratorController>();
            SetAll(generator,
                "generatorType", ResourceType.RedMaterial, "generationPoint", host.transform,
                "generatorStorage", storage, "technologyStorage", technologyStorage,
                "playerStorage", playerStorage, "raiseParticle", host.AddComponent<ParticleSystem>());
            container.Inject(generator);
            host.SetActive(true);

            EngineHost.Tick(0.1f);
            Assert.Single(Units(storage));
            Play(0.6f);
            Assert.Equal(2, Units(storage).Count);
            Play(3f);
            Assert.Equal(3, Units(storage).Count);
            Assert.True(storage.IsFilled);

            storage.TakeFromUnit(ResourceType.RedMaterial);
            Play(1.2f);
            Assert.Equal(2, Units(storage).Count);
            playerStorage.AddResource(ResourceType.Money, 5);
            Play(1f);
            Assert.Equal(3, Units(storage).Count);
        }
    }
}
