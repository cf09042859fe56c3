using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.Game.Infrastructure
{
    /// <summary>
    /// The loading screen: SceneLoader sets the progress of the scene it loads.
    /// </summary>
    public class LoadingCurtain : MonoBehaviour
    {
        [SerializeField, Header("Progress")] private Slider progressBar;

        public float Progress
        {
            get => progressBar.value;
            set => progressBar.value = value;
        }
    }
}
