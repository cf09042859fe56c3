// Stand-in for Zenject's Context base class (the Zenject package is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Owns a container and the installers that fill it.
    /// </summary>
    public abstract class Context : MonoBehaviour
    {
        [SerializeField]
        private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        public List<MonoInstaller> Installers
        {
            get => _monoInstallers;
            set => _monoInstallers = value ?? new List<MonoInstaller>();
        }

        public abstract DiContainer Container { get; }

        /// <summary>
        /// Injects each installer, runs its InstallBindings, then resolves the NonLazy bindings.
        /// </summary>
        internal void RunInstallers(DiContainer _container)
        {
            foreach (MonoInstaller installer in _monoInstallers)
            {
                if (installer == null)
                {
                    throw new ZenjectException(name + " has an empty installer slot.");
                }

                _container.Inject(installer);
                installer.InstallBindings();
            }

            _container.ResolveNonLazy();
        }

        /// Injects every MonoBehaviour under the objects (inactive too) but contexts, installers and ones already injected.
        internal static void InjectHierarchy(DiContainer _container, IEnumerable<GameObject> _roots)
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in _roots)
            {
                behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(true));
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour is Context || behaviour is MonoInstallerBase)
                {
                    continue;
                }

                _container.InjectOnce(behaviour);
            }
        }
    }
}
