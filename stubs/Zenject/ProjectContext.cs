// Stand-in for Zenject's ProjectContext (the Zenject package is not available here).
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The root context. Instance finds the first ProjectContext in the world (or makes an empty
    /// one), keeps it across scenes and runs its installers once; its container is the parent of
    /// every scene's container. Objects its bindings instantiate are put under it.
    /// </summary>
    public class ProjectContext : Context
    {
        private static ProjectContext instance;

        private DiContainer container;

        public static ProjectContext Instance
        {
            get
            {
                if (instance == null)
                {
                    ProjectContext found = FindObjectOfType<ProjectContext>();
                    if (found == null)
                    {
                        found = new GameObject("ProjectContext").AddComponent<ProjectContext>();
                    }

                    instance = found;
                    found.Install();
                }

                return instance;
            }
        }

        public override DiContainer Container => container;

        private void Install()
        {
            if (container != null)
            {
                return;
            }

            DontDestroyOnLoad(gameObject);
            container = new DiContainer
            {
                DefaultParent = transform,
                HierarchyRoots = () => new[] { gameObject }
            };
            RunInstallers(container);
            InjectHierarchy(container, new[] { gameObject });
        }
    }
}
