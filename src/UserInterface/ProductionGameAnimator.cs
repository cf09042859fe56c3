/*
 * Plays one of four directional animator triggers for a production mini-game and toggles a hand
 * icon and an arrow icon to match. Awake hides both icons first, so they start hidden whatever
 * their state in the scene. Each ShowGame call then fires the trigger for the given direction. The
 * left direction shows both icons, and the other three hide them if they are showing.
 */
using UnityEngine;

namespace CodeBase.UserInterface
{
    public class ProductionGameAnimator : MonoBehaviour
    {
        [Header("ANIMATOR TO CONFIGURE")]
        [SerializeField] private Animator gameAnimator;
        
        [Header("OBJECTS TO CONFIGURE")]
        [SerializeField] private GameObject handIcon;
        [SerializeField] private GameObject arrowIcon;
        
        /// <summary>
        /// Each name is hashed once per instance, so SetTrigger does not hash the string on every
        /// call. Each name has to match a trigger parameter of the assigned controller, or the
        /// trigger has no effect.
        /// </summary>
        private readonly int topKey = Animator.StringToHash("IsTop");
        private readonly int downKey = Animator.StringToHash("IsDown");
        private readonly int leftKey = Animator.StringToHash("IsLeft");
        private readonly int rightKey = Animator.StringToHash("IsRight");

        private void Awake()
        {
            handIcon.SetActive(false);
            arrowIcon.SetActive(false);
        }

        public void ShowGame(GameDirection _gameDirection)
        {
            // A value outside the four listed cases matches no branch, so no trigger fires and the
            // icons keep their current state.
            switch (_gameDirection)
            {
                case GameDirection.TopDirection:
                    gameAnimator.SetTrigger(topKey);
                    if (handIcon.activeSelf)
                        handIcon.SetActive(false);
                    if (arrowIcon.activeSelf)
                        arrowIcon.SetActive(false);
                    break;
                case GameDirection.DownDirection:
                    gameAnimator.SetTrigger(downKey);
                    if (handIcon.activeSelf)
                        handIcon.SetActive(false);
                    if (arrowIcon.activeSelf)
                        arrowIcon.SetActive(false);
                    break;
                case GameDirection.LeftDirection:
                    gameAnimator.SetTrigger(leftKey);
                    // This is the only branch that shows the icons. It activates them without
                    // first checking activeSelf, unlike the other branches.
                    handIcon.SetActive(true);
                    arrowIcon.SetActive(true);
                    break;
                case GameDirection.RightDirection:
                    gameAnimator.SetTrigger(rightKey);
                    if (handIcon.activeSelf)
                        handIcon.SetActive(false);
                    if (arrowIcon.activeSelf)
                        arrowIcon.SetActive(false);
                    break;
            }
        }
    }
}
