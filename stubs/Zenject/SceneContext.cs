// Stand-in for Zenject's SceneContext (the Zenject package is not available here).

namespace Zenject
{
    /// <summary>
    /// A scene's context. The host calls Run once the scene's objects exist (built inactive, so
    /// nothing has woken yet); the host activates them afterwards.
    /// </summary>
    public class SceneContext : Context
    {
        private DiContainer container;

        public override DiContainer Container => container;

        /// <summary>
        /// Makes a container under the project's, runs this context's installers, then injects
        /// every MonoBehaviour in this scene once.
        /// </summary>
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
