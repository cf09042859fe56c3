/*
 * Registers the game's long-lived services in the project-wide Zenject container. Each bind method
 * spawns one serialized prefab and exposes the requested component from it as a single shared
 * instance. NonLazy makes each prefab spawn as soon as the container is built, not on first
 * injection. The loading curtain is the one exception: it is looked up in the scene hierarchy
 * instead of being spawned.
 */
using CodeBase.Game.Infrastructure;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using UnityEngine;
using Zenject;

namespace CodeBase.CommonCode.Infrastructure
{
    public class BootstrapInstaller : MonoInstaller
    {
        /// <summary>
        /// Every prefab must be assigned in the inspector and must carry the component that its
        /// bind method requests from it.
        /// </summary>
        [SerializeField] private GameObject sceneLoaderPrefab;
        [SerializeField] private GameObject uiPrefab;
        [SerializeField] private GameObject cameraPrefab;
        [SerializeField] private GameObject joyPrefab;
        [SerializeField] private GameObject tutorialPrefab;
        [SerializeField] private GameObject metricPrefab;

        public override void InstallBindings()
        {
            BindMetric();
            BindSceneLoader();
            BindUI();
            BindCamera();
            BindJoy();
            BindTutorial();
        }
        private void BindMetric()
        {
            Container.Bind<MetricController>().FromComponentInNewPrefab(metricPrefab).AsSingle().NonLazy();
        }
        private void BindSceneLoader()
        {
            // NonLazy makes the loader prefab exist at install time, so the hierarchy search for
            // the curtain can succeed.
            Container.Bind<SceneLoader>().FromComponentInNewPrefab(sceneLoaderPrefab).AsSingle().NonLazy();
            // The curtain is the loader's own loading screen, found once the loader is made.
            Container.Bind<LoadingCurtain>().FromComponentInHierarchy().AsSingle();
        }

        private void BindUI()
        {
            Container.Bind<UIHandler>().FromComponentInNewPrefab(uiPrefab).AsSingle().NonLazy();
        }

        private void BindCamera()
        {
            Container.Bind<CameraController>().FromComponentInNewPrefab(cameraPrefab).AsSingle().NonLazy();
        }

        private void BindJoy()
        {
            Container.Bind<JoyPanelController>().FromComponentInNewPrefab(joyPrefab).AsSingle().NonLazy();
        }

        private void BindTutorial()
        {
            Container.Bind<TutorialSystem>().FromComponentInNewPrefab(tutorialPrefab).AsSingle().NonLazy();
        }
    }
}
