/*
 * Registers scene objects assigned in the inspector with the Zenject container as single
 * instances, then creates the hero from its prefab at the spawn point. InstallBindings fixes the
 * order: the target storage, the three pools and the shop are bound first, and the hero comes
 * last.
 */
using UnityEngine;
using Zenject;
using CodeBase.Effects;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.WorldCode;
using CodeBase.ShopCode;

namespace CodeBase.CommonCode
{
    public class BaseInstaller : MonoInstaller
    {
        // Fields
        [SerializeField]
        private Transform heroSpawn;
        [SerializeField]
        private GameObject heroPrefab;
        [SerializeField]
        private TargetStorage targetStorage;
        [SerializeField]
        private ParticlePool particlePool;
        [SerializeField]
        private ResourcesPool resourcesPool;
        [SerializeField]
        private InfoSplashPool infoSplashPool;
        [SerializeField]
        private ShopController shopController;

        public override void InstallBindings()
        {
            BindTargetStorage();
            BindParticlePool();
            BindResourcePool();
            BindInfoSplashPool();
            BindShop();
            // The hero is injected as it is made, so everything it needs is bound before it.
            BindHero();
        }
        private void BindHero()
        {
            // InstantiatePrefabForComponent lets the container inject the new hero's components as
            // they are made, and the null parent puts the hero at the scene root.
            HeroController hero = Container.InstantiatePrefabForComponent<HeroController>(heroPrefab, heroSpawn.position, heroSpawn.rotation, null);
            // Binding the created object, not the prefab, gives every consumer this same hero.
            Container.Bind<HeroController>().FromInstance(hero).AsSingle();
        }
        /// <summary>
        /// FromInstance with AsSingle hands out the inspector-assigned object instead of making a
        /// new one.
        /// </summary>
        private void BindTargetStorage() => Container.Bind<TargetStorage>().FromInstance(targetStorage).AsSingle();
        private void BindParticlePool() => Container.Bind<ParticlePool>().FromInstance(particlePool).AsSingle();
        private void BindResourcePool() => Container.Bind<ResourcesPool>().FromInstance(resourcesPool).AsSingle();
        private void BindInfoSplashPool() => Container.Bind<InfoSplashPool>().FromInstance(infoSplashPool).AsSingle();
        private void BindShop() => Container.Bind<ShopController>().FromInstance(shopController).AsSingle();
    }
}
