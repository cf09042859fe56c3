/*
 * Recognises swipes for the production game. AddSwipeTrigger records screen positions on pointer
 * down and up, and Swipe turns the two points into a direction and plays it. Both read fields of
 * the class: startPointSwipe, endPointSwipe, minimalDistance and availableDirections.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CodeBase.UserInterface
{
    public partial class ProductionGame
    {
        [Header("Swipe Animator")]
        [SerializeField] private ProductionGameAnimator productionGameAnimator;

        /// <summary>
        /// A swipe counts when the pointer moved at least minimalDistance between down and up and
        /// its main direction is one of the available directions.
        /// </summary>
        private bool Swipe()
        {
            Vector3 swipe = endPointSwipe - startPointSwipe;
            if (swipe.magnitude < minimalDistance)
                return false;

            GameDirection direction;
            // Ties go to the vertical axis: a swipe of (5, 5) counts as TopDirection.
            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                direction = swipe.x > 0 ? GameDirection.RightDirection : GameDirection.LeftDirection;
            else
                direction = swipe.y > 0 ? GameDirection.TopDirection : GameDirection.DownDirection;

            // A direction that is not available is rejected with no animation.
            if (!availableDirections.Contains(direction))
                return false;

            productionGameAnimator.ShowGame(direction);
            return true;
        }

        private void AddSwipeTrigger(EventTrigger _eventTrigger, Action _pointerUp)
        {
            var pointerDown = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            // The cast assumes pointer events; other event data would throw here.
            pointerDown.callback.AddListener(_data =>
                startPointSwipe = ((PointerEventData)_data).position);

            var pointerUp = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            pointerUp.callback.AddListener(_data =>
            {
                endPointSwipe = ((PointerEventData)_data).position;
                // The end point is stored before _pointerUp runs, so the callback sees this
                // release's position.
                _pointerUp();
            });

            _eventTrigger.triggers.Add(pointerDown);
            _eventTrigger.triggers.Add(pointerUp);
        }
    }
}
