// Stand-in for Zenject's MonoInstallerBase (the Zenject package is not available here).
using UnityEngine;

namespace Zenject
{
    /// An installer on a GameObject: its context injects Container, then calls InstallBindings.
    public class MonoInstallerBase : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
            throw new ZenjectException(GetType().Name + " does not override InstallBindings.");
        }
    }
}
