// Stand-in for Zenject's MonoInstallerBase (the Zenject package is not available here).
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// An installer on a GameObject. Its context injects it (which sets Container) and then calls
    /// InstallBindings.
    /// </summary>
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
