using UnityEngine;
using Zenject;
using CodeBase.Effects;
using CodeBase.ResourceCode;
using CodeBase.WorldCode;
using CodeBase.ShopCode;

namespace CodeBase.CommonCode
{
    /// <summary>
    /// Scene installer: Zenject calls InstallBindings, and each serialized reference below feeds
    /// one of the Bind methods.
    /// </summary>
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

        public override void InstallBindings() { }
        private void BindHero() { }
        private void BindTargetStorage() { }
        private void BindParticlePool() { }
        private void BindResourcePool() { }
        private void BindInfoSplashPool() { }
        private void BindShop() { }
    }
}
