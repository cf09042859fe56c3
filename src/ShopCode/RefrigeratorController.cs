/*
 * Opens a fridge cover when any collider enters its trigger and closes it when one leaves, by
 * turning the cover to the open or close angle. With a nonzero interactionTime the turn is a
 * DOTween rotation over that many seconds; with zero it snaps at once.
 */
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class RefrigeratorController : MonoBehaviour
    {
        #region Fields

        [Header("Parameters")] 
        [SerializeField] 
        private Transform refrigeratorCover;
        
        [Header("Closed Door Parameters")] 
        [SerializeField] 
        private Vector3 openVector;

        [SerializeField] 
        private Vector3 closeVector;
        
        [SerializeField] 
        private float interactionTime;

        /// <summary>
        /// Records the last command, set as soon as the rotation starts, not when it ends.
        /// </summary>
        private bool isOpened = false;

        #endregion

        #region Triggers

        /// <summary>
        /// The collider is not filtered, so anything entering opens the cover.
        /// </summary>
        private void OnTriggerEnter(Collider _other)
        {
            OpenCover();
        }
        
        private void OnTriggerExit(Collider _other)
        {
            CloseCover();
        }

        #endregion

        #region Animation

        private void OpenCover()
        {
            if (interactionTime != 0)
                refrigeratorCover.DOLocalRotate(openVector, interactionTime);
            else
                refrigeratorCover.localEulerAngles = openVector;
            
            isOpened = true;
        }

        private void CloseCover()
        {
            if (interactionTime != 0)
                refrigeratorCover.DOLocalRotate(closeVector, interactionTime);
            else
                refrigeratorCover.localEulerAngles = closeVector;
            
            isOpened = false;
        }

        #endregion
    }
}
