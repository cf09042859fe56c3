// Stand-in for UnityEngine.UI's Toggle (Unity is not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// Setting a different value raises onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        /// <summary>
        /// Unlike Unity's Toggle, this stub handles no toggle group and no graphic fade on a
        /// change.
        /// </summary>
        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (notify)
            {
                onValueChanged.Invoke(value);
            }
        }
    }
}
