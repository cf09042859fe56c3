/*
 * Controls a panel that shows and hides by toggling its container, and Init starts it hidden. The
 * close button asks the shared UIHandler to hide the panel by its type, so closing goes through
 * that handler rather than calling Hide directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class UpgradePanel : MonoBehaviour, IInterfacePanel
    {
        [Header("Refs")]
[SerializeField] private UIPanelType uiPanelType;
        [SerializeField] private Transform panelContainer;

        [Header("Close button")]
[SerializeField] private Button closeButton;

        public UIPanelType UIPanelType => uiPanelType;

        private void Awake()
        {
            ConfigureButton();
        }

        private void ConfigureButton()
        {
            closeButton.onClick.AddListener(() => UIHandler.Instance.HidePanel(uiPanelType));
        }

        public void Show()
        {
            panelContainer.gameObject.SetActive(true);
        }

        public void Hide()
        {
            panelContainer.gameObject.SetActive(false);
        }

        public void Init()
        {
            Hide();
        }
    }
}
