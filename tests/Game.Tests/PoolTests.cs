using System;
using System.Collections.Generic;
using System.Reflection;
using CodeBase.ResourceCode;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class PoolTests
    {
        internal static void Set(object _target, string _field, object _value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = _target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(_field, flags) ?? type.GetField("<" + _field + ">k__BackingField", flags);
                if (field != null)
                {
                    field.SetValue(_target, _value);
                    return;
                }
            }
            throw new MissingFieldException(_target.GetType().Name, _field);
        }

        internal static T Get<T>(object _target, string _field) =>
            (T)_target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_target);

        /// <summary>
        /// A pool as the base scene holds it: a catalogue with one mover prefab per type, a
        /// container, injected by the scene's container.
        /// </summary>
        internal static ResourcesPool MakePool(DiContainer _container, params ResourceType[] _types)
        {
            var resources = new List<Resource>();
            foreach (var type in _types)
            {
                var prefab = new GameObject(type + "Prefab");
                prefab.SetActive(false);
                var mover = prefab.AddComponent<ResourceMover>();
                Set(mover, "moveDuration", 1f);
                var resource = new Resource();
                Set(resource, "GetResourceType", type);
                Set(resource, "ConcreteResourceMover", mover);
                resources.Add(resource);
            }
            var catalogue = ScriptableObject.CreateInstance<ResourcesStorage>();
            Set(catalogue, "resources", resources);

            var host = new GameObject("ResourcesPool");
            host.SetActive(false);
            var pool = host.AddComponent<ResourcesPool>();
            Set(pool, "resourcesStorage", catalogue);
            Set(pool, "resourcesContainer", new GameObject("Container").transform);
            _container.Inject(pool);
            host.SetActive(true);
            return pool;
        }

        [Fact]
        public void TableActionFliesMoversToTheTargetAndRunsTheAfterActionOncePerMoverOnArrival()
        {
            UnityEngine.EngineHost.Reset();
            var pool = MakePool(new DiContainer(), ResourceType.RedMaterial);
            var changes = new List<int>();
            pool.ResourceChangeAction += (_type, _count) => changes.Add(_count);
            int arrived = 0;
            var target = new Vector3(10f, 0f, 0f);

            pool.TakeResourceFromTableAction?.Invoke(ResourceType.RedMaterial, Vector3.zero, target, 2, () => arrived++);
            var movers = Get<List<ResourceMover>>(pool, "resourceControllers");

            Assert.Equal(new[] { -1, -1 }, changes);
            Assert.Equal(2, movers.Count);
            EngineHost.Tick(0.5f);
            Assert.Equal(0, arrived);
            Assert.True(movers[0].transform.position.x > 0f && movers[0].transform.position.x < 10f);

            for (int i = 0; i < 10; i++) EngineHost.Tick(0.1f);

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
            UnityEngine.EngineHost.Reset();
            var pool = MakePool(new DiContainer(), ResourceType.Money, ResourceType.Toy);
            var movers = Get<List<ResourceMover>>(pool, "resourceControllers");

            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);
            var first = movers[0];
            // While the first one flies, another of its type is needed: the pool grows.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);
            Assert.Equal(2, movers.Count);

            for (int i = 0; i < 12; i++) EngineHost.Tick(0.1f);
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Money, Vector3.zero, Vector3.one, 1);

            Assert.Equal(2, movers.Count);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(ResourceType.Money, first.CurrentType);

            // Another type never takes a free mover of the wrong type.
            pool.GiveFromPlaceToPlaceAction?.Invoke(ResourceType.Toy, Vector3.zero, Vector3.one, 1);
            Assert.Equal(3, movers.Count);
            Assert.Equal(ResourceType.Toy, movers[2].CurrentType);
        }
    }
}
