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

        /// <summary>
        /// Read-only, so the panel type can change only through the serialized field set on each
        /// instance.
        /// </summary>
        public UIPanelType UIPanelType => uiPanelType;

        private void Awake()
        {
        }

        private void ConfigureButton()
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Init()
        {
        }
    }
}
