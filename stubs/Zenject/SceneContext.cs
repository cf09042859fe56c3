// Stand-in for Zenject's SceneContext (the Zenject package is not available here).

namespace Zenject
{
    /// A scene's context; the host calls Run once the scene's objects exist, before activating them.
    public class SceneContext : Context
    {
        private DiContainer container;

        public override DiContainer Container => container;

        /// Runs the installers in a container under the project's, then injects the scene's MonoBehaviours once.
        public void Run()
        {
            if (container != null)
            {
                throw new ZenjectException(name + " has already run.");
            }

            container = new DiContainer(ProjectContext.Instance.Container)
            {
                HierarchyRoots = () => gameObject.scene.GetRootGameObjects()
            };
            RunInstallers(container);
            InjectHierarchy(container, gameObject.scene.GetRootGameObjects());
        }
    }
}
