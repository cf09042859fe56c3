/*
 * Checks StorageController and its neighbours in a hand-built slice of the base scene. The
 * constructor resets static state and makes a ResourcesPool, a profile with the storage technology
 * raised once, and an unactivated hero with one cargo case. The hero and a tutorial are bound in a
 * local DiContainer. Each test builds storages through MakeStorage, which injects, activates and
 * binds them, then feeds them goods from the pool. The tests read the private unit list and the
 * viewer's counter text ("stored/capacity"). Moves that take time finish through Run in 0.02 s
 * frames; pool movers last 1 s, hence the 1.2 s waits.
 */
using System.Collections.Generic;
using System.Linq;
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
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Activate binds each injected component here so that later components can receive it.
        /// </summary>
        private readonly DiContainer container = new DiContainer();
        private readonly ResourcesPool pool;
        private readonly PlayerStorage playerStorage;
        private readonly TechnologyStorage technologyStorage = Technologies();
        private readonly StorageUnit heroCargo;
        private readonly TutorialSystem tutorialSystem;

        // The base scene around a storage: pool, profile at storage level 1, hero with one resource case, tutorial.
        public StorageTests()
        {
            Reset();
            pool = MakePool(container);
            playerStorage = Make<PlayerStorage>("Player");
            // After one upgrade a capacity-2 storage shows "x/2"; after a second upgrade the same
            // storage shows "x/4".
            playerStorage.UpgradeTechnology(TechnologyType.StorageTech);
            heroCargo = Set(MakeUnit("Cargo", ResourceType.RedMaterial), "Type", ItemType.resource);
            // The case is reserved for RedMaterial with a count of 0. heroCargo.Count therefore
            // counts only the goods handed over by the storage.
            heroCargo.ReservedUnit(ResourceType.RedMaterial, 0);
            // The hero is never activated. Storages only reach its cargo list through injection.
            container.Bind<HeroController>().FromInstance(Add<HeroController>(Off("Hero"), "cargo", new List<StorageUnit> { heroCargo }));
            tutorialSystem = Make<TutorialSystem>("Tutorial", null, false);
            container.Bind<TutorialSystem>().FromInstance(tutorialSystem);
        }

        /// <summary>
        /// Uses this test's profile and technologies, then Activate injects the storage, turns it
        /// on and binds it.
        /// </summary>
        private StorageController MakeStorage(int _capacity, params ResourceType[] _resources) =>
            Activate(container, TestKit.MakeStorage(playerStorage, technologyStorage, _capacity, _resources));

        /// <summary>
        /// One StorageUnit is added per stored good and removed when a taken good has finished
        /// moving.
        /// </summary>
        private static List<StorageUnit> Units(StorageController _storage) => Get<List<StorageUnit>>(_storage, "storageUnits");

        private static string Shown(StorageController _storage) =>
            Get<TMP_Text>(Get<StorageViewer>(_storage, "storageViewer"), "mainCounterText").text;

        [Fact]
        public void GoodsPutInAndTakenOutShowInUnitsViewerAndFreeRoom()
        {
            var storage = MakeStorage(2, ResourceType.RedMaterial);

            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));

            // Two goods in a capacity-2 storage make two units of one good each, and no room is
            // left.
            Assert.Equal(2, Units(storage).Count);
            Assert.All(Units(storage), _unit => Assert.Equal(1, _unit.GetResourceCount));
            Assert.Equal("2/2", Shown(storage));
            Assert.False(storage.HaveFreeSpace());

            storage.TakeFromUnit(ResourceType.RedMaterial);
            // 1.2 s outlasts the 1 s move, so the taken unit is gone and the good has reached the
            // hero's cargo.
            Run(1.2f);

            Assert.Single(Units(storage));
            Assert.Equal(1, heroCargo.Count);
            Assert.Equal("1/2", Shown(storage));
            Assert.True(storage.HaveFreeSpace());

            // The hero stepping into the zone takes what his cargo has room for: one of the two.
            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            // The cargo already holds one good, so a capacity of 2 leaves room for exactly one of
            // the two stored goods.
            Set(container.Resolve<HeroController>(), "cargoCapacity", 2);
            var zone = Get<ActivatorZone>(storage, "activatorZone");
            // The zone must be interactive before the trigger, or entering would hand nothing
            // over.
            zone.InteractiveStatus(true);
            // SendMessage calls OnTriggerEnter directly with the collider of a hero that shares
            // this profile.
            zone.gameObject.SendMessage("OnTriggerEnter", HeroCollider(playerStorage));
            Run(1.2f);
            Assert.Equal(2, heroCargo.Count);
            Assert.Equal("1/2", Shown(storage));
        }

        [Fact]
        public void AReservedUnitIsNotGivenTwice()
        {
            var storage = MakeStorage(3, ResourceType.RedMaterial);
            for (int i = 0; i < 3; i++) storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            var untouched = Units(storage)[2];

            storage.TakeFromUnit(ResourceType.RedMaterial);
            storage.TakeFromUnit(ResourceType.RedMaterial);
            // Both takes lower the count at once, before any move ends, so the second take cannot
            // pick the unit the first one reserved.
            Assert.Equal(1, storage.CurrentResources[ResourceType.RedMaterial]);
            Run(1.2f);

            // Only the third unit, never reserved, remains after both moves end.
            Assert.Equal(new[] { untouched }, Units(storage));
            Assert.Equal(1, untouched.GetResourceCount);
            Assert.Equal(2, heroCargo.Count);
        }

        [Fact]
        public void CapacityFollowsTheStorageTechnologyLevelAndTheZoneWithTheTutorial()
        {
            var storage = MakeStorage(2, ResourceType.RedMaterial);
            var zoneView = Get<GameObject>(Get<ActivatorZone>(storage, "activatorZone"), "zoneView");

            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            Assert.Equal("1/2", Shown(storage));
            // The action is null when nothing subscribes. Here the first call leaves the zone view
            // off.
            tutorialSystem.StartTutorialStepAction?.Invoke(TutorialType.StorageEnableTech);
            Assert.False(zoneView.activeSelf);

            playerStorage.UpgradeTechnology(TechnologyType.StorageTech);
            // Upgrading raises the capacity of the already-running storage from 2 to 4 without a
            // refill.
            Assert.Equal("1/4", Shown(storage));
            storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            Assert.Equal("2/4", Shown(storage));
            Assert.False(zoneView.activeSelf);
            tutorialSystem.StartTutorialStepAction?.Invoke(TutorialType.StorageEnableTech);
            // After the upgrade the same tutorial step turns the zone view on.
            Assert.True(zoneView.activeSelf);
        }

        [Fact]
        public void AFullStorageRefusesGoodsAndReportsFilledOnce()
        {
            var storage = MakeStorage(2, ResourceType.RedMaterial);
            int filled = 0;
            storage.StorageFilled.AddListener(() => filled++);

            for (int i = 0; i < 2; i++) storage.ObservedResourcesMethod(pool.GetResource(ResourceType.RedMaterial));
            var refused = pool.GetResource(ResourceType.RedMaterial);
            // The third good arrives at a full storage.
            storage.ObservedResourcesMethod(refused);

            Assert.True(storage.IsFilled);
            // StorageFilled fires once even though a good is offered again after the storage is
            // full.
            Assert.Equal(1, filled);
            Assert.Equal(2, Units(storage).Count);
            // The refused good is switched off rather than stored.
            Assert.False(refused.gameObject.activeSelf);
        }

        [Fact]
        public void ToyPartsAreCountedAndTheAssemblyMachineReportsThemAsProductionStarts()
        {
            var storage = MakeStorage(10, ResourceType.RedHead, ResourceType.GreenHead, ResourceType.RedBody, ResourceType.RedLegs);
            foreach (var type in new[] { ResourceType.RedHead, ResourceType.GreenHead, ResourceType.RedBody, ResourceType.RedLegs, ResourceType.RedLegs })
                storage.ObservedResourcesMethod(pool.GetResource(type));

            // Red and green heads count together (2), and both legs count (2).
            Assert.Equal(2, storage.HeadInStorage());
            Assert.Equal(1, storage.TorsoInStorage());
            Assert.Equal(2, storage.LegsInStorage());
            Assert.True(storage.HaveToyHead(ResourceType.GreenHead));

            GameObject machine = Off("Machine");
            var zone = Add<ActivatorZone>(new GameObject("Zone"), "zoneView", new GameObject());
            Add<AssemblyMachineController>(machine, "activatorZone", zone, "playerStorage", playerStorage, "partsStorage", storage);
            // The machine is activated only after its fields are set, so it starts with the zone,
            // profile and parts storage in place.
            machine.SetActive(true);
            var started = new List<object>();
            GameManager.StartSelectionProcessAction += started.Add;
            GameManager.AssemblyMachineStatus += (_head, _torso, _legs) => started.Add((_head, _torso, _legs));
            zone.gameObject.SendMessage("OnTriggerEnter", HeroCollider(playerStorage));
            // The list order shows the selection start, with the machine's transform, comes before
            // the status report, which marks each part kind as present.
            Assert.Equal(new object[] { machine.transform, (true, true, true) }, started);
        }

        [Fact]
        public void AUnitShowsItsBodyOrTheToyWithItsPartsAtTheirHeight()
        {
            var unit = MakeUnit("Unit", ResourceType.RedMaterial);
            // Child 0 of a unit is its body and child 1 is the toy, as MakeUnit builds them.
            var toy = unit.transform.GetChild(1);
            unit.Init(Vector3.zero);

            unit.ReservedUnit(ResourceType.RedHead, ResourceType.RedBody, ResourceType.None);
            unit.PutInUnit();

            Assert.True(toy.gameObject.activeSelf);
            // Child order is RedHead, GreenHead, RedBody, RedLegs. The reservation of a red head,
            // a red torso and no legs turns on indices 0 and 2 only.
            Assert.Equal(new[] { true, false, true, false }, new[] { 0, 1, 2, 3 }.Select(_i => toy.GetChild(_i).gameObject.activeSelf));
            // With no legs, the toy sits at headTorsoPosition, 0.7.
            Assert.Equal(0.7f, toy.localPosition.y, 3);

            // Re-initialising as a plain material hides the toy and shows the body again.
            unit.Init(ResourceType.RedMaterial, Vector3.zero);
            unit.PutInUnit();
            Assert.False(toy.gameObject.activeSelf);
            Assert.True(unit.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void TheGeneratorFillsItsStorageAtItsDelayStopsWhenFullAndRestartsOnMoney()
        {
            // A flat curve makes the supply delay 0.5 s at every level from 0 to 5.
            Set(technologyStorage, "technologies", new List<TechnologyUnit>
                { Technology(TechnologyType.SpeedSupplyMaterials, new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(5f, 0.5f))) });
            playerStorage.AddTechnology(TechnologyType.SpeedSupplyMaterials);
            void MakeGenerator(StorageController _storage)
            {
                GameObject host = Off("Generator");
                Activate(container, Add<ResourcesGeneratorController>(host, "generatorType", ResourceType.RedMaterial, "generationPoint", host.transform,
                    "generatorStorage", _storage, "technologyStorage", technologyStorage, "playerStorage", playerStorage, "raiseParticle", host.AddComponent<ParticleSystem>()));
            }

            // At storage level 0 the storage has no room: no good is made, the pool stays as it was.
            playerStorage.GetTechnology(TechnologyType.StorageTech).TechnologyLevel = 0;
            var closed = MakeStorage(3, ResourceType.RedMaterial);
            MakeGenerator(closed);
            Run(1f);
            Assert.Empty(Units(closed));
            // The pool's container has no children, so not a single good was even drawn.
            Assert.Equal(0, Get<Transform>(pool, "resourcesContainer").childCount);

            playerStorage.UpgradeTechnology(TechnologyType.StorageTech);
            var storage = MakeStorage(3, ResourceType.RedMaterial);
            MakeGenerator(storage);
            Run(0.1f);
            // The first good arrives within five frames of the generator starting.
            Assert.Single(Units(storage));
            Run(0.6f);
            Assert.Equal(2, Units(storage).Count);
            Run(3f);
            Assert.Equal(3, Units(storage).Count);
            // Three goods fill the capacity-3 storage at level 1, and the generator stops.
            Assert.True(storage.IsFilled);

            // Taking two leaves one unit once the 1 s moves end.
            storage.TakeFromUnit(ResourceType.RedMaterial, 2);
            Run(1.2f);
            Assert.Single(Units(storage));
            // Two gold changes restart one loop, which keeps its delay.
            playerStorage.AddResource(ResourceType.Money, 5);
            playerStorage.AddResource(ResourceType.Money, 5);
            Run(0.1f);
            // After 0.1 s one good has arrived, and a second arrives within the next second. A
            // third would mean two loops were running.
            Assert.Equal(2, Units(storage).Count);
            Run(1f);
            Assert.Equal(3, Units(storage).Count);

            // A gold change whose first good fills the storage leaves no loop behind: once a good
            // is taken, the next gold change makes one again.
            storage.TakeFromUnit(ResourceType.RedMaterial, 1);
            Run(1f);
            playerStorage.AddResource(ResourceType.Money, 5);
            Assert.True(storage.IsFilled);
            storage.TakeFromUnit(ResourceType.RedMaterial, 1);
            Run(1f);
            playerStorage.AddResource(ResourceType.Money, 5);
            Run(0.1f);
            Assert.True(storage.IsFilled);
        }
    }
}
