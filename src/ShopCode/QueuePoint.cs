using System;
using CodeBase.VisitorCode;
using UnityEngine;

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

        /// <summary>
        /// The point behind this one in the line, set by the queue; null at the back.
        /// </summary>
        [NonSerialized]
        public QueuePoint next;

        private VisitorController visitor;

        #endregion

        #region Properties

        public Transform PointTransform => gameObject.transform;
        
        /// <summary>
        /// Starts as false, so a point is not free until ReleasePoint has been called once.
        /// </summary>
        public bool IsFree { get; private set; }
        
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Claiming the point for a visitor takes it; clearing the visitor releases it.
        /// </summary>
        public VisitorController Visitor
        {
            get => visitor;
            set
            {
                visitor = value;
                if (visitor != null)
                    TakePoint();
                else
                    ReleasePoint();
            }
        }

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
