/*
 * Fits the safe-area panel's anchors to Screen.safeArea as fractions of the screen. For example, a
 * safe area starting at x 40 on a 1080-wide screen gives anchorMin.x 40 / 1080 ≈ 0.037.
 */
using UnityEngine;

namespace CodeBase.CommonCode
{
	public partial class MetricController
	{
		[SerializeField]
		[Header("[Safe area]")]
		private RectTransform safeAreaPanel;

		private void UpdateUnityScreenSafeArea()
		{
			Rect safeArea = Screen.safeArea;
			this.safeAreaPanel.anchorMin = new Vector2(safeArea.x / Screen.width, safeArea.y / Screen.height);
			this.safeAreaPanel.anchorMax = new Vector2((safeArea.x + safeArea.width) / Screen.width, (safeArea.y + safeArea.height) / Screen.height);
		}
	}
}
