using UnityEngine;

namespace CodeBase.WorldCode
{
    /// <summary>
    /// The scene's holder of info splashes, bound by BaseInstaller and handed to the hero.
    /// </summary>
    public class InfoSplashPool : MonoBehaviour
    {
    }
}
