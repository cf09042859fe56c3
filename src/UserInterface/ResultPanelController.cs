/*
 * Result panel behind IInterfacePanel. It reports its inspector-set panel type and shows or hides
 * a container. Its play-again button only hides that container. Init goes through ShowPanel, which
 * opens the container only when the type is LevelResult.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class ResultPanelController : MonoBehaviour, IInterfacePanel
    {
        [Header("CONFIGURE")]
        [SerializeField] private UIPanelType uiPanelType;
        [SerializeField] private Transform panelContainer;
        
        [Header("BUTTONS")]
        [SerializeField] private Button playAgainButton;
       
        private void Awake()
        {
            PrepareButton();
        }

        private void PrepareButton()
        {
            // Listeners added from code are cleared first, so running this again still leaves one
            // hide handler.
            playAgainButton.onClick.RemoveAllListeners();
            playAgainButton.onClick.AddListener(
                () =>
                {
                    Hide();
                });
        }

        private void ShowPanel()
        {
            // Only LevelResult opens the container on Init. Other types leave its visibility as it
            // is.
            switch (uiPanelType)
            {
                case UIPanelType.Promo:
                    break;
                case UIPanelType.LevelResult:
                    panelContainer.gameObject.SetActive(true);
                    break;
                case UIPanelType.ProductionGame:
                    break;
                case UIPanelType.Upgrade:
                    break;
                default:
                    break;
            }
        }

        public UIPanelType UIPanelType => uiPanelType;

        public void Hide()
        {
            // Show and Hide toggle only the container and not this GameObject, so the component
            // and its button wiring stay alive while hidden.
            panelContainer.gameObject.SetActive(false);
        }

        public void Show()
        {
            panelContainer.gameObject.SetActive(true);
        }

        public void Init()
        {
            ShowPanel();
        }
    }
}
