/*
 * Holds SceneLoader's scene name for each SceneType, the loading curtain it reports progress to,
 * and a reload flag; LoadingScreen exposes the curtain.
 */
using System.Collections.Generic;
using CodeBase.Game.Infrastructure;
using UnityEngine;

namespace CodeBase.CommonCode
{
	public partial class SceneLoader
	{
		private static readonly Dictionary<SceneType, string> sceneNames = new Dictionary<SceneType, string>
		{
			{ SceneType.Poster, "Poster" },
			{ SceneType.Base, "Base" }
		};

		[SerializeField]
		[Header("[Loading screen]")]
		private LoadingCurtain loadingScreen;

		private bool sceneShouldBeReloadedAfterInit;

		public LoadingCurtain LoadingScreen => this.loadingScreen;
	}
}
