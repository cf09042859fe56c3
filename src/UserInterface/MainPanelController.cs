/*
 * A main panel whose Show and Hide only raise the joystick-switch event, with inverted values:
 * hiding the main panel shows the joystick and showing it hides the joystick. Init runs from Awake
 * and turns the panel container on.
 */
using UnityEngine;

namespace CodeBase.UserInterface
{
    public class MainPanelController : MonoBehaviour, IInterfacePanel
    {
        [Header("Config")]
        [SerializeField] private UIPanelType uiPanelType;

        [Header("References")] 
        [SerializeField] private Transform panelContainer;

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// Always reports Main; the serialized uiPanelType field is not consulted.
        /// </summary>
        public UIPanelType UIPanelType => UIPanelType.Main;

        public void Hide()
        {
            // Passes true to the joystick-switch handlers, so the joystick panel appears while
            // this panel is hidden.
            EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(true));
        }

        public void Show()
        {
            // Passes false, so the joystick is hidden while this panel is shown.
            EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(false));
        }

        public void Init()
        {
            panelContainer.gameObject.SetActive(true);
        }
    }
}
