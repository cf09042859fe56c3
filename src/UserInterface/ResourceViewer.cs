/*
 * Shows the count and icon of one resource type. It reads the starting state from PlayerStorage
 * and follows later changes through the static Player.ChangeResCountAction event. OnEnable
 * subscribes and syncs the view, and OnDisable unsubscribes. The icon comes from the
 * ResourcesStorage list, indexed by the enum's integer value, so the list order has to follow the
 * ResourceType order. The public ShowResource overload points the viewer at another type and shows
 * a given amount.
 */
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class ResourceViewer : MonoBehaviour
    {
        [Header("PLAYER STORAGE TO CONFIGURE")]
        [SerializeField] private PlayerStorage playerStorage;

        [Header("RESOURCE TYPE TO CONFIGURE")]
        [SerializeField] private ResourceType resourceType;

        [Header("RESOURSE STORAGE TO CONFIGURE")]
        [SerializeField] private ResourcesStorage resourcesStorageSo;

        [Header("OBJECTS TO SET")]
        [SerializeField] private RectTransform viewerContainer;
        [SerializeField] private TMP_Text viewerText;
        [SerializeField] private Image viewerIcon;

        private void Awake()
        {
            SelectIcon();
        }

        private void SelectIcon()
        {
            // The enum value is used as a list index: a type with value 2 reads the third entry. A
            // value past the end of the list throws.
            viewerIcon.sprite = resourcesStorageSo.ResourcesList[(int)resourceType].ResourceIcon;
        }

        private void OnEnable()
        {
            // The event is static, so the handler stays attached until OnDisable removes it.
            Player.ChangeResCountAction += ChangePlayerResourceReaction;
            
            // When the player has none of this resource, the whole container is hidden and the
            // text is left unchanged.
            if (playerStorage.HasResource(resourceType))
            {
                ShowResource(playerStorage.GetResourceCount(resourceType));
                viewerContainer.gameObject.SetActive(true);
            }
            else
                viewerContainer.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            Player.ChangeResCountAction -= ChangePlayerResourceReaction;
        }

        private void ChangePlayerResourceReaction(ResourceType _resourceType, int _count, bool _increment)
        {
            // The event fires for every resource. The viewer ignores the other types.
            if (_resourceType != resourceType)
                return;

            // A decrease hides the container once the count reaches zero or below, and any
            // increase shows it. The text is updated in both cases.
            if (!_increment)
            {
                if (_count <= 0)
                    viewerContainer.gameObject.SetActive(false);
                else 
                    viewerContainer.gameObject.SetActive(true);
            }
            else
                viewerContainer.gameObject.SetActive(true);
            
            ShowResource(_count);
        }

        private void ShowResource(int _resourceCount)
        {
            // "F0" prints the integer with no decimal places, so 42 becomes "42".
            viewerText.text = _resourceCount.ToString("F0");
        }

        /// <summary>
        /// This overwrites resourceType for good, so later event filtering and icon lookups follow
        /// the new type.
        /// </summary>
        public void ShowResource(ResourceUnit _resourceUnit)
        {
            resourceType = _resourceUnit.GetResourceType;
            SelectIcon();
            
            ShowResource(_resourceUnit.ResourceCount);
        }
    }
}
