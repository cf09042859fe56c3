/*
 * Refreshes the Unity screen safe area as soon as the component wakes.
 */
using UnityEngine;

namespace CodeBase.CommonCode
{
	public partial class MetricController : MonoBehaviour
	{
		private void Awake()
		{
			this.UpdateUnityScreenSafeArea();
		}
	}
}
