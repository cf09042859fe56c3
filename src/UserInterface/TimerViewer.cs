/*
 * Turns the timer container on whenever this component is enabled; nothing here hides it again.
 */
using UnityEngine;

namespace CodeBase.UserInterface
{
    public class TimerViewer : MonoBehaviour
    {
        [Header("References")]
[SerializeField] private Transform timerContainer;

        private void OnEnable()
        {
            timerContainer.gameObject.SetActive(true);
        }
    }
}
