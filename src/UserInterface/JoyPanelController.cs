/*
 * Keeps an on-screen floating joystick and its canvas hidden until events ask for them. Awake
 * finds the joystick among this object's children and switches both off. A level-start event turns
 * the joystick back on without showing the canvas. Joystick-switch, solo-panel and warhead events
 * all pass through SwitchJoyReaction, which sets the joystick, canvas and background image
 * together. Subscriptions are made in OnEnable and removed only in OnDestroy.
 */
using Additional.Joystick_Pack.Scripts.Joysticks;
using CodeBase.CommonCode;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CodeBase.UserInterface
{
    public class JoyPanelController : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Canvas joyCanvas;
        [SerializeField] private Image joyImage;
        [SerializeField] private Image canvasImage;

        /// <summary>
        /// Whatever is assigned in the Inspector is replaced in Awake by the first FloatingJoystick
        /// found on this object or its children.
        /// </summary>
        [field: SerializeField] public FloatingJoystick GetJoystick { get; private set; }
        
        
        [Inject]
        private void Construct(CameraController _cameraController)
        {
            joyCanvas.worldCamera = _cameraController.GetMainCamera;
        }

        private void Awake()
        {
            GetJoystick = GetComponentInChildren<FloatingJoystick>();
            // The canvas stays off until SwitchJoyReaction receives true.
            joyCanvas.enabled = false;
            GetJoystick.EnableJoystick(false);
        }
        
        private void OnEnable()
        {
            EventBus.SubscribeEvent<EventBus.EventSwitchJoystick>(SwitchJoyReaction);
            EventBus.SubscribeEvent<EventBus.EventLevelStart>(LevelStartReaction);
            EventBus.SubscribeEvent<EventBus.EventShowUIPanelAlone>(ShowUIPanelAloneAction);
            EventBus.SubscribeEvent<EventBus.EventActiveWarhead>(WarheadReaction);
        }

        private void Start()
        {
            // Assigns Camera.main over the camera set in Construct whenever Start runs after
            // injection.
            joyCanvas.worldCamera = Camera.main;
        }

        private void OnDestroy()
        {
            EventBus.UnsubscribeEvent<EventBus.EventSwitchJoystick>(SwitchJoyReaction);
            EventBus.UnsubscribeEvent<EventBus.EventLevelStart>(LevelStartReaction);
            EventBus.UnsubscribeEvent<EventBus.EventShowUIPanelAlone>(ShowUIPanelAloneAction);
            EventBus.UnsubscribeEvent<EventBus.EventActiveWarhead>(WarheadReaction);
        }
        
        private void LevelStartReaction()
        {
            // Only the joystick is enabled here; the canvas and images keep their current state.
            GetJoystick.EnableJoystick(true);
        }

        private void SwitchJoyReaction(bool _needShow)
        {   
            // Input is cleared on both show and hide, before the joystick is toggled.
            GetJoystick.ClearInput();
            GetJoystick.EnableJoystick(_needShow);
            joyCanvas.enabled = _needShow;
            // joyImage is switched off in both cases, while canvasImage follows _needShow.
            joyImage.enabled = false;
            canvasImage.enabled = _needShow;
        }
        
        private void ShowUIPanelAloneAction(UIPanelType _uiPanelType)
        {
            // Every solo panel hides the joystick, whatever its panel type.
            SwitchJoyReaction(false);
        }

        private void WarheadReaction(bool _showWarhead)
        {
            // The flag is inverted: true (warhead shown) calls SwitchJoyReaction(false) and hides
            // the joystick.
            SwitchJoyReaction(!_showWarhead);
        }
        
    }
}
