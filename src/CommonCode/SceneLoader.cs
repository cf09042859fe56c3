using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CodeBase.CommonCode
{
	public partial class SceneLoader : MonoBehaviour
	{
		public SceneType CurrentScene { get; private set; }

		public float LoadingProgress
		{
			get
			{
				if (this.sceneAO == null)
				{
					// With no load running, progress reads as complete.
					return 1f;
				}
				return this.sceneAO.progress;
			}
		}

		public void LoadBase(bool _needUnload = true)
		{
			// The first call records Poster as current, so Poster is what gets unloaded later;
			// once Base is current the call does nothing.
			if (this.CurrentScene == SceneType.None)
			{
				this.CurrentScene = SceneType.Poster;
			}
			else if (this.CurrentScene == SceneType.Base)
			{
				return;
			}
			if (this.loadingCoroutine != null)
			{
				// Only one load runs at a time; a started scene load cannot be called off, so a new
				// call leaves the one in progress to finish.
				return;
			}
			this.loadingCoroutine = StartCoroutine(this.LoadingSceneRealProgress(SceneType.Base, _needUnload));
		}

		private IEnumerator LoadingSceneRealProgress(SceneType _sceneType, bool _needUnload = true)
		{
			bool isSceneLoaded = false;
			UnityAction<Scene, LoadSceneMode> onSceneLoaded = null;
			onSceneLoaded = delegate(Scene _scene, LoadSceneMode _mode)
			{
				isSceneLoaded = true;
				// Unsubscribes itself so it reacts to one loaded scene only.
				SceneManager.sceneLoaded -= onSceneLoaded;
			};
			AsyncOperation loadingSceneAO = SceneManager.LoadSceneAsync(SceneLoader.sceneNames[_sceneType], LoadSceneMode.Additive);
			if (loadingSceneAO != null)
			{
				this.LoadingScreen.Progress = 0f;
				this.sceneAO = loadingSceneAO;
				SceneManager.sceneLoaded += onSceneLoaded;
				this.StartSceneLoadingAction?.Invoke(_sceneType);
				while (!isSceneLoaded)
				{
					yield return null;
					this.LoadingScreen.Progress = loadingSceneAO.progress;
				}
				this.FinishSceneLoadingAction?.Invoke(_sceneType);
				// The old scene is unloaded only after finish listeners have run.
				if (_needUnload && this.CurrentScene != SceneType.None)
				{
					SceneManager.UnloadSceneAsync(SceneLoader.sceneNames[this.CurrentScene]);
				}
				this.CurrentScene = _sceneType;
			}
			// Cleared on both paths so LoadingProgress goes back to 1.
			this.sceneShouldBeReloadedAfterInit = false;
			this.sceneAO = null;
			this.loadingCoroutine = null;
		}

		[SerializeField]
		[Header("[Default scene]")]
		private float startingDelay;

		private Coroutine loadingCoroutine;

		public Action<SceneType> StartSceneLoadingAction;

		public Action<SceneType> FinishSceneLoadingAction;

		private AsyncOperation sceneAO;
	}
}
