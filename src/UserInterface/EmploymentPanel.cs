/*
 * A panel that UIHandler shows and hides by its UIPanelType, by toggling an inner container; its
 * close button asks UIHandler to hide this same panel type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class EmploymentPanel : MonoBehaviour, IInterfacePanel
    {
        [Header("Controller")]
        [SerializeField] private UIPanelType uiPanelType;

        [Header("References")] 
        [SerializeField] private Transform panelContainer;

        [SerializeField] private Button closeButton;
        
        private void Awake()
        {
            ConfigureButton();
        }

        private void ConfigureButton()
        {
            // The lambda reads uiPanelType when clicked, so it uses the serialized value set in
            // the inspector.
            closeButton.onClick.AddListener(() => UIHandler.Instance.HidePanel(uiPanelType));
        }


        #region IInterfacePanel

        public UIPanelType UIPanelType => uiPanelType;

        /// <summary>
        /// Only the container is toggled, so this component and its listeners stay active while the
        /// panel is hidden.
        /// </summary>
        public void Show() => panelContainer.gameObject.SetActive(true);
        public void Hide() => panelContainer.gameObject.SetActive(false);
        public void Init()
        {
            print("M_init");
        }
        #endregion
    }
}
