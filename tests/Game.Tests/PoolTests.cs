/*
 * Tests how ResourcesPool sends resource movers between two points and reuses them. The
 * constructor builds a pool and keeps a reference to its resourceControllers list, so each test
 * sees the pool grow as movers are added. A mover is busy while it flies and becomes free again
 * after it arrives and deactivates. A free mover is reused only for a request of its own resource
 * type.
 */
using System.Collections.Generic;
using CodeBase.ResourceCode;
using UnityEngine;
using Xunit;
using Zenject;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class PoolTests
    {
        private readonly ResourcesPool pool;
        private readonly List<ResourceMover> movers;

        public PoolTests()
        {
            Reset();
            pool = MakePool(new DiContainer());
            // This is the pool's own list object, so movers added later show up in it.
            movers = Get<List<ResourceMover>>(pool, "resourceControllers");
        }

        [Fact]
        public void TableActionFliesMoversToTheTargetAndRunsTheAfterActionOncePerMoverOnArrival()
        {
            var changes = new List<int>();
            // Only the count of each change is recorded, in the order it is raised.
            pool.ResourceChangeAction += (_type, _count) => changes.Add(_count);
            int arrived = 0;

            // Asks for 2 red movers flying from the origin to x = 10, with a callback that counts
            // arrivals.
            pool.TakeResourceFromTableAction?.Invoke(ResourceType.RedMaterial, Vector3.zero, new Vector3(10f, 0f, 0f), 2, () => arrived++);

            // The two -1 changes are raised at dispatch, before any time has passed.
            Assert.Equal(new[] { -1, -1 }, changes);
            Assert.Equal(2, movers.Count);
            Run(0.5f);
            Assert.Equal(0, arrived);
            // At 0.5 seconds the first mover is strictly between its start and its target.
            Assert.InRange(movers[0].transform.position.x, 0.1f, 9.9f);

            Run(1f);

            // After 1.5 seconds in total both movers have arrived, the callback has run once for
            // each, and each mover sits at x = 10 and is deactivated.
            Assert.Equal(2, arrived);
            Assert.All(movers, _mover =>
            {
                Assert.Equal(10f, _mover.transform.position.x, 3);
                Assert.False(_mover.gameObject.activeSelf);
            });
        }

        [Fact]
        public void AFreedMoverIsReusedInsteadOfGrowingThePool()
        {
            // The first Money mover is created and taken here.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);
            var first = movers[0];
            // While the first one flies, another of its type is needed: the pool grows.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);
            Assert.Equal(2, movers.Count);

            // After 1.2 seconds the first flight has ended, so the first mover is free.
            Run(1.2f);
            // The third Money request reuses the first mover, so the list stays at 2 and that
            // mover is active again.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);

            Assert.Equal(2, movers.Count);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(ResourceType.Money, first.CurrentType);

            // Another type never takes a free mover of the wrong type.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Toy, Vector3.zero, Vector3.one, 1);
            // The Toy request adds a third mover, even though a Money mover may be free.
            Assert.Equal(3, movers.Count);
            Assert.Equal(ResourceType.Toy, movers[2].CurrentType);
        }
    }
}
