using UnityEngine;
using UnityEngine.EventSystems;

namespace Additional.Joystick_Pack.Scripts.Joysticks
{
    /// <summary>
    /// Shows its background where the finger touches down and hides it when the finger lifts.
    /// </summary>
    public class FloatingJoystick : Joystick
    {
        private void Start()
        {
            background.gameObject.SetActive(false);
        }

        public override void ClearInput()
        {
            base.ClearInput();
            background.gameObject.SetActive(false);
        }

        public override void OnPointerDown(PointerEventData _eventData)
        {
            if (!isEnabled) return;
            background.position = new Vector3(_eventData.position.x, _eventData.position.y, 0);
            background.gameObject.SetActive(true);
            base.OnPointerDown(_eventData);
        }
    }
}
