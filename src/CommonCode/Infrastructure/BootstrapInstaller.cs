using CodeBase.Game.Infrastructure.AssetManagement;
using CodeBase.Game.Infrastructure.Services;
using CodeBase.Game.Logic;
using CodeBase.Game.Services;
using CodeBase.UI.Factory;
using CodeBase.UI.Services;
using CodeBase.UI.Services.Input;
using CodeBase.UI.Services.Windows;
using UnityEngine;
using Zenject;

namespace CodeBase.CommonCode.Infrastructure
{
    /// <summary>
    /// Zenject calls InstallBindings while building this installer's context, before anything is
    /// resolved from that container.
    /// </summary>
    public class BootstrapInstaller : MonoInstaller
    {
        /// <summary>
        /// Prefabs are assigned in the Inspector; any field left unassigned stays null.
        /// </summary>
        [SerializeField] private GameObject sceneLoaderPrefab;
        [SerializeField] private GameObject uiPrefab;
        [SerializeField] private GameObject cameraPrefab;
        [SerializeField] private GameObject joyPrefab;
        [SerializeField] private GameObject tutorialPrefab;
        [SerializeField] private GameObject metricPrefab;

        public override void InstallBindings()
        {
        }
        private void BindMetric()
        {
        }
        private void BindSceneLoader()
        {
        }

        private void BindUI()
        {
        }

        private void BindCamera()
        {
        }

        private void BindJoy()
        {
        }

        private void BindTutorial()
        {
        }
    }
}
