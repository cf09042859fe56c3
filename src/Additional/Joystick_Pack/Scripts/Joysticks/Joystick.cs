using UnityEngine;
using UnityEngine.EventSystems;

namespace Additional.Joystick_Pack.Scripts.Joysticks
{
    /// <summary>
    /// The pack's joystick, changed for the hero: Direction() gives the input on the ground plane
    /// (x to x, y to z), and EnableJoystick/ClearInput let the panel switch it off between levels.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [SerializeField, Header("Settings")] private float handleRange = 1;
        [SerializeField] private float deadZone = 0;
        [SerializeField] private AxisOptions axisOptions = AxisOptions.Both;
        [SerializeField, Header("References")] protected RectTransform background;
        [SerializeField] private RectTransform handle;

        private Vector2 input = Vector2.zero;
        protected bool isEnabled = true;

        public Vector3 Direction() => new Vector3(input.x, 0, input.y);

        public virtual void EnableJoystick(bool _enable)
        {
            isEnabled = _enable;
            if (!_enable) ClearInput();
        }

        public virtual void ClearInput()
        {
            input = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
        }

        public virtual void OnPointerDown(PointerEventData _eventData)
        {
            OnDrag(_eventData);
        }

        public void OnDrag(PointerEventData _eventData)
        {
            if (!isEnabled) return;
            Vector2 center = new Vector2(background.position.x, background.position.y);
            Vector2 radius = background.sizeDelta / 2;
            input = new Vector2((_eventData.position.x - center.x) / radius.x, (_eventData.position.y - center.y) / radius.y);
            FormatInput();
            HandleInput(input.magnitude);
            handle.anchoredPosition = new Vector2(input.x * radius.x, input.y * radius.y) * handleRange;
        }

        public virtual void OnPointerUp(PointerEventData _eventData)
        {
            ClearInput();
        }

        private void FormatInput()
        {
            if (axisOptions == AxisOptions.Horizontal)
                input = new Vector2(input.x, 0f);
            else if (axisOptions == AxisOptions.Vertical)
                input = new Vector2(0f, input.y);
        }

        private void HandleInput(float _magnitude)
        {
            // Inside the dead zone the stick reads zero; past the rim it is cut to length one.
            if (_magnitude > deadZone)
            {
                if (_magnitude > 1)
                    input = input.normalized;
            }
            else
                input = Vector2.zero;
        }
    }
}
