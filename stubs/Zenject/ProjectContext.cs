// Stand-in for Zenject's ProjectContext (the Zenject package is not available here).
using UnityEngine;

namespace Zenject
{
    /// The root context: its installers run once and its container is every scene container's parent.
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
