/*
 * Tests shop item unlocking, the refrigerator door, the full visitor flow, queue placement results
 * and how many visitors are spawned. MakeShop builds the whole shop through one DiContainer: a
 * resource pool, hero, tutorial and camera components, a particle pool with a Step effect, a grid,
 * a storage filled with goods, a cash register and a queue. Visitors come from MakeVisitorPrefab
 * and are instantiated through that container, so their dependencies resolve to the same shop.
 * Speed reads the walking speed a visitor last set on its animator.
 */
using System.Collections.Generic;
using CodeBase.CommonCode;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.VisitorCode;
using CodeBase.WorldCode;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Zenject;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// A new player storage is made for each test, because xUnit creates a new instance per
        /// test.
        /// </summary>
        private readonly PlayerStorage player;

        public ShopTests()
        {
            Reset();
            player = Make<PlayerStorage>("Player");
        }

        [Fact]
        public void LockedItemOpensOnZoneCountAndProfileRecordsIt()
        {
            // Starts with 7 money, against an opening cost of 5.
            player.AddResource(ResourceType.Money, 7);
            var zone = Set(Make<TakeZone>("Zone"), "countDelay", 0.5f);
            var obstacle = new GameObject("Obstacle");
            // SecondShelf is blocked until the player owns FirstShelf; opening it costs 5 and
            // hides the obstacle.
            var item = Add<ShopItemController>(Off("Item"), "playerStorage", player, "thisItemType", ShopItemType.SecondShelf,
                "blockItemType", ShopItemType.FirstShelf, "openingCost", 5, "itemOpeningZone", zone,
                "obstacles", new List<GameObject> { obstacle }, "tutorialSystem", Make<TutorialSystem>("Tutorial", null, false));
            item.gameObject.SetActive(true);
            // While FirstShelf is not owned, the zone stays locked.
            Assert.False(zone.IsUnlocked);

            player.GetPlayer().AddShopItem(new HeroShopItem(ShopItemType.FirstShelf));
            // The hero's collider is sent to the zone's OnTriggerEnter as if the hero had walked
            // in.
            zone.gameObject.SendMessage("OnTriggerEnter", HeroCollider(player));
            // After 0.6 seconds, past the 0.5 countDelay, the zone is unlocked but the item is not
            // yet available.
            Run(0.6f);
            Assert.True(zone.IsUnlocked);
            Assert.False(player.IsAvailableItemType(ShopItemType.SecondShelf));

            Run(0.6f);
            // After another 0.6 seconds the item is bought: 7 − 5 leaves 2 money and the obstacle
            // is deactivated.
            Assert.True(player.IsAvailableItemType(ShopItemType.SecondShelf));
            Assert.Equal(2, player.GetResourceCount(ResourceType.Money));
            Assert.False(obstacle.activeSelf);
        }

        [Fact]
        public void RefrigeratorDoorOpensOnEnterClosesOnExit()
        {
            var cover = Make<Transform>("Cover");
            // The door turns 90 degrees on y over the 0.5 interactionTime, so 0.7 seconds is
            // enough in each direction.
            var fridge = Add<RefrigeratorController>(Off("Fridge"), "refrigeratorCover", cover, "openVector", new Vector3(0f, 90f, 0f), "interactionTime", 0.5f);
            fridge.gameObject.SetActive(true);
            var visitor = Make<CharacterController>("Someone");

            fridge.gameObject.SendMessage("OnTriggerEnter", visitor);
            Run(0.7f);
            // The angle is compared to one decimal place.
            Assert.Equal(90f, cover.localEulerAngles.y, 1);

            fridge.gameObject.SendMessage("OnTriggerExit", visitor);
            Run(0.7f);
            Assert.Equal(0f, cover.localEulerAngles.y, 1);
        }

        // A shop with a queue of _points, a grid of _cells and a storage of _type holding _toys toys of _toy.
        private (ShopController, StorageController, DiContainer) MakeShop(int _points, int _cells, int _toys,
            StorageType _type = StorageType.Concrete, ResourceType _toy = ResourceType.Toy)
        {
            var container = new DiContainer();
            ResourcesPool pool = MakePool(container);
            container.Bind<HeroController>().FromInstance(Make<HeroController>("Hero", null, false));
            container.Bind<TutorialSystem>().FromInstance(Make<TutorialSystem>("Tutorial", null, false));
            container.Bind<CameraController>().FromInstance(Make<CameraController>("Camera", null, false));
            // The Step particle prefab gets a renderer and a ParticleSystem, so the pool can play
            // the step effect that the visitor test checks.
            var step = Make<ParticleObject>("Step", Off("Prefabs").transform);
            step.gameObject.AddComponent<ParticleSystemRenderer>();
            Set(step, "GetParticleType", ParticleType.Step, "particleEffect", step.gameObject.AddComponent<ParticleSystem>());
            container.Bind<ParticlePool>().FromInstance(Add<ParticlePool>(new GameObject("Particles"), "particlePrefabs", new List<ParticleObject> { step }));

            var grid = Make<ShopGrid>("Grid", null, false);
            var cells = new List<GridCell>();
            // Each cell is a child of the grid; the same list serves as both the normal and the
            // special points.
            for (var index = 0; index < _cells; index++) cells.Add(Make<GridCell>("Cell", grid.transform));
            Set(grid, "gridPoints", cells, "specialPoints", cells);
            grid.gameObject.SetActive(true);

            // The player gets a StorageTech level before the storage is made.
            player.UpgradeTechnology(TechnologyType.StorageTech);
            var storage = Set(MakeStorage(player, Technologies(), 5, _toy), "thisStorageType", _type, "visitorsGrid", grid);
            Activate(container, storage);
            // Fills the storage with _toys resources of type _toy, each taken from the pool.
            for (var index = 0; index < _toys; index++) storage.ObservedResourcesMethod(pool.GetResource(_toy));

            var register = Activate(container, Add<CashRegisterController>(Off("Register"), "playerStorage", player));
            var queue = Off("Queue");
            var points = new List<QueuePoint>();
            for (var index = 0; index < _points; index++)
            {
                // Only the first point is final.
                var point = Set(Make<QueuePoint>("Point", queue.transform), "IsFinalPoint", index == 0);
                // Points stand at x = 10, 13, 16 and so on, so the first point is 10 units from
                // the origin.
                point.transform.position = new Vector3(10f + index * 3f, 0f, 0f);
                points.Add(point);
            }
            var shopQueue = Add<QueueController>(queue, "queuePoints", points);
            queue.SetActive(true);
            var shop = Activate(container, Add<ShopController>(Off("Shop"), "shopQueue", shopQueue, "visitorsGrid", grid, "cashRegister", register,
                "shopStorages", new List<StorageController> { storage }, "VisitorExitPoint", Make<Transform>("Exit")));
            return (shop, storage, container);
        }

        private static T MakeVisitorPrefab<T>() where T : VisitorController
        {
            // The visitor gets an animator child with two step transforms, a cargo unit, a
            // NavMeshAgent, a CharacterController, a UI container and a body, with idleTime 1 and
            // normalSpeed 1.5.
            var visitor = Make<T>("Visitor", null, false);
            var animator = Make<VisitorAnimatorController>("Animator", visitor.transform);
            Set(animator, "unitAnimator", animator.gameObject.AddComponent<Animator>(), "unitController", visitor,
                "leftStep", Make<Transform>("LeftStep"), "rightStep", Make<Transform>("RightStep"));
            return Set(visitor, "Cargo", Make<StorageUnit>("Cargo", visitor.transform),
                "navMeshAgent", visitor.gameObject.AddComponent<NavMeshAgent>(), "characterController", visitor.gameObject.AddComponent<CharacterController>(),
                "animatorController", animator, "visitorUIContainer", Make<Transform>("UI", visitor.transform), "idleTime", 1f, "normalSpeed", 1.5f,
                "body", Make<Transform>("Body", visitor.transform).gameObject);
        }

        /// <summary>
        /// Reads the value stored under the hash of AnimationKeys.SPEED in the Animator's floats
        /// dictionary.
        /// </summary>
        private static float Speed(VisitorController _visitor) =>
            Get<Dictionary<int, float>>(_visitor.GetComponentInChildren<Animator>(), "floats")[Animator.StringToHash(AnimationKeys.SPEED)];

        [Fact]
        public void VisitorQueuesTakesAToyPaysAndLeaves()
        {
            var (_, storage, container) = MakeShop(1, 1, 1);
            var visitor = container.InstantiatePrefabForComponent<VisitorController>(MakeVisitorPrefab<VisitorController>());
            visitor.Spawn(Make<Transform>("Enter"));

            // Walking to the register (10 units away, arrival within 2 at 3.5 a second), the walk clip's foot event leaves a step.
            Run(1f);
            // While walking, the animator speed equals the prefab's normalSpeed of 1.5.
            Assert.Equal(1.5f, Speed(visitor));
            var animator = visitor.GetComponentInChildren<VisitorAnimatorController>();
            // The left-foot event places the step particle at the leftStep transform.
            animator.FootL();
            Assert.Equal(Get<Transform>(animator, "leftStep").position, Object.FindObjectOfType<ParticleObject>().transform.position);
            Run(1.8f);
            // With 8 units to cover at 3.5 a second, arrival takes about 2.3 seconds, so by 2.8
            // seconds the speed is 0.
            Assert.Equal(0f, Speed(visitor));

            // By 8 seconds in total the visitor has taken the only toy, paid 1 money and been
            // deactivated.
            Run(5.2f);

            Assert.Equal(ResourceType.Toy, visitor.Cargo.CargoType);
            Assert.Equal(0, storage.CurrentResources[ResourceType.Toy]);
            Assert.Equal(1, player.GetResourceCount(ResourceType.Money));
            Assert.False(visitor.gameObject.activeSelf);
        }

        [Fact]
        public void VisitorsWithAndWithoutGoodsWaitForAPlaceInAFullQueue()
        {
            var (shop, _, container) = MakeShop(1, 1, 1);
            var probe = Make<StorageUnit>("Probe");
            probe.CargoType = ResourceType.Toy;
            // A probe carrying a Toy is used only to get the single queue point, which is then
            // occupied.
            shop.CalculateResult(probe, out var point);
            point.Visitor = Make<VisitorController>("Other", null, false);
            var empty = container.InstantiatePrefabForComponent<VisitorController>(MakeVisitorPrefab<VisitorController>());
            empty.Spawn(Make<Transform>("Enter"));
            var carrying = container.InstantiatePrefabForComponent<VisitorController>(MakeVisitorPrefab<VisitorController>());
            carrying.Spawn(Make<Transform>("Enter"));
            // Only the second visitor is given a Toy, in the legs slot.
            carrying.GetResource(ResourceType.None, ResourceType.None, ResourceType.Toy);

            Run(0.1f);
            // With the only point taken, both visitors stay free.
            Assert.True(empty.IsFree);
            Assert.True(carrying.IsFree);

            // Once the point is freed, the visitor without goods takes it within 0.1 seconds.
            point.Visitor = null;
            Run(0.1f);
            Assert.False(empty.IsFree);
        }

        [Fact]
        public void SpecialVisitorTakesTheOrderedToyOnceFromItsShelf()
        {
            // The Special storage holds 2 Legs13, and the special toy ordered is Head13, Torso13,
            // Legs13.
            var (_, storage, container) = MakeShop(1, 1, 2, StorageType.Special, ResourceType.Legs13);
            GameManager.SetSpecialToy(ResourceType.Head13, ResourceType.Torso13, ResourceType.Legs13);
            var visitor = container.InstantiatePrefabForComponent<SpecialVisitorController>(MakeVisitorPrefab<SpecialVisitorController>());
            visitor.Spawn(Make<Transform>("Enter"));

            Run(8f);

            Assert.Equal(ResourceType.Legs13, visitor.Cargo.CargoType);
            // Exactly one of the 2 is taken, and the special order is cleared.
            Assert.Equal(1, storage.CurrentResources[ResourceType.Legs13]);
            Assert.False(GameManager.HaveSpecial);
        }

        [Fact]
        public void QueueOrderFullQueueAndNoFreeCell()
        {
            // Two queue points, no grid cells and one toy.
            var (shop, _, _) = MakeShop(2, 0, 1);
            var cargo = Make<StorageUnit>("Cargo");

            // A cargo still holding its default type gets the no-free-cell result.
            Assert.Equal((int)ResultType.MarketDontHaveGirdFreeCell, shop.CalculateResult(cargo, out _));
            cargo.CargoType = ResourceType.Toy;
            // With a Toy and an empty queue the result is OnlyQueue, and the point returned has no
            // next point.
            Assert.Equal((int)ResultType.OnlyQueue, shop.CalculateResult(cargo, out var front));
            Assert.Null(shop.GetNextPoint(front));
            front.Visitor = Make<VisitorController>("A", null, false);
            // Once the front point is occupied the result is Queue, and the point returned is that
            // same front point.
            Assert.Equal((int)ResultType.Queue, shop.CalculateResult(cargo, out var last));
            Assert.Same(front, last);
            last.next.Visitor = Make<VisitorController>("B", null, false);
            // With the front point's next point also occupied, the result is WithoutReaction.
            Assert.Equal((int)ResultType.WithoutReaction, shop.CalculateResult(cargo, out _));
        }

        [Fact]
        public void LaterLevelsBringMoreVisitors()
        {
            // Three completed dungeons before the manager is activated.
            for (var level = 0; level < 3; level++) player.GetPlayer().CompleteDungeon();
            var (_, _, container) = MakeShop(1, 1, 0);
            var manager = Add<VisitorManager>(Off("Visitors"), "visitorPrefab", MakeVisitorPrefab<VisitorController>(), "playerStorage", player,
                "visitorEnterPoint", Make<Transform>("Enter"), "maxCount", 2);
            Activate(container, Set(manager, "visitorContainer", manager.transform));

            // Inactive visitors are counted too: with maxCount 2, the manager creates 7 in total.
            Assert.Equal(7, manager.GetComponentsInChildren<VisitorController>(true).Length);
        }
    }
}
