/*
 * Resolves the loading curtain from the project container and binds that same instance into this
 * scene's container, so scene objects inject the shared curtain.
 */
using CodeBase.Game.Infrastructure;
using Zenject;

namespace CodeBase.CommonCode.Infrastructure
{
    public class LoaderInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<LoadingCurtain>().FromInstance(ProjectContext.Instance.Container.Resolve<LoadingCurtain>())
              .AsCached();
        }
    }
}
