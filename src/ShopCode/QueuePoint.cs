using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Free and Busy are separate flags. A point can be taken (not free) before anyone has arrived
    /// at it (not busy).
    /// </summary>
    public class QueuePoint : MonoBehaviour
    {
        #region Fields

        [field:SerializeField]
        public bool IsFinalPoint { get; private set; }

        #endregion

        #region Properties

        public Transform PointTransform => gameObject.transform;
        
        /// <summary>
        /// Starts as false, so a point is not free until ReleasePoint has been called once.
        /// </summary>
        public bool IsFree { get; private set; }
        
        public bool IsBusy { get; private set; }

        #endregion

        #region ReleaseMethods

        public void TakePoint()
        {
            IsFree = false;
        }

        public void ReleasePoint()
        {
            IsFree = true;
        }

        public void ArrivedAtThePoint()
        {
            IsBusy = true;
        }

        public void DroppedOutOfThePoint()
        {
            IsBusy = false;
        }
        
        #endregion
    }
}
