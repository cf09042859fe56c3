/*
 * Shows one resource slot: the icon looked up by resource type, the count as a whole number, and a
 * background color that marks whether the player's storage holds enough of that resource.
 */
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class TechResourceViewer : MonoBehaviour
    {
        [Header("Storage")]
[SerializeField] private PlayerStorage playerStorage;
        [SerializeField] private ResourcesStorage resourcesStorageSo;

        [Header("Resource Slot viewer")]
[SerializeField] private TMP_Text viewerText;
        [SerializeField] private Image viewerIcon;
        [SerializeField] private Image viewerBackground;

        [Header("Resource Slot Color ")]
[SerializeField] private Color normalColor;
        [SerializeField] private Color inactiveColor;

        public void ShowResource(ResourceUnit _resourceUnit)
        {
            SelectIcon(_resourceUnit.GetResourceType);
            // The F0 format shows no decimal places, rounding a fractional count to the nearest
            // whole number.
            viewerText.text = _resourceUnit.ResourceCount.ToString("F0");
            SetActive(playerStorage.IsEnough(_resourceUnit.GetResourceType, _resourceUnit.ResourceCount));
        }

        private void SelectIcon(ResourceType _resourceType)
        {
            viewerIcon.sprite = resourcesStorageSo.GetResourceSprite(_resourceType);
        }

        /// <summary>
        /// True gives the normal color and false the inactive one; only the background changes,
        /// while the icon and text stay as they are.
        /// </summary>
        public void SetActive(bool _active)
        {
            viewerBackground.color = _active ? normalColor : inactiveColor;
        }
    }
}
