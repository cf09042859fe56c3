// Stand-in for Zenject's MonoInstaller (the Zenject package is not available here).
namespace Zenject
{
    /// <summary>
    /// The base class of a scene's or project's installers.
    /// </summary>
    public class MonoInstaller : MonoInstallerBase
    {
    }
}
